/*
 * Searches a company's carriers with optional filters and paging, then reloads each match in full
 * to build models with dimensions, plates and drivers. The search result supplies only the carrier
 * codes. Each row then triggers its own Carregar through BindTransportadora, so a page of N rows
 * costs one search plus N loads. The company's connection string is placed in the session first,
 * because every business call after it runs against that company.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Helpers.Extensions;
using WebApi.Models;
using WebApi.Models.ResponseAPI;
using static WebApi.Helpers.Methods;

namespace WebApi.Services.Transportadora
{
    public class TransportadoraService : egestao.Ipadraopagina, ITransportadoraService
    {
        private const string SERVICO = "Transportadora";
        /// <summary>
        /// A null filter model turns each text filter into an empty string. pageCount and
        /// pageNumber go to Pesquisar unchanged.
        /// </summary>
        public object ConsultarTransportadoras(int cdEmpresa, int pageCount, int pageNumber, TransportadoraModel transportadora)
        {
            var response = new Models.ResponseAPI.Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = GetConnectionStringEmpresa(cdEmpresa);

                var objTransportadora = new egestao.Negocio.clsTransportadora();
                var dsTransportadora = objTransportadora.Pesquisar(transportadora?.RazaoSocial ?? string.Empty, transportadora?.NomeFantasia ?? string.Empty, transportadora?.CNPJ ?? string.Empty, transportadora?.CPF ?? string.Empty, pageCount, pageNumber, string.Empty, transportadora?.CodigoTransportadora.ToString() ?? string.Empty);

                // A missing table is treated as an error and logged. A table with no rows is a
                // normal result with Status false.
                if (dsTransportadora.Tables.Count == 0)
                    throw new Exception("Nenhuma tabela foi retornada na seleção de Transportadora");

                var lstTransporte = new List<TransportadoraModel>();
                foreach (DataRow dr in dsTransportadora.Tables[0].Rows)
                {
                    // cd_transportadora must parse as an int; one bad value throws and abandons
                    // the whole page in the catch.
                    lstTransporte.Add(BindTransportadora(int.Parse(dr["cd_transportadora"].ToString())));
                }

                response.Status = lstTransporte.Count > 0;
                response.Message = response.Status ? "Busca realizada" : "Transportadoras não encontrados";
                return new { response.Status, response.Message, Transportadoras = lstTransporte };
            }
            catch (Exception ex)
            {
                var msg = $"Um erro ocorreu durante a consulta dos pedidos de venda";
                RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{msg} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Builds one carrier model from a fresh Carregar; a null code is passed as int.MinValue.
        /// Placas and Motoristas start as empty lists and are replaced only when their tables have
        /// rows, so callers always get non-null lists.
        /// </summary>
        public static TransportadoraModel BindTransportadora(int? codigoTransportadora)
        {
            var objTransportadora = new egestao.Negocio.clsTransportadora();
            objTransportadora.Carregar(codigoTransportadora ?? int.MinValue);

            var transportadora = new TransportadoraModel()
            {
                CNPJ = objTransportadora.CNPJ,
                CPF = objTransportadora.CPF,
                CodigoTransportadora = objTransportadora.Codigo,
                RazaoSocial = objTransportadora.RazaoSocial,
                NomeFantasia = objTransportadora.NomeFantasia,
                Telefone = objTransportadora.Telefone1,
                Contato = objTransportadora.Contato,
                Cubagem = new CubagemModel()
                {
                    Altura = objTransportadora.NumeroCubagemAltura,
                    Largura = objTransportadora.NumeroCubagemLargura,
                    Comprimento = objTransportadora.NumeroCubagemComprimento,
                    CargaMaxima = objTransportadora.CargaMaxima
                },
                Placas = new List<PlacaModel>(),
                Motoristas = new List<MotoristaModel>(),
                Caminhao = objTransportadora.Caminhao,
            };

            // Plates come from dtPlaca and drivers from Motoristas, both filled by the Carregar
            // call above.
            if(objTransportadora.dtPlaca.Rows.Count > 0)
            {
                transportadora.Placas = objTransportadora.dtPlaca.DataTableToList<PlacaModel>(true);
            }

            if (objTransportadora.Motoristas.Rows.Count > 0)
            {
                transportadora.Motoristas = objTransportadora.Motoristas.DataTableToList<MotoristaModel>(true);
            }

            return transportadora;
        }

        egestao.Paginas.Externo.eGestaoIntegracaoSystax objLog = new egestao.Paginas.Externo.eGestaoIntegracaoSystax();
    }
}
