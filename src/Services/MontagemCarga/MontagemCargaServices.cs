/*
 * Creates, changes, lists and looks up load assemblies (montagem de carga), and lists the sales
 * orders that are waiting for transport. Each public method first stores the company's connection
 * string under the session key "v_connectionstring", then checks the token and CNPJ against
 * clsConfiguracaoSistema, and only after that uses the business classes. Inclusion and alteration
 * add up the gross weight and product cubage of every order in the load, then compare both totals
 * with the carrier's registered limits before saving. Results come back either as a Response or as
 * anonymous objects with status and message fields. Exceptions are logged through
 * Methods.RegistraExecption and their text is appended to the Response message.
 */
using egestao.Negocio;
using egestao.Negocio.Segmento.Terceirista;
using egestao.Paginas.Externo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.ResponseAPI;
using clsPedidoVenda = egestao.Negocio.Segmento.Terceirista.clsPedidoVenda;
using clsPedidoVendaProduto = egestao.Negocio.Segmento.Terceirista.clsPedidoVendaProduto;
using clsProduto = egestao.Negocio.Segmento.Terceirista.clsProduto;

namespace WebApi.Services.MontagemCarga
{
    /// <summary>
    /// The only instance state is the objLog field; every call builds its own business objects and
    /// fills its own response.
    /// </summary>
    public class MontagemCargaServices : IMontagemCargaServices
    {
        /// <summary>
        /// Passed as the service name to Methods.RegistraExecption, and as the description in the
        /// RegistroLogServico calls of the two consult methods.
        /// </summary>
        private const string servico = "Montagem de Carga";
        /// <summary>
        /// Used only for RegistroLogServico calls: when the company database lookup fails (type
        /// Erro) and, in the consult methods, when token validation fails (type Bloqueio).
        /// </summary>
        private egestao.Paginas.Externo.eGestaoIntegracaoSystax objLog = new egestao.Paginas.Externo.eGestaoIntegracaoSystax();

        /// <summary>
        /// Steps, in order: select the company database, check token and CNPJ, validate the
        /// request, total weight and cubage over all orders, check the totals against the carrier,
        /// insert, then read back a code. Validation failures return a Response. Limit failures
        /// return an anonymous object with lowercase status and message. Success returns status,
        /// message and codMontagemCarga.
        /// </summary>
        public object IncluirMontagemCarga(int cdEmpresa, string CNPJ, string token, MontagemCargaModel mc)
        {
            var oResponse = new Response();

            try
            {
                // This value is replaced further down by the ds_banco column read through
                // clsECommerce whenever that lookup finds a row.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                if (string.IsNullOrEmpty(token))
                {
                    oResponse.Status = false;
                    oResponse.Message = "Token não informado";
                    return oResponse;
                }
                if (string.IsNullOrEmpty(CNPJ))
                {
                    oResponse.Status = false;
                    oResponse.Message = "CNPJ não informado";
                    return oResponse;
                }
                // int.MinValue is the "not informed" value for the company code, so a code of 0
                // passes this check.
                if (cdEmpresa == int.MinValue)
                {
                    oResponse.Status = false;
                    oResponse.Message = "Código da Empresa não informado";
                    return oResponse;
                }
                // This inner handler gives database lookup failures their own log entry (type
                // Erro) and returns the bare exception message. The outer handler would instead
                // prefix its generic insertion error text.
                try
                {
                    clsECommerce objEcommerce = new clsECommerce();
                    DataTable dt = objEcommerce.PesquisarStringConexao(cdEmpresa);

                    // An empty lookup result is turned into an exception so that it takes the same
                    // log-and-return path as a database error.
                    if (dt.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                    //Faz a conexão no banco da empresa informada
                    HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dt.Rows[0]["ds_banco"]);                    
                }
                catch (Exception ex)
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", (int)enTipoExceptionPadraoSistema.Erro, DateTime.Now, "Inclusão de montagem de carga.", string.Empty, string.Empty, ex.Message, string.Empty);

                    oResponse.Status = false;
                    oResponse.Message = ex.Message;
                    return oResponse;
                }

                // The shared helper returns false both for an empty token or CNPJ and for a pair
                // that Methods.ValidaTokenCNPJ rejects; in either case it has already filled
                // oResponse.
                if (!ValidaTokenCNPJ(token, CNPJ, ref oResponse))
                    return oResponse;

