/*
 * Reads and writes supplier records for a company through the business-layer clsFornecedor.
 * Updates and inserts both convert the API model with BindclsFornecedor, which turns missing
 * values into sentinels such as Int32.MinValue or an empty string; inserting then fills a missing
 * billing condition and country with company defaults and, afterwards, calls SelecionarFornecedor
 * by document to report the new code. Each public method stores the company connection string in
 * the session before touching the business layer, and each catches every exception, logs it with
 * the company code and returns a Response carrying the error text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Reflection;
using System.Collections;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Fornecedor;

namespace WebApi.Services.Fornecedor
{
    public class FornecedorService : egestao.Ipadraopagina, IFornecedorService
    {
        private const string SERVICO = "Fornecedor";

        public Object AlterarFornecedor(Int32 cdEmpresa, Models.Fornecedor.Fornecedor fornecedor)
        {
            Models.ResponseAPI.Response returnAPI = new Models.ResponseAPI.Response();

            try
            {
                // Updating needs an existing code; a null fornecedor also fails here with a
                // NullReferenceException, which the catch turns into an error message like any
                // other.
                if (!fornecedor.CdFornecedor.HasValue)
                    throw new ArgumentException("O código do fornecedor não pode ser nulo");

                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                egestao.Negocio.clsFornecedor objFornecedor = BindclsFornecedor(fornecedor);

                // CdUsuario is nullable, so a request without it throws on .Value and ends in the
                // catch after the session was already set.
                objFornecedor.Alterar(fornecedor.CdUsuario.Value);

                returnAPI.Status = true;
                returnAPI.Message = returnAPI.Status ? "Fornecedor alterado!" : "Não foi possível alterar o fornecedor";

                if (returnAPI.Status)
                    return new { returnAPI.Status, returnAPI.Message };
            }
            catch (Exception ex)
            {
                string mensagem = "Um erro ocorreu durante a alteração do fornecedor";

                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                returnAPI.Message = $"{mensagem} - {ex.Message}";
            }

            return returnAPI;
        }

        public Object InserirFornecedor(Int32 cdEmpresa, Models.Fornecedor.Fornecedor fornecedor)
        {
            Models.ResponseAPI.Response returnAPI = new Models.ResponseAPI.Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                // Clearing the code makes BindclsFornecedor map Codigo to Int32.MinValue, so a
                // code sent by the caller is ignored on insert.
                fornecedor.CdFornecedor = null;
                egestao.Negocio.clsFornecedor objFornecedor = BindclsFornecedor(fornecedor);

                // Int32.MinValue is what BindclsFornecedor gives a missing CondicaoFaturamento or
                // Pais, so only missing values are replaced by company defaults; reading the
                // default through .Value throws if it carries no code.
                if (objFornecedor.CodigoCondicaoFaturamento == Int32.MinValue)
                    objFornecedor.CodigoCondicaoFaturamento = Helpers.Methods.BuscarCondicaoFaturamentoPadrao(cdEmpresa).CdCondicaoFaturamento.Value;

                if (objFornecedor.CodigoPais == Int32.MinValue)
                    objFornecedor.CodigoPais = Helpers.Methods.BuscarTipoPadrao(cdEmpresa).CdPais.Value;

                objFornecedor.Inserir(fornecedor.CdUsuario.Value);

                // The lookup uses Cnpj, or Cpf when Cnpj is null; when resultFornecedor.Fornecedor
                // is null, the Codigo held by objFornecedor is returned instead.
                ResponseFornecedor resultFornecedor = SelecionarFornecedor(cdEmpresa, null, fornecedor.Cnpj ?? fornecedor.Cpf);

                returnAPI.Status = true;
                returnAPI.Message = returnAPI.Status ? "Fornecedor cadastrado!" : "Não foi possível cadastrar o fornecedor";

                if (returnAPI.Status)
                    return new { returnAPI.Status, returnAPI.Message, CdFornecedor = resultFornecedor.Fornecedor?.CdFornecedor ?? objFornecedor.Codigo };
            }
            catch (Exception ex)
            {
                string mensagem = "Um erro ocorreu durante o cadastro do fornecedor";

                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                returnAPI.Message = $"{mensagem} - {ex.Message}";
            }

            return returnAPI;
        }

        public ResponseFornecedor SelecionarFornecedor(Int32 cdEmpresa, Int32? cdFornecedor, string documento, bool checkExist = false)
        {
            ResponseFornecedor returnAPI = new ResponseFornecedor();

            try
            {
                // At least one key is needed; an empty documento passes this check but then fails
                // the length test below.
                if (!cdFornecedor.HasValue && documento == null)
                    throw new ArgumentException("O código do fornecedor ou documento - CPF ou CNPJ, devem ser informados");

                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                string CPF = string.Empty;
                string CNPJ = string.Empty;

                if (documento != null)
                {
                    // Trimmed length alone decides the kind of document: 14 characters is taken as
                    // a CNPJ, 11 as a CPF, any other length is rejected, so a formatted value is
                    // classified by its character count, not its digits.
                    if (documento?.Trim().Length == 14)
                        CNPJ = documento.Trim();
                    else if (documento?.Trim().Length == 11)
                        CPF = documento.Trim();
                    else
                        throw new ArgumentException("CPF ou CNPJ informados não contém 11 ou 14 dígitos.");
                }


                Models.Fornecedor.Fornecedor fornecedor = null;

                if (cdFornecedor != null)
                {
                    // The code search passes 1 for both arguments that SelecionarFornecedores
                    // fills with pageCount and pageNumber, and also filters by any CNPJ or CPF
                    // parsed above.
                    DataSet dsFornecedor = new egestao.Negocio.clsFornecedor().Pesquisar(cdFornecedor.Value, String.Empty, String.Empty, CNPJ, CPF, 1, 1, string.Empty, Int32.MinValue);

                    DataTable dtFornecedor = dsFornecedor.Tables[0];

                    fornecedor = Helpers.Methods.DataTableToSingleObject<Models.Fornecedor.Fornecedor>(dtFornecedor, true);
                    // CNPJ is replaced with the found supplier's CNPJ, or emptied when none is
                    // found, so the document search below uses the stored CNPJ rather than the one
                    // supplied.
                    CNPJ = fornecedor?.Cnpj ?? string.Empty;
                }

                if (CNPJ != string.Empty || CPF != string.Empty)
                {
                    // With checkExist true the document search is skipped, so a call giving only a
                    // document leaves fornecedor null and reports not found, while a code search
                    // result is kept.
                    if (!checkExist)
                    {
                        DataTable dtFornecedor = new egestao.Negocio.clsFornecedor().Pesquisar(string.Empty, string.Empty, string.Empty, CNPJ, CPF);

                        fornecedor = Helpers.Methods.DataTableToSingleObject<Models.Fornecedor.Fornecedor>(dtFornecedor, true);
                    }
                }

                returnAPI.Status = fornecedor != null;
                returnAPI.Message = returnAPI.Status ? "Fornecedor encontrado" : "Fornecedor não encontrado";

                if (returnAPI.Status)
                    return new ResponseFornecedor
                    {
                        Status = returnAPI.Status,
                        Message = returnAPI.Message,
                        Fornecedor = fornecedor
                    };
            }
            catch (Exception ex)
            {
                string mensagem = "Um erro ocorreu durante a busca do fornecedor";

                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                returnAPI.Message = $"{mensagem} - {ex.Message}";
            }

            return returnAPI;
        }
           

        public Object SelecionarFornecedores(Int32 cdEmpresa, int pageCount, int pageNumber, Models.Fornecedor.Fornecedor fornecedor)
        {
            Models.ResponseAPI.Response returnAPI = new Models.ResponseAPI.Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                // A null filter model turns every text filter into an empty string, and the code
                // argument is always Int32.MinValue; pageCount and pageNumber pass through
                // unchecked.
                DataSet dsFornecedor = new egestao.Negocio.clsFornecedor().Pesquisar(Int32.MinValue,
                                                                                     fornecedor?.RazaoSocial ?? string.Empty,
                                                                                     fornecedor?.NomeFantasia ?? string.Empty,
                                                                                     fornecedor?.Cnpj ?? string.Empty,
                                                                                     string.Empty, pageCount, pageNumber, string.Empty, Int32.MinValue);
                DataTable dtFornecedor = dsFornecedor.Tables[0];

                List<Models.Fornecedor.Fornecedor> listFornecedor = Helpers.Methods.DataTableToList<Models.Fornecedor.Fornecedor>(dtFornecedor, true);

                // Status depends only on the list being non-null, so an empty list still counts as
                // success.
                returnAPI.Status = listFornecedor != null;
                returnAPI.Message = returnAPI.Status ? "Fornecedores retornados" : "Não foi possível buscar os fornecedores";

                if (returnAPI.Status)
                    return new { returnAPI.Status, returnAPI.Message, Fornecedores = listFornecedor };
            }
            catch (Exception ex)
            {
                string mensagem = "Um erro ocorreu durante a busca de fornecedores";

                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                returnAPI.Message = $"{mensagem} - {ex.Message}";
            }

            return returnAPI;
        }

        private egestao.Negocio.clsFornecedor BindclsFornecedor(Models.Fornecedor.Fornecedor f)
        {
            // Each address is converted with BindClsEndereco into the non-generic ArrayList the
            // business class takes; a null Enderecos throws from Select and reaches the caller's
            // catch.
            ArrayList listEnderecos = new ArrayList();
            listEnderecos.AddRange(f.Enderecos.Select(e => e.BindClsEndereco()).ToList());

            // Missing values become sentinels the business layer receives as they are:
            // Int32.MinValue for codes, an empty string for text, DateTime.MinValue for contract
            // dates and false for AceitaPix, while PercentualDolar is always 100.
            return new egestao.Negocio.clsFornecedor
            {
                Codigo = f.CdFornecedor ?? Int32.MinValue,
                RazaoSocial = f.RazaoSocial ?? string.Empty,
                NomeFantasia = f.NomeFantasia ?? string.Empty,
                IE = f.InscricaoEstadual ?? string.Empty,
                CPF = f.Cpf ?? string.Empty,
                CNPJ = f.Cnpj ?? string.Empty,
                ContaContabil = f.ContaContabil?.CdContaContabil ?? Int32.MinValue,
                CodigoCondicaoFaturamento = f.CondicaoFaturamento?.CdCondicaoFaturamento ?? Int32.MinValue,
                DataInicioContrato = f.InicioContrato ?? DateTime.MinValue,
                DataTermino = f.TerminoContrato ?? DateTime.MinValue,
                AceitaPix = f.AceitaPix ?? false,
                CodigoPais = f.Pais?.CdPais ?? Int32.MinValue,
                Endereco = listEnderecos,
                PercentualDolar = 100
            };
        }
    }
}
