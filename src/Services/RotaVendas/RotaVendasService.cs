/*
 * Answers sales-route queries for an account executive and expands each route into its customers,
 * their addresses and the contact people at each address. ConsultarRotaVendas validates the
 * executive code, sets the company connection string in the session and runs a paged search. It
 * then calls BindRotaVendas once per returned route code to reload the full route. BindRotaVendas
 * nests further lookups: a customer search per customer, a selection per address, and a load with
 * telephone numbers per person. The results are shaped into anonymous objects and DTOs for the
 * response.
 */
using egestao.Negocio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.Endereco;
using WebApi.Models.ResponseAPI;
using System.Reflection;
using System.Web;
using egestao.Paginas.Externo;
using WebApi.Models.Cliente;

namespace WebApi.Services.RotaVendas
{
    public class RotaVendasService : egestao.Ipadraopagina, IRotaVendasService
    {
        private eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();

        /// <summary>
        /// Service name recorded with any unexpected error.
        /// </summary>
        private const string SERVICO = "Rotas de Vendas";

        public object ConsultarRotaVendas(int cdEmpresa, int pageCount, int pageNumber, RotaVendasModel rotas)
        {
            Response resposta = new Response();
            try
            {
                // A null filter object, or a missing or zero executive code, is rejected before
                // any database access.
                if ((rotas?.CodigoExecutivoConta ?? 0) == 0)
                {
                    resposta.Status = false;
                    resposta.Message = "Favor informar o código do executivo de contas.";
                    return resposta;
                }

                // Set before the search and the per-route reloads below, which all run within the
                // same request.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                clsRotaVendas objRotaVendas = new clsRotaVendas();
                // Only the route codes from this paged search are used. pageCount and pageNumber
                // pass through unchanged, and absent filters go in as MinValue sentinels.
                var ds = objRotaVendas.Pesquisar(rotas?.CodigoCliente ?? int.MinValue, rotas?.CodigoExecutivoConta ?? int.MinValue, rotas?.DataDe ?? DateTime.MinValue, rotas?.DataAte ?? DateTime.MinValue, pageCount, pageNumber, string.Empty);
                if (ds.Tables.Count == 0)
                    throw new Exception("Nenhuma tabela foi retornada na seleção de Rotas de Vendas");

                List<RotaVendasModel> lstRotas = new List<RotaVendasModel>();
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    // Each row triggers a full reload of its route, so the nested customer,
                    // address and person queries grow with the page size.
                    lstRotas.Add(BindRotaVendas(int.Parse(r["cd_rota_vendas"].ToString())));
                }

                resposta.Status = lstRotas.Count > 0;
                resposta.Message = resposta.Status ? "Busca realizada" : "Rotas de Vendas não encontrados";

                // On success an anonymous object is returned instead of Response so the route list
                // can be attached. The DTO projection keeps only the code, executive, date and
                // customers, while the error path below returns the plain Response.
                return new { Status = resposta.Status, Message = resposta.Message, Rotas = lstRotas.Select(x => new RotaVendasModelDto() { CodigoRota = x.CodigoRota, CodigoExecutivoConta = x.CodigoExecutivoConta, Clientes = x.Clientes, Data = x.Data }) };
            }
            catch (Exception ex)
            {
                var msg = "Um erro ocorreu durante a consulta das Rotas de Vendas";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                resposta.Message = $"{msg} - {ex.Message}";
            }
            return resposta;
        }



        /// <summary>
        /// Loads a route from its code alone, and a null code is loaded as int.MinValue. Clientes
        /// stays an empty list when the route's customer table has no rows.
        /// </summary>
        public static RotaVendasModel BindRotaVendas(int? codigoRotaVendas)
        {
            clsRotaVendas clsRotaVendas = new clsRotaVendas();
            clsRotaVendas.Carregar(codigoRotaVendas ?? int.MinValue);
            RotaVendasModel rota = new RotaVendasModel()
            {
                CodigoRota = clsRotaVendas.CodigoRota,
                Data = clsRotaVendas.Data,
                CodigoExecutivoConta = clsRotaVendas.CodigoExecutivo,
                Clientes = new List<object>()
            };

            if (clsRotaVendas.Clientes.Rows.Count > 0)
            {
                var objetosRetorno = new List<object>();

                // Each customer row becomes an anonymous object with code, name and addresses. The
                // customer search runs once to check that it returned at least three tables and
                // again to read the third. The cd_endereco values in that third table drive the
                // address lookups, and with fewer tables Enderecos is null.
                clsRotaVendas.Clientes.Select().ToList().ForEach(x =>
                objetosRetorno.Add(new { CodigoCliente = int.Parse(x["cd_cliente"].ToString()), NomeCliente = x["ds_razao_social"].ToString(), Enderecos = new clsCliente().Pesquisar(int.Parse(x["cd_cliente"].ToString()), null, null, null, string.Empty, string.Empty, int.MinValue, false).Tables.Count >= 3 ? new clsCliente().Pesquisar(int.Parse(x["cd_cliente"].ToString()), null, null, null, string.Empty, string.Empty, int.MinValue, false).Tables[2].AsEnumerable().Select(row =>
                             {
                                 int codigoEndereco = row.GetValue<int>("cd_endereco");
                                 EnderecoModel enderecoModel = null;
                                 DataSet selecionar = new clsEndereco { Codigo = codigoEndereco }.Selecionar();
                                 // An address is built only when the selection returns exactly two
                                 // tables: the first holds the address and the second its linked
                                 // people. Otherwise the entry added to Enderecos is null.
                                 if (selecionar.Tables.Count == 2)
                                 {
                                     DataTable tableEndereco = selecionar.Tables[0];
                                     enderecoModel = tableEndereco.DataTableToSingleObject<EnderecoModel>();
                                     if (enderecoModel != null)
                                     {
                                         // Each linked person is reloaded by code to fill the
                                         // cargo, CPF, RG, email, name and telephone contacts.
                                         enderecoModel.Pessoas = selecionar.Tables[1].AsEnumerable().Select(rowPessoa =>
                                         {
                                             int codigoPessoa = rowPessoa.GetValue<int>("cd_pessoa");
                                             clsPessoa clsPessoa = new clsPessoa() { CodigoPessoa = codigoPessoa };
                                             clsPessoa.Carregar(codigoPessoa);
                                             return new Pessoa()
                                             {
                                                 CdPessoa = codigoPessoa,
                                                 Cargo = new Models.Tipos.CargoModel
                                                 {
                                                     CdCargo = clsPessoa.Cargo,
                                                     Cargo = clsPessoa.DescricaoCargo
                                                 },
                                                 Cpf = clsPessoa.CPF,
                                                 Rg = clsPessoa.RG,
                                                 Email = clsPessoa.email,
                                                 Nome = clsPessoa.Nome,
                                                 Contatos = clsPessoa.Telefones.Cast<clsTelefone>().Select(t => new Contato
                                                 {
                                                     CdContato = t.CodigoTelefone,
                                                     Ddd = t.DDD,
                                                     Ddi = t.DDI,
                                                     Telefone = t.Telefone,
                                                     Tipo = new Models.Tipos.TipoTelefoneModel
                                                     {
                                                         CdTipoTelefone = t.TipoTelefone,
                                                         TipoTelefone = t.DescricaoTipoTelefone,
                                                     }
                                                 }).ToList()
                                             };
                                         }).ToList();
                                     }
                                 }
                                 return enderecoModel;
                             }
                             ).ToList() : null }));

                // Replaces the empty list from the initializer only when the route has customers.
                rota.Clientes = objetosRetorno;

            }
            return rota;

        }

    }
}