                // When validation fails, ValidaMontagemDeCarga has already written the message
                // into oResponse, and that response is returned at the end of the try block.
                if (ValidaMontagemDeCarga(mc, ref oResponse))
                {
                    // The orders are converted through ListToDataTable, so the row columns are
                    // named after the element type's non-public instance fields; the loop below
                    // reads cd_pedido_venda and nr_peso_bruto from them.
                    var objMontagemCarga = BindClsMontagemCarga(mc);

                    decimal pesoTotal = 0;
                    decimal cubagemTotal = 0;

                    // Weight comes from the request row, while cubage comes from the products of
                    // the order loaded from the database. Example: two orders with gross weights
                    // 100 and 250.5 give pesoTotal 350.5.
                    foreach (DataRow drPedido in objMontagemCarga.PedidoVenda.Rows)
                    {
                        clsPedidoVenda objPedido = new clsPedidoVenda();
                        objPedido.Carregar(((int)drPedido["cd_pedido_venda"]));

                        // ListToDataTable stores null as DBNull.Value, and DBNull prints as an
                        // empty string, so a missing weight is caught here. The ArgumentException
                        // goes to the outer catch and aborts the whole inclusion.
                        if (drPedido["nr_peso_bruto"].ToString() == string.Empty)
                            throw new ArgumentException("É necessário informar o Peso Bruto em todos os pedidos de venda.");

                        pesoTotal += Convert.ToDecimal(drPedido["nr_peso_bruto"]);
                        // Throws when any product of the order has no cubage, which also aborts
                        // the inclusion through the outer catch.
                        cubagemTotal += PreencherCubagemTotalPedido(objPedido);
                    }

                    objMontagemCarga.PesoTotal = pesoTotal;
                    objMontagemCarga.CubagemTotal = cubagemTotal;
                    clsTransportadora objTransportadora = new clsTransportadora();
                    objTransportadora.Carregar(objMontagemCarga.Transportadora);

                    // A value of -1 in any one of the three carrier dimensions means it was not
                    // filled in, and the load is refused before any capacity is calculated.
                    if (objTransportadora.NumeroCubagemAltura == -1 ||
                        objTransportadora.NumeroCubagemComprimento == -1 ||
                        objTransportadora.NumeroCubagemLargura == -1)
                    {
                        oResponse.Status = false;
                        oResponse.Message = "A cubagem precisa estar preenchida no cadastro da transportadora.";
                        return oResponse;
                    }

                    // The carrier's capacity is the product of its three dimensions. Example: 2.5
                    // × 12 × 2.4 = 72, so a total cubage of exactly 72 passes, because only a
                    // strictly greater value is rejected.
                    decimal cubagemMaximaTransportadora = objTransportadora.NumeroCubagemAltura *
                                                          objTransportadora.NumeroCubagemComprimento *
                                                          objTransportadora.NumeroCubagemLargura;

                    if (cubagemTotal > cubagemMaximaTransportadora)
                    {
                        return new
                        {
                            status = false,
                            message = "a cubagem excedeu o limite descrito no cadastro de transportadora"
                        };
                    }

                    // Equal weight is accepted. CargaMaxima is not checked for the -1 value here,
                    // so when it holds -1 any positive total is rejected.
                    if (pesoTotal > objTransportadora.CargaMaxima)
                    {
                        return new
                        {
                            status = false,
                            message = "o peso excedeu o limite descrito no cadastro de transportadora"
                        };

                    }
                    // ValidaMontagemDeCarga has already rejected a null or zero Usuario, so the
                    // cast receives a value.
                    objMontagemCarga.Inserir((int)mc?.Usuario);

                    // Every filter takes its "no filter" value (int.MinValue, empty string or
                    // DateTime.MinValue, with indSituacao 0), and pageCount 1 on pageNumber 1 asks
                    // for a single row. The code of that row is returned as the code of the new
                    // load.
                    var montagem = objMontagemCarga.Pesquisar(
                        codMontagemCarga: int.MinValue,
                        motorista: string.Empty,
                        placa: string.Empty,
                        dataEntregaDe: DateTime.MinValue,
                        dataEntregaAte: DateTime.MinValue,
                        dataInclusaoDe: DateTime.MinValue,
                        dataInclusaoAte: DateTime.MinValue,
                        codTransportadora: int.MinValue,
                        indSituacao: 0,
                        codigoPv: int.MinValue,
                        pageCount: 1,
                        pageNumber: 1,
                        string.Empty);

                    // If the search returns no rows, indexing Rows[0] throws, and the outer catch
                    // reports an insertion error even though Inserir has already run.
                    var codMontagemCarga = Convert.ToInt32(montagem.Tables[0].Rows[0]["cd_montagem_carga"]);

                    return new
                    {
                        status = true,
                        message = "Montagem de carga incluída com sucesso.",
                        codMontagemCarga = codMontagemCarga
                    };
                }

                return oResponse;
            }
            catch (Exception e)
            {
                // Only Message is set here; Status keeps whatever value the new Response started
                // with.
                var message = "Erro durante a inserção da Montagem de Carga";
                Methods.RegistraExecption(servico, message, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                oResponse.Message = message + " - " + e.Message;
            }

            return oResponse;
        }

