/*
 * Answers address lookups: a state's cities from the business layer for one company, the state
 * list built from the UF enum, and postal-code details fetched over HTTP from a configured ViaCEP
 * address. Every method follows one pattern: success returns an anonymous object with Status,
 * Message and the data, while any exception is logged under SERVICO and becomes a Response whose
 * Message joins a fixed text and the exception's message.
 */
using System;
using System.Linq;
using System.Web;
using System.Reflection;
using System.Net;
using WebApi.Helpers;
using WebApi.Models.Endereco;

namespace WebApi.Services.Endereco
{
    public class EnderecoService : IEnderecoService
    {
        private const string SERVICO = "Endereço";

        public Object ConsultarCidades(Int32 cdEmpresa, UF uf)
        {
            Models.ResponseAPI.Response returnAPI = new Models.ResponseAPI.Response();

            try
            {
                // Enum.IsDefined rejects integers cast to UF that match no member; the
                // ArgumentException lands in this method's own catch, so the caller gets a
                // Response message rather than a thrown error.
                if (!Enum.IsDefined(typeof(UF), uf))
                    throw new ArgumentException("O código de UF é inválido");

                // The company's connection string goes into the session before the business-layer
                // query runs, the same step each service here takes first.
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                System.Collections.Generic.List<CidadeModel> listCidades = Helpers.Methods.DataTableToList<CidadeModel>(new egestao.Negocio.clsEndereco().PesquisarMunicipios((Int32)uf), false);

                returnAPI.Status = true;
                returnAPI.Message = "Cidades retornados";

                if (returnAPI.Status)
                    return new { returnAPI.Status, returnAPI.Message, Cidades = listCidades };
            }
            catch (Exception ex)
            {
                string mensagem = "Erro ao consultar Cidades";

                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                returnAPI.Message = $"{mensagem} - {ex.Message}";
            }

            return returnAPI;
        }

        public Object ConsultarUfs()              {
            Models.ResponseAPI.Response returnAPI = new Models.ResponseAPI.Response();

            try
            {
                // Sorting on the boolean ValorUF == UF.EX puts false first, so every other member
                // comes first in name order and EX comes last; names B, A, EX sort as A, B, EX.
                System.Collections.Generic.List<UFModel> listUfs = Enum.GetValues(typeof(UF)).Cast<UF>().Select(uf => new UFModel
                {
                    NomeUF = uf.ToString(),
                    ValorUF = uf
                }).OrderBy(uf => uf.ValorUF == UF.EX)
                  .ThenBy(uf => uf.NomeUF).ToList();

                returnAPI.Status = true;
                returnAPI.Message = "UF's retornados";

                if (returnAPI.Status)
                    return new { returnAPI.Status, returnAPI.Message, Ufs = listUfs};
            }
            catch (Exception ex)
            {
                string mensagem = "Erro ao consultar UF's";

                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex);

                returnAPI.Message = $"{mensagem} - {ex.Message}";
            }

            return returnAPI;
        }

        public Object ConsultarCEP(String cep)
        {
            Models.ResponseAPI.Response returnAPI = new Models.ResponseAPI.Response();

            try
            {
                // The null-conditional makes a null cep compare as null != 8, which is true, so
                // null and any string not exactly 8 characters long are rejected before any
                // request.
                if (cep?.Length != 8)
                    throw new ArgumentException("O CEP é inválido");

                egestao.Negocio.clsRequestResponse<ViaCEPModel> responseViaCEP = Helpers.Methods.SendHttpRequest<ViaCEPModel>(System.Configuration.ConfigurationManager.AppSettings["egestao.viacep.url"] + cep + "/json/", "GET");

                ViaCEPModel viaCEPContent = responseViaCEP.DeserializedClass;

                // An OK answer with Erro set gives Status false and the not-found text but still
                // returns the body as CepInfo; any other status code skips this block and falls
                // through to the plain Response.
                if (responseViaCEP.ResponseCode == HttpStatusCode.OK)
                {
                    returnAPI.Status = !viaCEPContent.Erro;
                    returnAPI.Message = $"CEP {(viaCEPContent.Erro ? "não encontrado" : "consultado")}";

                    return new { returnAPI.Status, returnAPI.Message, CepInfo = viaCEPContent };
                }
            }
            catch (Exception ex)
            {
                string mensagem = "Erro ao consultar informações sobre o CEP";

                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex);

                returnAPI.Message = $"{mensagem} - {ex.Message}";
            }

            return returnAPI;
        }
    }
}
