/*
 * Serves accounts-payable operations for one company: paged and unpaged installment searches,
 * loading one payable with its installments, inserting, altering and deleting. Every public method
 * stores the company's connection string in the session under v_connectionstring before creating a
 * clsContaPagar, so that step must come first. Searches pass MinValue or empty strings for each
 * filter not supplied, and rename result columns before mapping rows into models. Inserts and
 * updates validate the input, confirm the supplier through FornecedorService and translate the
 * model with BindclsContaPagar. Failures are logged with the method name and company code and
 * returned as a Response message.
 */
using egestao;
using egestao.Negocio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.ContasPagar;
using WebApi.Models.Fornecedor;
using WebApi.Models.ResponseAPI;
using WebApi.Services.Fornecedor;

namespace WebApi.Services.ContasAPagar
{
    public class ContaPagarService : Ipadraopagina, IContaPagarService
    {
        private const string SERVICO = "Conta a pagar";

        /// <summary>
        /// Returns the matching installments ordered by CdContaPagar from highest to lowest, inside
        /// an anonymous object. pageNumber and pageCount are passed straight through as page and
        /// page size.
        /// </summary>
        public dynamic BuscarParcelasPaginado(int cdEmpresa, int pageNumber, int pageCount, ParcelaFiltro filtros)
        {
            var response = new Response();
            try
            {
                var cds = Methods.GetConnectionStringEmpresa(cdEmpresa);
                HttpContext.Current.Session["v_connectionstring"] = cds;

                clsContaPagar objContaPagar = new clsContaPagar();

                //valores padrão para campos que não serão utilizados. Atribuir campos de filtro aqui
                #region valores padrão
                var cdContaPagar = Int32.MinValue;
                // A missing filter object and a missing code both collapse to Int32.MinValue,
                // which is what the search receives for an unused filter.
                var cdFornecedor = filtros.Fornecedor?.CdFornecedor ?? Int32.MinValue; 
                var cdContaContabil = filtros.ContaContabil?.CdContaContabil ?? Int32.MinValue; 
                var dataPagamentoDe = filtros.DataPagamentoDe ?? DateTime.MinValue;
                var dataPagamentoAte = filtros.DataPagamentoAte ?? DateTime.MinValue; 
                var dataVencimentoDe = filtros.DataVencimentoDe ?? DateTime.MinValue;
                var dataVencimentoAte = filtros.DataVencimentoAte ?? DateTime.MinValue;
                var isContaPaga = filtros.ContasPagas;
                var documento = filtros.NrDocumento ?? string.Empty;
                var cdContasBancaria = Decimal.MinValue;
                var buscaByValor = Int32.MinValue;
                var credor = string.Empty;
                var busca = string.Empty;
                var filter = string.Empty;
                var pageSize = pageCount;
                var page = pageNumber;
                var dataMovimentacao = string.Empty;
                var movimentacaBancariaJaLancada = false;
                // Convert.ToString of a null code gives an empty string, so no bank filter means
                // an empty bank argument.
                var banco = Convert.ToString(filtros.Banco?.CdBanco);
                var situacaoContasBancaria = string.Empty;
                var observacao = filtros.Observacao ?? string.Empty;
                var CdTipoDocumento = filtros.TipoDocumento?.CdTipoDocumento ?? Int32.MinValue; 
                var isContaAntecipada = filtros.ContasAntecipadas;
                var isDividaAnterior = Convert.ToBoolean(false);
                var CdGrupoLancamento = Int32.MinValue;
                var TipoAtualizacaoDivida = Int32.MinValue;
                var DataEmissaoDivida = DateTime.MinValue;
                var DataDespesa = DateTime.MinValue;
                #endregion

                // This overload takes all 28 arguments in a fixed order and returns a result whose
                // first table holds the rows. Swapping two arguments of the same type would still
                // compile but would filter on the wrong field.
                var Result = objContaPagar.Pesquisar(cdContaPagar, cdFornecedor, cdContaContabil, dataPagamentoDe, dataPagamentoAte, dataVencimentoDe, dataVencimentoAte,
                    isContaPaga, documento, cdContasBancaria,
                    buscaByValor, credor, busca, filter, pageSize, page, dataMovimentacao, movimentacaBancariaJaLancada, banco,
                    situacaoContasBancaria, observacao, CdTipoDocumento, isContaAntecipada,
                    isDividaAnterior, CdGrupoLancamento, TipoAtualizacaoDivida, DataEmissaoDivida, DataDespesa);

                // If the result has no tables, this indexer throws, and the caught exception
                // becomes the error message.
                var dt = Result.Tables[0];

                if (dt is not null)
                {
                    // Columns are renamed before mapping, so the rows are read under nr_numero and
                    // dt_vencimento. If either source column is absent, the name lookup yields
                    // null and the rename throws into the catch.
                    dt.Columns["nr_documento"].ColumnName = "nr_numero";
                    dt.Columns["dt_parcela"].ColumnName = "dt_vencimento";

                }

                // The null-conditional keeps contasAPagar null instead of throwing when the
                // mapping returns null.
                var contasAPagar = Methods.DataTableToList<ParcelaContaPagar>(dt)?.OrderByDescending(p => p.CdContaPagar);

                response.Status = true;
                response.Message = response.Status ? "Busca realizada!" : "Não foi possível realizar a busca";
                return new { response.Status, response.Message, contasAPagar };

            }
            catch (System.Exception ex)
            {
                var msg = "Um erro ocorreu durante a busca de contas a pagar";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message += $" {msg} - {ex.Message}";
            }
            return response;
        }