        /// <summary>
        /// Works like inclusion, but it takes the connection only from
        /// Methods.GetConnectionStringEmpresa, requires an existing CdMontagemCarga and calls
        /// Alterar. The empty checks for token and CNPJ are done inside ValidaTokenCNPJ.
        /// </summary>
        public object AlteraMontagemCarga(int cdEmpresa, string CNPJ, string token, MontagemCargaModel mc)
        {
            var oResponse = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                if (!ValidaTokenCNPJ(token, CNPJ, ref oResponse))
                    return oResponse;

                // A null model or a null code becomes an ArgumentException, which the outer catch
                // turns into the alteration error message.
                if (mc?.CdMontagemCarga == null)
                    throw new ArgumentException("É necessário informar o código da Montagem de Carga");

                var montagemCarga = new clsMontagemCarga();
                montagemCarga.Carregar(mc?.CdMontagemCarga ?? 0);

                // After Carregar, the code treats CodigoMontagem equal to int.MinValue as "not
                // found". The loaded object is used only for this existence check.
                if (montagemCarga.CodigoMontagem == int.MinValue)
                {
                    return new { status = false, message = "A montagem de Carga informada não existe." };
                }

                if (ValidaMontagemDeCarga(mc, ref oResponse))
                {
                    // The object that gets saved is rebuilt from the request, with CdMontagemCarga
                    // as its CodigoMontagem, not the one loaded above.
                    var objMontagemCarga = BindClsMontagemCarga(mc);

                    decimal pesoTotal = 0;
                    decimal cubagemTotal = 0;

                    foreach (DataRow drPedido in objMontagemCarga.PedidoVenda.Rows)
                    {
                        clsPedidoVenda objPedido = new clsPedidoVenda();
                        objPedido.Carregar(((int)drPedido["cd_pedido_venda"]));

                        // There is no empty-weight check in this loop; a DBNull weight reaches
                        // Convert.ToDecimal, and whatever that throws is handled by the outer
                        // catch.
                        pesoTotal += Convert.ToDecimal(drPedido["nr_peso_bruto"]);
                        cubagemTotal += PreencherCubagemTotalPedido(objPedido);
                    }

                    objMontagemCarga.PesoTotal = pesoTotal;
                    objMontagemCarga.CubagemTotal = cubagemTotal;
                    clsTransportadora objTransportadora = new clsTransportadora();
                    objTransportadora.Carregar(objMontagemCarga.Transportadora);

                    if (objTransportadora.NumeroCubagemAltura == -1 ||
                        objTransportadora.NumeroCubagemComprimento == -1 ||
                        objTransportadora.NumeroCubagemLargura == -1)
                    {
                        oResponse.Status = false;
                        oResponse.Message = "A cubagem precisa estar preenchida no cadastro da transportadora.";
                        return oResponse;
                    }

                    // Same capacity rule as inclusion: the product of the three dimensions, and
                    // only totals strictly greater than it are rejected.
                    decimal cubagemMaximaTransportadora = ((objTransportadora.NumeroCubagemAltura *
                                                           objTransportadora.NumeroCubagemComprimento *
                                                           objTransportadora.NumeroCubagemLargura));

                    if (cubagemTotal > cubagemMaximaTransportadora)
                    {
                        return new
                        {
                            status = false,
                            message = "a cubagem excedeu o limite descrito no cadastro de transportadora"
                        };

                    }


                    if (pesoTotal > objTransportadora.CargaMaxima)
                    {
                        return new
                        {
                            status = false,
                            message = "o peso excedeu o limite descrito no cadastro de transportadora"
                        };
                    }

                    // Usuario was already required to be non-null and non-zero by
                    // ValidaMontagemDeCarga, so .Value does not see null here.
                    objMontagemCarga.Alterar((mc?.Usuario).Value);

                    // The returned code is the one sent in the request, which is the one checked
                    // for existence above.
                    return new
                    {
                        status = true,
                        message = "Montagem de Carga alterada com sucesso",
                        codMontagemCarga = mc?.CdMontagemCarga
                    };
                }

                return oResponse;
            }
            catch (Exception ex)
            {
                var message = "Erro durante a alteração da Montagem de Carga";
                Methods.RegistraExecption(servico, message, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                oResponse.Message = message + " - " + ex.Message;
            }

            return oResponse;
        }

        /// <summary>
        /// Lists the sales orders waiting for transport, filtered by whether they are invoiced,
        /// paginated and sorted by strSortExpression. Each order is then enriched with client,
        /// address, value and cubage data.
        /// </summary>
        public object ConsultaPedidosMontagemCarga(int cdEmpresa, string CNPJ, string token, bool PedidoFaturado, int pageNumber, int pageSize, string strSortExpression)
        {
            var oResponse = new Response();

            if (string.IsNullOrEmpty(token))
            {
                oResponse.Status = false;
                oResponse.Message = "Token não informado";
                return oResponse;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                oResponse.Status = false;
                oResponse.Message = "CNPJ não informado";
                return oResponse;
            }
            // Only int.MinValue counts as a missing company code.
            if (cdEmpresa == int.MinValue)
            {
                oResponse.Status = false;
                oResponse.Message = "Código da Empresa não informado";
                return oResponse;
            }

            try
            {
                clsECommerce objEcommerce = new clsECommerce();
                DataTable dt = objEcommerce.PesquisarStringConexao(cdEmpresa);

                if (dt.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                //Faz a conexão no banco da empresa informada
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dt.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", (int)enTipoExceptionPadraoSistema.Erro, DateTime.Now, servico, string.Empty, string.Empty, ex.Message, string.Empty);

                oResponse.Status = false;
                oResponse.Message = ex.Message;
                return oResponse;
            }

            //Retira as " vindas pela URL
            CNPJ = CNPJ.Replace("\"", "");
            // The empty checks above ran before the quotes were removed, so a value made only of
            // quote characters reaches Methods.ValidaTokenCNPJ as an empty string.
            token = token.Replace("\"", "");
            try
            {
                clsConfiguracaoSistema objConfiguracaoSistema = new clsConfiguracaoSistema();
                objConfiguracaoSistema.Carregar();

                // A rejected token and CNPJ pair is logged with type Bloqueio, unlike the Erro
                // entries used for database lookup failures.
                if (!Methods.ValidaTokenCNPJ(token, CNPJ, objConfiguracaoSistema))
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", (int)enTipoExceptionPadraoSistema.Bloqueio, DateTime.Now, servico, string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    oResponse.Status = false;
                    oResponse.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return oResponse;
                }


                clsPedidoVenda objPedidoVenda = new clsPedidoVenda();
                // Convert.ToInt32 turns the flag into 1 for true and 0 for false before passing it
                // to the search.
                var pedidos = objPedidoVenda.PesquisaPedidosAguardandoTransporte(Convert.ToInt32(PedidoFaturado), int.MinValue, pageNumber, pageSize, strSortExpression);

                // Rows are mapped to models by DataTableToList and then filled in by
                // PreencherPedidos. An empty result falls through and returns Status false with
                // the "not found" message.
                if (pedidos.Rows.Count > 0)
                {
                    List<PedidoMontagemCargaModel> response = Methods.DataTableToList<PedidoMontagemCargaModel>(pedidos, true).ToList();
                    PreencherPedidos(ref response);

                    oResponse.Status = true;
                    oResponse.Message = "Pedidos para montagem de carga encontrados com sucesso.";

                    return new { status = oResponse.Status, message = oResponse.Message, pedidos = response };
                }

                oResponse.Status = false;
                oResponse.Message = "Pedidos para montagem de carga não encontrados.";
            }
            catch (Exception ex)
            {
                var message = "Um erro ocorreu durante a busca para Consulta Pedidos Montagem Carga";
                Methods.RegistraExecption(servico, message, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                oResponse.Message = message + " - " + ex.Message;
            }

            return oResponse;
        }

        /// <summary>
        /// Returns a single load with its orders, carrier limits and recomputed totals, all built
        /// by BindMontagemCargaModel.
        /// </summary>
        public object ConsultaMontagemCarga(int cdEmpresa, string CNPJ, string token, int codigoMontagemCarga)
        {
            var oResponse = new Response();

            if (string.IsNullOrEmpty(token))
            {
                oResponse.Status = false;
                oResponse.Message = "Token não informado";
                return oResponse;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                oResponse.Status = false;
                oResponse.Message = "CNPJ não informado";
                return oResponse;
            }
            if (cdEmpresa == int.MinValue)
            {
                oResponse.Status = false;
                oResponse.Message = "Código da Empresa não informado";
                return oResponse;
            }

            try
            {
                clsECommerce objEcommerce = new clsECommerce();
                DataTable dt = objEcommerce.PesquisarStringConexao(cdEmpresa);

                if (dt.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                //Faz a conexão no banco da empresa informada
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dt.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", (int)enTipoExceptionPadraoSistema.Erro, DateTime.Now, servico, string.Empty, string.Empty, ex.Message, string.Empty);
                oResponse.Status = false;
                oResponse.Message = ex.Message;
                return oResponse;
            }

            //Retira as " vindas pela URL
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            try
            {
                clsConfiguracaoSistema objConfiguracaoSistema = new clsConfiguracaoSistema();
                objConfiguracaoSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, objConfiguracaoSistema))
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", (int)enTipoExceptionPadraoSistema.Bloqueio, DateTime.Now, servico, string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    oResponse.Status = false;
                    oResponse.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return oResponse;
                }