        /// <summary>
        /// Looks up the installments of one document number, filtered by paid status. An empty or
        /// null number is rejected before the connection string is set.
        /// </summary>
        public dynamic BuscarParcelas(int cdEmpresa, string nrDocumento, bool contaPaga)
        {
            var response = new Response();
            try
            {
                if (string.IsNullOrEmpty(nrDocumento))
                    throw new ArgumentException("O número de documento deve ser informado");

                var cds = Methods.GetConnectionStringEmpresa(cdEmpresa);
                HttpContext.Current.Session["v_connectionstring"] = cds;
                clsContaPagar objContaPagar = new clsContaPagar();
                    //valores padrão para campos que não serão utilizados. Atribuir campos de filtro aqui
                    #region valores padrão
                var exibirParcelaPaga = contaPaga;
                var data_inicio = DateTime.MinValue;
                var data_fim = DateTime.MinValue;
                var data_inicioVencimento = DateTime.MinValue;
                var data_fimVencimento = DateTime.MinValue;
                var documento = nrDocumento;
                var cdContaPagar = Int32.MinValue;
                var cdFornecedor = Int32.MinValue;
                var cdContaContabil = Int32.MinValue;
                #endregion

                // This shorter overload returns a DataTable directly. Every code and date argument
                // gets its MinValue placeholder, leaving only the document number and the paid
                // flag carrying real values.
                var Result = objContaPagar.Pesquisar(cdFornecedor, cdContaContabil,
                        data_inicio, data_fim, data_inicioVencimento, data_fimVencimento, exibirParcelaPaga, cdContaPagar, documento, Int32.MinValue);

                var dt = Result;

                if (dt is not null)
                    dt.Columns["dt_parcela"].ColumnName = "dt_vencimento";

                var parcelasContaAPagar = Methods.DataTableToList<ParcelaContaPagar>(dt);
                // Status reflects only whether a table came back, so an empty table still gives
                // Status true.
                response.Status = (dt is not null);
                response.Message = response.Status ? "Busca realizada" : "Algo deu errado ao buscar as parcelas";
                return new { response.Status, response.Message, parcelasContaAPagar };
            }
            catch (Exception ex)
            {
                var msg = "Um erro ocorreu durante a busca das parcelas";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{msg} - {ex.Message}";
            }

            return response;
        }