                // Here 0 is the "not informed" value for the load code, unlike the int.MinValue
                // used for the company code.
                if (codigoMontagemCarga == 0)
                    throw new ArgumentException("É necessário informar o Código da Montagem de Carga");

                var montagemCarga = new clsMontagemCarga();
                montagemCarga.Carregar(codigoMontagemCarga);

                if (montagemCarga.CodigoMontagem == int.MinValue)
                {
                    return new { status = false, message = "A montagem de Carga informada não existe." };
                }

                // BindMontagemCargaModel loads the load again from its code and recomputes weight,
                // cubage and value from its orders. Any product without cubage makes it throw, and
                // the catch below reports that.
                var montagemModel = BindMontagemCargaModel(codigoMontagemCarga);

                oResponse.Status = true;
                oResponse.Message = "Montagem de Carga encontrada com sucesso.";
                return new { status = oResponse.Status, message = oResponse.Message, montagemCarga = montagemModel };
            }
            catch (Exception ex)
            {
                var message = "Um erro ocorreu durante a busca para Consulta montagem carga";
                Methods.RegistraExecption(servico, message, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                oResponse.Message = message + " - " + ex.Message;
            }

            return oResponse;
        }

        /// <summary>
        /// Searches loads with optional filters and pages the results. Each load found is then
        /// rebuilt in full through BindMontagemCargaModel.
        /// </summary>
        public object BuscarMontagensCarga(int cdEmpresa, string CNPJ, string token, int pageCount, int pageNumber,
            MontagemCargaPesquisa mc)
        {
            var oResponse = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                if (!ValidaTokenCNPJ(token, CNPJ, ref oResponse))
                    return oResponse;

                var montagemCarga = new clsMontagemCarga();

                // A zero code in the request is turned into int.MinValue so that it means "no
                // filter". Example: CodigoTransportadora 0 becomes int.MinValue.
                if (mc != null)
                {
                    mc.CdMontagemCarga = mc?.CdMontagemCarga == 0 ? int.MinValue : mc?.CdMontagemCarga;
                    mc.CodigoTransportadora = mc.CodigoTransportadora == 0 ? int.MinValue : mc.CodigoTransportadora;
                    mc.CodigoPV = mc.CodigoPV == 0 ? int.MinValue : mc.CodigoPV;
                }



                // With a null mc every filter falls back to its "no filter" value and indSituacao
                // is 0.
                DataSet dsMontagens = montagemCarga.Pesquisar(codMontagemCarga: mc?.CdMontagemCarga ?? int.MinValue,
                                                       motorista: mc?.Motorista ?? string.Empty,
                                                       placa: mc?.Placa ?? string.Empty,
                                                       dataEntregaDe: mc?.DataEntregaDe ?? DateTime.MinValue,
                                                       dataEntregaAte: mc?.DataEntregaAte ?? DateTime.MinValue,
                                                       dataInclusaoDe: mc?.DataInclusaoDe ?? DateTime.MinValue,
                                                       dataInclusaoAte: mc?.DataInclusaoAte ?? DateTime.MinValue,
                                                       codTransportadora: mc?.CodigoTransportadora ?? int.MinValue,
                                                       indSituacao: Convert.ToInt32(mc?.IndSituacao ?? 0),
                                                       codigoPv: mc?.CodigoPV ?? int.MinValue,
                                                       pageCount: pageCount, pageNumber: pageNumber, null);

                if (dsMontagens.Tables.Count == 0)
                    throw new Exception("Nenhuma tabela foi retornada na seleção de Montagem de Carga");

                DataTable dt = dsMontagens.Tables[0];
                // Only CdMontagemCarga is used from each mapped row; every load is reloaded and
                // enriched one by one, so each row on the page costs several further loads.
                List<MontagemCargaModel> montagemCargaDB = Methods.DataTableToList<MontagemCargaModel>(dt, true);
                List<MontagemCargaModel> montagemCargaModel = new List<MontagemCargaModel>();
                foreach (var montagem in montagemCargaDB)
                    montagemCargaModel.Add(BindMontagemCargaModel(montagem.CdMontagemCarga ?? 0));

                // Status is true only when at least one load was found, and the list is returned
                // in both cases.
                oResponse.Status = montagemCargaModel.Count > 0;
                oResponse.Message = oResponse.Status ? "Montagens de Carga localizadas com sucesso!" : "Montagens de Carga não encontradas.";

                return new { status = oResponse.Status, message = oResponse.Message, montagemCarga = montagemCargaModel };
            }
            catch (Exception e)
            {
                var message = "Um erro ocorreu durante a consulta das Montagens de Carga";
                Methods.RegistraExecption(servico, message, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                oResponse.Message = message + " - " + e.Message;
            }

            return oResponse;
        }