        /// <summary>
        /// Loads one payable and, when cdContaPagar is given, also its installments from the same
        /// rows. A null code is sent as Int32.MinValue, and then only the header object is built
        /// from the result.
        /// </summary>
        public dynamic BuscarContaAPagar(int cdEmpresa, int? cdContaPagar, bool contaPaga)
        {
            var response = new Response();
            try
            {
                var cds = Methods.GetConnectionStringEmpresa(cdEmpresa);
                HttpContext.Current.Session["v_connectionstring"] = cds;
                clsContaPagar objContaPagar = new clsContaPagar();
                //valores padrão para campos que não serão utilizados. Atribuir campos de filtro aqui
                #region valores padrão
                var data_inicio = DateTime.MinValue;
                var data_fim = DateTime.MinValue;
                var data_inicioVencimento = DateTime.MinValue;
                var data_fimVencimento = DateTime.MinValue;
                var documento = string.Empty;
                var cdFornecedor = Int32.MinValue;
                var cdContaContabil = Int32.MinValue;
                #endregion

                var Result = objContaPagar.Pesquisar(cdFornecedor, cdContaContabil,
                        data_inicio, data_fim, data_inicioVencimento, data_fimVencimento, contaPaga, cdContaPagar ?? Int32.MinValue, documento, Int32.MinValue);

                var dt = Result;
                dt.Columns["dt_parcela"].ColumnName = "dt_vencimento";
                // The header is mapped from the table as a single object, while the per-row
                // installments are mapped separately below, so both read the same rows.
                var contaAPagar = Methods.DataTableToSingleObject<ContaPagar>(dt, true);

                if (contaAPagar is not null &&
                    cdContaPagar.HasValue)
                {
                    contaAPagar.Parcelas = Methods.DataTableToList<ParcelaContaPagar>(dt);
                }

                // The supplier document comes from the first row only. With no rows it is null,
                // and both assignments below are skipped.
                var cnpjCpf = dt.AsEnumerable().FirstOrDefault()?.GetValue<string>("cnpjcpf");

                if (cnpjCpf is not null)
                {
                    // Length decides the field: 14 characters go to Cnpj, 11 go to Cpf, and any
                    // other length sets neither.
                    if (cnpjCpf.Length == 14)
                        contaAPagar.Fornecedor.Cnpj = cnpjCpf;

                    if (cnpjCpf.Length == 11)
                        contaAPagar.Fornecedor.Cpf = cnpjCpf;
                }

                response.Status = (dt is not null);
                response.Message = response.Status ? "Busca realizada" : "Algo deu errado ao buscar a conta a pagar";
                return new { response.Status, response.Message, contaAPagar };
            }
            catch (Exception ex)
            {
                var msg = "Um erro ocorreu durante a busca da conta a pagar";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{msg} - {ex.Message}";
            }

            return response;
        }


        /// <summary>
        /// Inserts a new payable and returns its code. Checks run in this order, each throwing
        /// ArgumentException into the catch: the four required codes, then supplier existence, then
        /// the installment total. Nothing is written unless all of them pass.
        /// </summary>
        public dynamic InserirContaAPagar(int cdEmpresa, ContaPagar conta)
        {
            var response = new Response();
            try
            {
                var cds = Methods.GetConnectionStringEmpresa(cdEmpresa);
                HttpContext.Current.Session["v_connectionstring"] = cds;

                // The null-conditional makes a missing Fornecedor object and a missing code fail
                // the same way.
                if (conta.Fornecedor?.CdFornecedor is null)
                    throw new ArgumentException("O código do fornecedor deve ser informado");

                if (conta.ContaContabil?.CdContaContabil is null)
                    throw new ArgumentException("O código da conta contábil deve ser informado");

                if (conta.TipoDocumento?.CdTipoDocumento is null)
                    throw new ArgumentException("O código do tipo de documento deve ser informado");

                if (conta.CentroCusto?.CdCentroCusto is null)
                    throw new ArgumentException("O código do centro de custo deve ser informado");

                // Only the Status of the supplier lookup is used, and a false status is treated as
                // a nonexistent supplier.
                var fornecedorExistente = new FornecedorService()
                    .SelecionarFornecedor(cdEmpresa, conta.Fornecedor.CdFornecedor, null, true).Status;

                if (!fornecedorExistente)
                    throw new ArgumentException($"O fornecedor informado não existe (código {conta.Fornecedor.CdFornecedor})");

                // Installment values must sum exactly to ValorTotal; installments of 100.00 and
                // 50.50 need a total of 150.50. Sum skips null installment values, and an empty
                // list sums to 0. A null ValorTotal never matches, so it always fails here, and a
                // null Parcelas list throws before the comparison.
                var somaParcelas = conta.Parcelas.Sum(p => p.ValorParcela);
                if (somaParcelas != conta.ValorTotal)
                    throw new ArgumentException($"A soma das parcelas não condiz com o valor total da conta - Total Parcelas: {somaParcelas} | Total conta: {conta.ValorTotal}");

                var objContaPagar = BindclsContaPagar(conta);

                // CdUsuario must have a value. A null user throws InvalidOperationException here,
                // after validation but before the insert runs.
                objContaPagar.Inserir(conta.CdUsuario.Value);

                response.Status = true;
                response.Message = response.Status ? "Conta a pagar cadastrada!" : "Não foi possível cadastrar a conta a pagar";

                // The code is read back from the business object after Inserir and returned as
                // cdContaPagarRetorno.
                var cdContaPagarRetorno = objContaPagar.CodigoContaPagar;
                return new { response.Status, response.Message, cdContaPagarRetorno };
            }
            catch (System.Exception ex)
            {
                var msg = "Um erro ocorreu durante o cadastro da conta a pagar";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message += $" {msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Updates an existing payable. Unlike insert, only CdContaPagar is required, and the
        /// supplier is checked only when a code is sent. Other codes may be missing, in which case
        /// BindclsContaPagar sends Int32.MinValue for them.
        /// </summary>
        public dynamic AlterarContaAPagar(int cdEmpresa, ContaPagar conta)
        {
            var response = new Response();
            try
            {
                var cds = Methods.GetConnectionStringEmpresa(cdEmpresa);
                HttpContext.Current.Session["v_connectionstring"] = cds;

                if (conta.CdContaPagar is null)
                    throw new ArgumentException("O código da conta a pagar deve ser informado");

                if (conta.Fornecedor.CdFornecedor.HasValue)
                {
                    var fornecedorExistente = new FornecedorService()
                        .SelecionarFornecedor(cdEmpresa, conta.Fornecedor.CdFornecedor, null, true).Status;
                    if (!fornecedorExistente)
                    {
                        throw new ArgumentException($"O fornecedor informado não existe (código {conta.Fornecedor.CdFornecedor})");
                    }
                }

                // The same exact-sum rule as on insert applies to every installment sent in the
                // body.
                var somaParcelas = conta.Parcelas.Sum(p => p.ValorParcela);
                if (somaParcelas != conta.ValorTotal)
                    throw new ArgumentException($"A soma das parcelas não condiz com o valor total da conta - Total Parcelas: {somaParcelas} | Total conta: {conta.ValorTotal}");

                var objContaPagar = BindclsContaPagar(conta);

                objContaPagar.Alterar(conta.CdUsuario.Value);

                response.Status = true;
                response.Message = response.Status ? "Conta a pagar alterada!" : "Não foi possível alterar a conta a pagar";
                return new { response.Status, response.Message };
            }
            catch (System.Exception ex)
            {
                var msg = "Um erro ocorreu durante a alteração da conta a pagar";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Deletes one installment and returns a typed Response. Status becomes true only if
        /// Excluir returns without throwing.
        /// </summary>
        public Response ApagarParcela(int cdEmpresa, int cdContaPagar, int cdParcela, int cdUsuario)
        {
            var response = new Response();

            try
            {
                var cds = Methods.GetConnectionStringEmpresa(cdEmpresa);
                HttpContext.Current.Session["v_connectionstring"] = cds;
                clsContaPagar objContaPagar = new clsContaPagar();
                objContaPagar.Excluir(cdContaPagar, cdParcela, cdUsuario);
                response.Status = true;
                response.Message = "Parcela apagada!";
            }
            catch (Exception ex)
            {
                var msg = "Um erro ocorreu ao tentar apagar a parcela";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{msg} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Translates the API model into the business object used by Inserir and Alterar. Unset
        /// header fields are filled with Int32.MinValue, decimal.MinValue, DateTime.MinValue or an
        /// empty string.
        /// </summary>
        private clsContaPagar BindclsContaPagar(ContaPagar conta)
        {
            var listaParcelas = new ArrayList();

            // Select with the index numbers installments from 1 in list order. ToList forces the
            // projection right away, so a bad installment throws inside the caller's try block.
            var parcelasContaPagar = conta.Parcelas.Select((parcela, index) =>
            {
                var numeroParcela = index + 1;

                // Each installment needs its own document type. The message names the failing one,
                // for example the 2° parcela when the second installment lacks it.
                if (parcela.TipoDocumento?.CdTipoDocumento is null)
                {
                    throw new ArgumentNullException($"O código do tipo de documento deve ser informado na {numeroParcela}° parcela ");
                }

                // NumeroParcela reads position over count: with three installments the labels are
                // 1/3, 2/3 and 3/3. ValorParcela and Vencimento use .Value, so a null in either
                // throws InvalidOperationException. A null CdParcela or Banco becomes
                // Int32.MinValue.
                var contaPagarVencimento = new clsContaPagarVencimento()
                {
                    CodigoContaPagarParcela = parcela.CdParcela ?? Int32.MinValue,
                    CodigoContaPagar = conta.CdContaPagar ?? Int32.MinValue,
                    NumeroParcela = $"{numeroParcela}/{conta.Parcelas.Count}",
                    CodigoTipoDocumento = parcela.TipoDocumento.CdTipoDocumento.Value,
                    CodigoBanco = parcela.Banco?.CdBanco ?? Int32.MinValue,
                    ValorParcela = parcela.ValorParcela.Value,
                    DataParcela = parcela.Vencimento.Value
                };
                return contaPagarVencimento;
            }).ToList();


            // The typed list is copied into a non-generic ArrayList, which is the form assigned to
            // ContaPagarVencimento below.
            listaParcelas.AddRange(parcelasContaPagar);

            var clsContaPagar = new clsContaPagar
            {
                CodigoContaPagar = conta.CdContaPagar ?? Int32.MinValue,
                CodigoFornecedor = conta.Fornecedor?.CdFornecedor ?? Int32.MinValue,
                CodigoContaContabil = conta.ContaContabil?.CdContaContabil ?? Int32.MinValue,
                CodigoTipoDocumento = conta.TipoDocumento?.CdTipoDocumento ?? Int32.MinValue,
                NumeroDocumento = conta.NrDocumento ?? string.Empty,
                CentroCusto = conta.CentroCusto?.CdCentroCusto ?? Int32.MinValue,
                DataEmissao = conta.DataEmissao ?? DateTime.MinValue,
                DataDespesa = conta.DataDespesa ?? DateTime.MinValue,
                ValorTotal = conta.ValorTotal ?? decimal.MinValue,
                Observacao = conta.Observacao ?? string.Empty,
                ContaPagarVencimento = listaParcelas
            };

            return clsContaPagar;
        }
    }
}