        #region Metodos Privados
        /// <summary>
        /// Returns false and fills the response when token or CNPJ is empty or rejected. Unlike the
        /// consult methods, it neither strips quotes nor writes a log entry.
        /// </summary>
        private static bool ValidaTokenCNPJ(string token, string CNPJ, ref Response response)
        {
            clsConfiguracaoSistema objConfiguracaoSistema = new clsConfiguracaoSistema();
            objConfiguracaoSistema.Carregar();

            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(CNPJ) || !Methods.ValidaTokenCNPJ(token, CNPJ, objConfiguracaoSistema))
            {
                response.Status = false;
                response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets the message and returns false, so
        /// only one problem is reported per call.
        /// </summary>
        private bool ValidaMontagemDeCarga(MontagemCargaModel mc, ref Response response)
        {
            if (mc?.DataEntrega == null)
            {
                response.Status = false;
                response.Message = "É necessário informar a 'Data de Entrega' ";
                return false;
            }

            // Only the date part of today is compared, so a delivery date of today passes and any
            // earlier day fails.
            if (mc?.DataEntrega < DateTime.Now.Date)
            {
                response.Status = false;
                response.Message = "A 'Data de Entrega' não pode ser inferior a data atual ";
                return false;
            }

            if ((mc?.Usuario ?? 0) == 0)
            {
                response.Status = false;
                response.Message = "É necessário informar o Código do Usuario que está realizando a Operaçao.";
                return false;
            }

            if ((mc?.Transportadora?.CodigoTransportadora ?? 0) == 0)
            {
                response.Status = false;
                response.Message = "É necessário informar uma transportadora";
                return false;
            }

            if (string.IsNullOrEmpty(mc?.Placa))
            {
                response.Status = false;
                response.Message = "É necessario informar uma placa";
                return false;
            }

            if ((mc?.PedidosVenda?.Count ?? 0) == 0)
            {
                response.Status = false;
                response.Message = "É necessario informar ao menos um Pedido";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps nullable request values to the sentinels the business class uses: int.MinValue for
        /// codes, DateTime.MinValue for dates, -1 for kilometres, weight and cubage, and 0 for
        /// Situacao.
        /// </summary>
        private clsMontagemCarga BindClsMontagemCarga(MontagemCargaModel montagemCarga)
        {
            // A null or empty list gives a table with no columns, but both callers run this only
            // after ValidaMontagemDeCarga has required at least one order.
            var pedidos = ListToDataTable(montagemCarga.PedidosVenda);

            var montagemModel = new clsMontagemCarga()
            {
                CodigoMontagem = montagemCarga.CdMontagemCarga ?? int.MinValue,
                DataEntrega = montagemCarga.DataEntrega ?? DateTime.MinValue,
                Transportadora = montagemCarga?.Transportadora?.CodigoTransportadora ?? int.MinValue,
                Recebedor = montagemCarga.Recebedor,
                HoraChegada = montagemCarga.DataHoraChegada?.ToString("yyyy-MM-dd HH:mm:ss"),
                HoraSaida = montagemCarga.DataHoraSaida?.ToString("yyyy-MM-dd HH:mm:ss"),
                HoraTotal = montagemCarga.HoraTotal,
                KmChegada = montagemCarga.KmChegada ?? -1,
                KmRodado = montagemCarga.KmRodado ?? -1,
                KmSaida = montagemCarga.KmSaida ?? -1,
                PesoTotal = montagemCarga.PesoTotal ?? -1,
                CubagemTotal = montagemCarga.CubagemTotal ?? -1,
                Situacao = montagemCarga.Situacao ?? 0,
                Placa = montagemCarga.Placa,
                Motorista = montagemCarga.Motorista,
                PedidoVenda = pedidos
            };

            return montagemModel;
        }

        /// <summary>
        /// Reverses the sentinel mapping of BindClsMontagemCarga, turning int.MinValue,
        /// DateTime.MinValue, -1 and empty strings into null. It then replaces the stored weight
        /// and cubage totals with values recomputed from the orders and adds the carrier's limits.
        /// </summary>
        private MontagemCargaModel BindMontagemCargaModel(int montagemCarga)
        {
            var montagemClass = new clsMontagemCarga();
            montagemClass.Carregar(montagemCarga);

            // Order rows are mapped into PedidoMontagemCarga models; the loops below fill in
            // cubage, client and address on these same objects.
            var pedidosResult = Methods.DataTableToList<PedidoMontagemCarga>(montagemClass.PedidoVenda, true);

            var montagemModel = new MontagemCargaModel()
            {
                CdMontagemCarga = montagemClass.CodigoMontagem == int.MinValue ? (int?)null : montagemClass.CodigoMontagem,
                DataInclusao = montagemClass.DataInclusao != DateTime.MinValue ? montagemClass.DataInclusao : (DateTime?)null,
                DataEntrega = montagemClass.DataEntrega != DateTime.MinValue ? montagemClass.DataEntrega : (DateTime?)null,
                Transportadora = montagemClass.Transportadora != int.MinValue ? new TransportadoraModel(montagemClass.Transportadora) : null,
                Recebedor = montagemClass.Recebedor,
                DataHoraChegada = montagemClass.HoraChegada != null && montagemClass.HoraChegada != string.Empty ? DateTime.Parse(montagemClass.HoraChegada) : (DateTime?)null,
                DataHoraSaida = montagemClass.HoraSaida != null && montagemClass.HoraSaida != string.Empty ? DateTime.Parse(montagemClass.HoraSaida) : (DateTime?)null,
                HoraTotal = montagemClass.HoraTotal,
                KmChegada = montagemClass.KmChegada != -1 ? montagemClass.KmChegada : (decimal?)null,
                KmRodado = montagemClass.KmRodado != -1 ? montagemClass.KmRodado : (decimal?)null,
                KmSaida = montagemClass.KmSaida != -1 ? montagemClass.KmSaida : (decimal?)null,
                PesoTotal = montagemClass.PesoTotal != -1 ? montagemClass.PesoTotal : (decimal?)null,
                CubagemTotal = montagemClass.CubagemTotal != -1 ? montagemClass.CubagemTotal : (decimal?)null,
                Situacao = montagemClass.Situacao,
                Placa = montagemClass.Placa,
                Motorista = montagemClass.Motorista,
                PedidosVenda = pedidosResult,
            };

            decimal totalPeso = 0;
            decimal totalCubagem = 0;
            decimal valorTotal = 0;
            foreach (var pedido in montagemModel.PedidosVenda)
            {
                clsPedidoVenda pedidoVenda = new clsPedidoVenda();
                // Looks the order up again in the loaded table by its code; when no row matches,
                // the order adds nothing to the totals and its Cubagem stays unset.
                var dataRows = montagemClass.PedidoVenda.Select($"cd_pedido_venda = {pedido.CdPedidoVenda}");
                if (dataRows.Length > 0)
                {
                    var row = dataRows[0];
                    pedidoVenda.Carregar((int)row["cd_pedido_venda"]);

                    totalPeso += Convert.ToDecimal(row["nr_peso_bruto"]);
                    valorTotal += pedidoVenda.ValorTotal;

                    // Cubage is stored on each order and added to the load total. A product
                    // without cubage throws here, so a load containing one cannot be queried.
                    decimal cubagemPedido = PreencherCubagemTotalPedido(pedidoVenda);
                    pedido.Cubagem = cubagemPedido;
                    totalCubagem += cubagemPedido;
                }
            }
            
            montagemModel.PesoTotal = totalPeso;
            montagemModel.CubagemTotal = totalCubagem;
            montagemModel.ValorTotalPedidos = valorTotal;

            clsTransportadora objTransportadora = new clsTransportadora();
            // With no carrier on the load, code 0 is loaded and the -1 checks below decide the
            // limits.
            objTransportadora.Carregar(montagemModel.Transportadora?.CodigoTransportadora ?? 0);

            // A missing dimension counts as 1 so the product can still be computed. Example:
            // height -1, width 2, length 10 gives a maximum cubage of 20.
            decimal numeroCubagemAltura = objTransportadora.NumeroCubagemAltura == -1 ? 1 : objTransportadora.NumeroCubagemAltura;
            decimal numeroCubagemLargura = objTransportadora.NumeroCubagemLargura == -1 ? 1 : objTransportadora.NumeroCubagemLargura;
            decimal numeroCubagemComprimento = objTransportadora.NumeroCubagemComprimento == -1 ? 1 : objTransportadora.NumeroCubagemComprimento;

            // An unset maximum weight (-1) is reported as 0.
            montagemModel.CargaMaxima = objTransportadora.CargaMaxima == -1 ? 0 : objTransportadora.CargaMaxima;
            montagemModel.CubagemMaxima = ((numeroCubagemAltura * numeroCubagemLargura * numeroCubagemComprimento));

            // Second pass: each order and its client address are loaded again to fill the client
            // code, the display name and an address in the form "street, number - district, city".
            foreach (var pedido in montagemModel.PedidosVenda)
            {
                clsPedidoVenda objPedido = new clsPedidoVenda();
                clsEndereco objEndereco = new clsEndereco();
                objPedido.Carregar(pedido.CdPedidoVenda ?? 0);
                objEndereco.Carregar(objPedido.CodigoEnderecoCliente);

                pedido.CdCliente = objPedido.CodigoCliente;
                // Falls back to the legal name when the trade name is null or whitespace.
                pedido.NomeCliente = !String.IsNullOrWhiteSpace(objPedido.NomeFantasiaCliente) ? objPedido.NomeFantasiaCliente : objPedido.RazaoSocialCliente;
                pedido.Endereco = objEndereco.Endereco + ", " + objEndereco.Numero + " - " + objEndereco.Bairro + ", " + objEndereco.Cidade;
                pedido.UF = objEndereco.UF;
            }

            return montagemModel;
        }

        /// <summary>
        /// Builds one column per non-public instance field of T, with nullable types unwrapped to
        /// their base type, and stores null field values as DBNull.Value. A null or empty list
        /// gives a table with no columns and no rows.
        /// </summary>
        private static DataTable ListToDataTable<T>(List<T> lista)
        {
            DataTable dataTable = new DataTable();

            if (lista == null || lista.Count == 0)
                return dataTable;

            FieldInfo[] fields = typeof(T).GetFields(BindingFlags.NonPublic |
                                                     BindingFlags.Instance);

            foreach (var field in fields)
                dataTable.Columns.Add(field.Name, Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType);

            foreach (var objeto in lista)
            {
                DataRow linha = dataTable.NewRow();

                foreach (var field in fields)
                    linha[field.Name] = field.GetValue(objeto) ?? DBNull.Value;

                dataTable.Rows.Add(linha);
            }

            return dataTable;
        }

        /// <summary>
        /// One clsPedidoVenda and one clsEndereco are reused across all orders, each reloaded by
        /// Carregar on every iteration, while a new clsCliente is created for each order.
        /// </summary>
        private void PreencherPedidos(ref List<PedidoMontagemCargaModel> pedidos)
        {
            clsPedidoVenda objPedidoVenda = new clsPedidoVenda();
            clsEndereco objEndereco = new clsEndereco();

            foreach (var pedido in pedidos)
            {
                objPedidoVenda.Carregar(pedido.CdPedidoVenda);
                objEndereco.Carregar(objPedidoVenda.CodigoEnderecoCliente);

                pedido.ValorTotal = objPedidoVenda.ValorTotal;
                pedido.DataInclusao = objPedidoVenda.DataInclusao;
                pedido.CdCliente = objPedidoVenda.CodigoCliente;
                pedido.NomeCliente = !String.IsNullOrWhiteSpace(objPedidoVenda.NomeFantasiaCliente) ? objPedidoVenda.NomeFantasiaCliente : objPedidoVenda.RazaoSocialCliente;
                pedido.Endereco = objEndereco.Endereco + ", " + objEndereco.Numero + " - " + objEndereco.Bairro + ", " + objEndereco.Cidade;
                pedido.UF = objEndereco.UF;
                pedido.CEP = objEndereco.CEP;
                //Passando o nome da cidade por enquanto;
                pedido.Regiao = objEndereco.Cidade;
                // Throws when any product of the order has no cubage; the exception reaches the
                // catch in ConsultaPedidosMontagemCarga and fails the whole listing.
                pedido.CubagemTotal = PreencherCubagemTotalPedido(objPedidoVenda);

                clsCliente objCliente = new clsCliente();
                objCliente.carregar(objPedidoVenda.CodigoCliente);

                pedido.RestricaoCaminhao = objCliente.RestricaoCaminhao;
            }
        }

        /// <summary>
        /// Adds height × length × width × quantity for each product. Example: 0.5 × 0.4 × 0.3 × 10
        /// = 0.6. Products with any dimension at -1 are collected instead of summed, so the error
        /// can list all of them at once.
        /// </summary>
        private static decimal PreencherCubagemTotalPedido(clsPedidoVenda objPedido)
        {
            var produtosSemCubagem = new List<object>();
            decimal nrCubagemTotalPedido = 0;

            foreach (clsPedidoVendaProduto produto in objPedido.PedidoVendaProduto)
            {
                clsProduto objProduto = produto.Produto;

                if (objProduto.NumeroCubagemAltura == -1 ||
                    objProduto.NumeroCubagemComprimento == -1 ||
                    objProduto.NumeroCubagemLargura == -1)
                {
                    produtosSemCubagem.Add(new { codigo = objProduto.NumeroCodigoProduto, descricao = objProduto.NomeProduto });
                    continue;
                }

                nrCubagemTotalPedido += (objProduto.NumeroCubagemAltura *
                                                    objProduto.NumeroCubagemComprimento *
                                                    objProduto.NumeroCubagemLargura * produto.Quantidade);
            }

            // If any product lacked cubage, the partial sum is discarded and an exception is
            // thrown whose message holds an indented JSON list of each such product's codigo and
            // descricao.
            if (produtosSemCubagem.Count > 0)
            {
                var produtos = JsonConvert.SerializeObject(produtosSemCubagem, Formatting.Indented);
                throw new Exception("Existem itens sem cubagem informada:" + "\n" + produtos);
            }

            return nrCubagemTotalPedido;
        }
        #endregion
    }
}
