/*
 * Exposes the sales-order operations of a web API: insert, update, search, load one order in full,
 * read its status, attach a signed invoice XML, save a label file, list label extensions and
 * delete. Every public method except ConsultarExtensoesEtiqueta first stores the company's
 * connection string under the session key v_connectionstring, and only then creates business
 * objects such as clsPedidoVenda. Insert and update both build their business object through
 * BindClsPedidoVenda, which checks the address, resolves the commission and prices each item.
 * Failures are caught and logged through Methods.RegistraExecption with the service name. The
 * caller then gets a message that ends with the exception text.
 */
using egestao.Negocio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.Cliente;
using WebApi.Models.Endereco;
using WebApi.Models.ExecutivoConta;
using WebApi.Models.PedidoVenda;
using WebApi.Models.Produtos;
using WebApi.Models.ResponseAPI;
using WebApi.Models.TabelaPreco;
using WebApi.Models.Tipos;

namespace WebApi.Services.PedidoVenda
{
    using egestao.Negocio.Segmento.Terceirista;

    /// <summary>
    /// Holds no instance state. Each call rebuilds everything it needs, and the only thing shared
    /// between calls is the session connection-string entry that each method overwrites.
    /// </summary>
    public class PedidoVendaService : IPedidoVendaService
    {
        /// <summary>
        /// Service name passed as the first argument to every log call in this class, so all logged
        /// errors from here are grouped under the same label.
        /// </summary>
        private const string servico = "Pedido de venda";

        #region INSERIR PEDIDO DE VENDA
        /// <summary>
        /// Creates a new order and returns Status, Message and the new order code. On failure it
        /// returns a Response whose Status this method never sets to true.
        /// </summary>
        public object InserirPedidoVenda(int cdEmpresa, PedidoVendaModel pv)
        {
            Response response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // The client check runs before binding, so a missing client code fails with this
                // message and not with a later null-value error inside BindClsPedidoVenda.
                if (!pv.Cliente.CdCliente.HasValue)
                    throw new ArgumentException("É necessário informar o código do cliente");

                // Must be set before BindClsPedidoVenda, because the pricing there branches on
                // CdEmpresaAdmin. If this line ran later, every item would be priced with the
                // plain discount rule.
                pv.CdEmpresaAdmin = cdEmpresa;

                var clsPedidoVenda = BindClsPedidoVenda(pv);

                // Usuario must have a value. A null user throws InvalidOperationException, which
                // the catch below reports like any other failure.
                int? cdPedidoVenda = clsPedidoVenda.Inserir(pv.Usuario.Value);

                response.Status = true;
                response.Message = "Pedido inserido com sucesso";
                return new { response.Status, response.Message, cdPedidoVenda };
            }
            catch (Exception ex)
            {
                var errorMsg = $"Erro durante a inserção do pedido de venda";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = errorMsg + " - " + ex.Message;
            }
            return response;
        }
        #endregion
        #region ALTERAR PEDIDO DE VENDA
        /// <summary>
        /// Updates an existing order. Both the order code and the client code are checked before
        /// any binding or database work happens.
        /// </summary>
        public object AlterarPedidoVenda(int cdEmpresa, PedidoVendaModel pv)
        {
            Response response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                if (!pv.CdPedidoVenda.HasValue)
                    throw new ArgumentException("É necessário informar o código do pedido de venda");

                if (!pv.Cliente.CdCliente.HasValue)
                    throw new ArgumentException("É necessário informar o código do cliente");

                pv.CdEmpresaAdmin = cdEmpresa;

                var clsPedidoVenda = BindClsPedidoVenda(pv);

                // Alterar signals success with 0. Any other value is not treated as an exception;
                // it is put inside the message in parentheses, for example "(2)", and Status stays
                // unset.
                int retorno = clsPedidoVenda.Alterar(pv.Usuario.Value);

                if (retorno == 0)
                {
                    response.Status = true;
                    response.Message = "Pedido alterado com sucesso";
                }
                else
                    response.Message = $"Não foi possível alterar o pedido de venda - ({retorno})";

            }
            catch (Exception ex)
            {
                var errorMsg = $"Erro durante a alteração do pedido de venda";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = errorMsg + " - " + ex.Message;
            }
            return response;
        }
        #endregion
        #region BUSCAR INDICADOR EXECUTIVO CONTA
        /// <summary>
        /// Returns the indicator rows of one account executive, mapped to Indicador models.
        /// </summary>
        public object BuscarIndicadorExecutivoConta(int cdEmpresa, int cdExecutivoConta)
        {
            Response response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsExecutivoConta exeConta = new clsExecutivoConta();
                // Consolidado is set before Indicador is called, so the query runs with that
                // option already in place.
                exeConta.Consolidado = true;
                DataTable dtIndicador = exeConta.Indicador(cdExecutivoConta);

                var indicadores = Methods.DataTableToList<Indicador>(dtIndicador, true);

                // Status depends only on whether the mapping produced a list; an empty list still
                // counts as a successful search.
                response.Status = indicadores != null;
                response.Message = response.Status ? "Busca realizada" : "Informações não encontradas";

                return new { response.Status, response.Message, result = indicadores };
            }
            catch (Exception ex)
            {
                var errorMsg = $"Erro durante a busca dos indicadores para o Executivo";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = errorMsg + " - " + ex.Message;
            }
            return response;
        }
        #endregion

        #region BUSCAR PEDIDOS DE VENDA
        /// <summary>
        /// Searches orders page by page. Every filter is optional, and pv may be null, in which
        /// case the defaults below are used for all of them.
        /// </summary>
        public object BuscarPedidosVenda(int cdEmpresa, int pageCount, int pageNumber, PedidoVendaModel pv)
        {
            Response response = new Response();

            try
            {
                // Read before anything else so a null pv gives false here instead of a
                // NullReferenceException.
                var consolidado = pv?.Consolidado ?? false;
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var obj = new clsPedidoVenda();
                var faturado = false;

                // A request flagged Faturado overrides whatever IndStatus it carried. For example,
                // IndStatus AguardandoAnalise with Faturado true searches for Faturado orders.
                if (pv != null)
                    pv.IndStatus = pv.Faturado == true ? clsPedidoVenda.eStatusPedidoVenda.Faturado : pv.IndStatus;

                // Fields the model leaves null are sent as int.MinValue or DateTime.MinValue. A
                // zero status, or a null pv, is sent as -2 cast to the status enum. Liberado
                // defaults to true. The local faturado is always false here; the Faturado request
                // flag only acts through IndStatus above. The argument order must match
                // Pesquisar's signature exactly, since most parameters share the same types and a
                // swap would not fail to compile.
                var pedidosVenda = obj.Pesquisar(
                                        pv?.Cliente?.CdCliente ?? int.MinValue,
                                        null,
                                        null,
                                        pv?.ExecutivoConta?.CdExecutivoConta ?? int.MinValue,
                                        (pv != null && pv.IndStatus != (clsPedidoVenda.eStatusPedidoVenda)0) ? pv.IndStatus : (clsPedidoVenda.eStatusPedidoVenda)(-2),
                                        int.MinValue,
                                        pv?.CdPedidoVenda ?? int.MinValue,
                                        null,
                                        DateTime.MinValue, DateTime.MinValue, int.MinValue, pv?.Liberado ?? true, (clsPedidoVenda.eEcommerce)int.MinValue, faturado, int.MinValue, int.MinValue, int.MinValue, int.MinValue,
                                        int.MinValue, int.MinValue, int.MinValue, -1, pageCount, pageNumber,
                                        null, int.MinValue, false, int.MinValue, pv?.DataInclusaoDe ?? DateTime.MinValue, pv?.DataInclusaoAte ?? DateTime.MinValue, int.MinValue, int.MinValue, consolidado, int.MinValue, false, string.Empty, pv?.codigoProduto ?? int.MinValue);

                // Guards the Tables[0] access below, turning an empty DataSet into a logged error
                // instead of an index exception.
                if (pedidosVenda.Tables.Count == 0)
                    throw new Exception("Nenhuma tabela foi retornada na seleção de pedidos de venda");

                var dt = pedidosVenda.Tables[0];

                // The client name columns are renamed before mapping, so DataTableToList receives
                // the table with the new names. If a source column is missing, the indexer returns
                // null and the rename throws NullReferenceException, which the catch reports.
                dt.Columns["ds_nome_fantasia_cliente"].ColumnName = "ds_nome_fantasia";
                dt.Columns["ds_razao_social_cliente"].ColumnName = "ds_razao_social";

                var result = Methods.DataTableToList<PedidoVendaModel>(dt, true);

                response.Status = result != null;
                response.Message = response.Status ? "Busca realizada" : "Pedidos não encontrados";

                return new { response.Status, response.Message, result };
            }
            catch (Exception ex)
            {
                var errorMsg = $"Um erro ocorreu durante a consulta dos pedidos de venda";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = errorMsg + " - " + ex.Message;
            }
            return response;
        }
        #endregion
        #region BUSCAR PEDIDO VENDA
        /// <summary>
        /// Loads one order and builds the full model: client with the chosen address and contact,
        /// billing condition, payment form, executive, totals and every product with its kit items,
        /// lots, boxes and images.
        /// </summary>
        public object BuscarPedidoVenda(int cdEmpresa, int cdPedidoVenda)
        {
            var response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var pv = new clsPedidoVenda();
                pv.Carregar(cdPedidoVenda);

                clsRelatorios rel = new clsRelatorios();
                // The order code is written straight into the command text. The resulting table is
                // reused below for both kit components and suggested lots.
                string query = $"pr_segmento_terceirista_relatorio_expedicao {cdPedidoVenda}, 1, null, 1";
                DataTable dtProdutosGeral = rel.ExecutarComandoString(query);

                // PROCURAR DADOS DO CLIENTE
                EnderecoModel enderecoCliente = null;
                clsEndereco objEndereco = new clsEndereco { Codigo = pv.CodigoEnderecoCliente };
                DataSet dtEnderecosCliente = objEndereco.Selecionar();
                // The address is filled only when Selecionar returns exactly two tables: table 0
                // for the address and table 1 for its people. Any other count leaves
                // enderecoCliente null, so the client's Enderecos list then holds one null entry.
                if (dtEnderecosCliente.Tables.Count == 2)
                {
                    enderecoCliente = Methods.DataTableToSingleObject<EnderecoModel>(dtEnderecosCliente.Tables[0], true);
                    // Only the person saved on the order is kept. Each kept person is loaded again
                    // through clsPessoa, and their phones are filtered down to the phone code
                    // saved on the order. So the list usually has zero or one person, each with
                    // zero or one contact.
                    enderecoCliente.Pessoas = dtEnderecosCliente.Tables[1].AsEnumerable().Where(row => row.GetValue<int>("cd_pessoa") == pv.CodigoPessoa).Select(rowPessoa =>
                    {
                        var pKey = rowPessoa.GetValue<int>("cd_pessoa");
                        var pessoa = new clsPessoa { CodigoPessoa = pKey };
                        pessoa.Carregar(pKey);
                        return new Pessoa
                        {
                            CdPessoa = pKey,
                            Cargo = new CargoModel { CdCargo = pessoa.Cargo, Cargo = pessoa.DescricaoCargo },
                            Cpf = pessoa.CPF,
                            Rg = pessoa.RG,
                            Email = pessoa.email,
                            Nome = pessoa.Nome,
                            Contatos = pessoa.Telefones.Cast<clsTelefone>().Where(telefone => telefone.CodigoTelefone == pv.CodigoTelefone).Select(t => new Contato
                            {
                                CdContato = t.CodigoTelefone,
                                Ddd = t.DDD,
                                Ddi = t.DDI,
                                Telefone = t.Telefone,
                                Tipo = new TipoTelefoneModel { CdTipoTelefone = t.TipoTelefone, TipoTelefone = t.DescricaoTipoTelefone }
                            }).ToList()
                        };
                    }).ToList();
                }
                // The response model is built in one initializer, so any exception inside the
                // product projection aborts the whole lookup and goes to the catch.
                PedidoVendaModel dtPv = new PedidoVendaModel
                {
                    CdPedidoVenda = pv.CodigoPedidoVenda,
                    Cliente = new ClienteM
                    {
                        CdCliente = pv.CodigoCliente,
                        RazaoSocial = pv.RazaoSocialCliente,
                        NomeFantasia = pv.NomeFantasiaCliente,
                        Cpf = pv.CpfPv,
                        Cnpj = pv.CnpjPv,
                        Enderecos = new List<EnderecoModel>
                        {
                            enderecoCliente
                        }
                    },
                    CodigoProposta = pv.CodigoPropostaFornecedor,
                    OrdemCompra = pv.OrdemCompra,
                    CondicaoFaturamento = new CondicaoFaturamentoModel
                    {
                        CdCondicaoFaturamento = pv.CodigoCondicaoFaturamento,
                        CondicaoFaturamento = pv.DescCondicaoFaturamento
                    },
                    FormaPagamento = new TipoDocumentoModel
                    {
                        CdTipoDocumento = pv.CodigoTipoDocumento,
                        TipoDocumento = pv.DescricaoTipoDocumento
                    },
                    ExecutivoConta = new ExecutivoContaModel
                    {
                        CdExecutivoConta = pv.CodigoExecutivoConta,
                        Nome = pv.NomeExecutivoConta
                    },
                    DataEntrega = pv.DataEntrega,
                    DataInclusao = pv.DataInclusao,
                    Impresso = pv.Impresso,
                    Liberado = pv.Liberado,
                    LiberadoComercial = pv.LiberadoComercial,
                    IndStatus = pv.StatusPedidoVenda,
                    ValorTotal = pv.ValorTotal,
                    Observacao = pv.ObservacaoComercial,
                    StatusPedidoWMS = pv.StatusPickingWMS,
                    DescontoCliente = pv.PedidoVendaProduto.Count > 0 ? ((clsPedidoVendaProduto)pv.PedidoVendaProduto[0]).PercentualDescontoCliente : -1,
                    Produtos = pv.PedidoVendaProduto.Cast<clsPedidoVendaProduto>().Select((clsPedidoVendaProduto prodVenda) =>
                    {
                        // Each order item is turned into a ProdutoPedidoVenda. Catalogue data
                        // comes from the embedded clsProduto, and order-specific data (quantity,
                        // prices, discounts, picking) comes from the item itself. The quantity
                        // uses QuantidadePrePicking unless it is -1; for example, 5 pre-picked out
                        // of 8 ordered reports 5. KitItems is filled only for kit products, from
                        // expedition rows whose cd_produto_kit equals the product code. Lote takes
                        // lotes_sugeridos from the first expedition row for the product, or an
                        // empty string when there is no such row or column.
                        clsProduto produtoBase = prodVenda.Produto;
                        ProdutoPedidoVenda prodPv = new ProdutoPedidoVenda
                        {
                            CdProduto = produtoBase.CodigoProduto,
                            Quantidade = prodVenda.QuantidadePrePicking != -1 ? prodVenda.QuantidadePrePicking : prodVenda.Quantidade,
                            ValorUnitario = prodVenda.ValorUnitario,
                            ValorTotalComDesconto = prodVenda.ValorProduto,
                            Desconto = prodVenda.PercentualDesconto,
                            DescontoPedido = prodVenda.PercentualDescontoPedido,
                            CdIcmsOrigem = produtoBase.CodigoIcmsOrigemMercadoria,
                            CdNcm = produtoBase.CodigoNcm,
                            CodigoBarras = produtoBase.CodigoBarras,
                            NrCodigo = produtoBase.NumeroCodigoProduto,
                            CustoMateria = produtoBase.ValorCustoMateriaPrima,
                            CustoTotal = produtoBase.ValorCustoTotal,
                            PrecoVenda = produtoBase.ValorPrecoVenda,
                            Ipi = produtoBase.Ipi,
                            ExcecaoIpi = produtoBase.ExcecaoIPI,
                            Nome = produtoBase.NomeProduto,
                            IndTipo = produtoBase.Ind_Tipo,
                            NrPercMarkup = produtoBase.PordentagemMarkup,
                            UnidadeMedida = produtoBase.DescricaoUnidadeMedida,
                            StatusPickingWMS = prodVenda.StatusPickingWMS,
                            QuantidadeAtendidaPicking = prodVenda.QuantidadeReservadaPickingWMS,
                            ProdutoBonificado = prodVenda.Brinde,
                            Tipo = new TipoProdutoModel
                            {
                                CdTipoProduto = produtoBase.CodigoTipoProduto,
                                TipoProduto = produtoBase.DescricaoTipoProduto,
                                TipoServico = produtoBase.FgTipoServico
                            },
                            Categoria = new CategoriaProdutoModel
                            {
                                CdCategoriaProduto = produtoBase.CodigoCategoriaProduto,
                                CategoriaProduto = produtoBase.DescricaoCategoriaProduto
                            },
                            Subcategoria = new SubcategoriaModel
                            {
                                CdSubcategoria = produtoBase.CodigoSubCategoria,
                                Subcategoria = produtoBase.DescricaoSubCategoria
                            },
                            Kit = produtoBase.ProdutoKit,
                            KitItems = produtoBase.ProdutoKit ? dtProdutosGeral.AsEnumerable().Where(row => row.GetValue<int>("cd_produto_kit") == produtoBase.CodigoProduto).Select(item => new ProdutoPedidoVenda
                            {
                                CdProduto = item.GetValue<int>("cd_produto"),
                                NrCodigo = item.GetValue<string>("nr_codigo_produto"),
                                Quantidade = item.GetValue<decimal>("nr_quantidade"),
                                ValorUnitario = item.GetValue<decimal>("vlr_unitario"),
                                CodigoBarras = item.GetValue<string>("ds_codigo_barra"),
                                Nome = item.GetValue<string>("ds_produto"),
                                StatusPickingWMS = item.GetValue<int>("ind_picking_wms"),
                                QuantidadeAtendidaPicking = item.GetValue<decimal>("nr_quantidade_reserva_wms")
                            }).ToList() : null,
                            Lote = dtProdutosGeral.Select($"cd_produto = {produtoBase.CodigoProduto}").Length > 0 && dtProdutosGeral.Columns.Contains("lotes_sugeridos") ? dtProdutosGeral.Select($"cd_produto = {produtoBase.CodigoProduto}")[0]["lotes_sugeridos"].ToString() : string.Empty,
                            Caixas = new clsRelatorios().RetornaCaixasProduto(produtoBase.CodigoProduto).AsEnumerable().Select(row =>
                            {
                                // Each box row is copied field by field, and database nulls map to
                                // fixed values: int.MinValue for codes, null for texts and -1 for
                                // capacity. This runs as one extra query for every product on the
                                // order.
                                var caixa = new CaixasModel();
                                caixa.CodigoEmbalagem = row["cd_embalagem"] is DBNull ? int.MinValue : int.Parse(row["cd_embalagem"].ToString());
                                caixa.DescricaoEmbalagem = row["ds_embalagem"] is DBNull ? null : row["ds_embalagem"].ToString();
                                caixa.CapacidadeCaixa = row["nr_capacidade"] is DBNull ? -1 : decimal.Parse(row["nr_capacidade"].ToString());
                                caixa.CodigoProduto = row["cd_produto"] is DBNull ? int.MinValue : int.Parse(row["cd_produto"].ToString());
                                caixa.CodigoBarrasCaixa = row["ds_codigo_barra_caixa"] is DBNull ? null : row["ds_codigo_barra_caixa"].ToString();
                                return caixa;
                            }).Where(caixa => caixa != null).ToList() ?? new List<CaixasModel>()
                        };

                        // Only the first image row is used. Its column values become file names,
                        // with nulls dropped. When the query returns no rows, Imagens is null
                        // rather than an empty list.
                        prodPv.Imagens = new clsAtributoEcommerce().SelecionaImagemProduto(produtoBase.NumeroCodigoProduto).AsEnumerable().FirstOrDefault()?.ItemArray?.Select(i => i is DBNull ? null : Convert.ToString(i)).Where(arquivo => arquivo != null).ToList();

                        return prodPv;
                    }).ToList()
                };

                response.Status = true;
                response.Message = "Busca realizada";
                return new { response.Status, response.Message, result = dtPv };
            }
            catch (Exception ex)
            {
                var errorMsg = $"Erro durante a busca do pedido de venda";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = errorMsg + " - " + ex.Message;
            }
            return response;
        }
        #endregion
        #region BUSCAR TABELA PRECO
        /// <summary>
        /// Lists price-table entries for one client type. The entries are filtered by product name
        /// and by the optional category, subcategory, type and brand codes of p, and each entry
        /// gets its product images.
        /// </summary>
        public object BuscarTabelaPreco(int cdEmpresa, int cdTipoCliente, ProdutoModel p)
        {
            Response response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                var obj = new clsTabelaPreco();

                // Missing optional filters on p are sent as int.MinValue. p itself must not be
                // null, because p.Nome is read without a null check.
                DataTable dtProdutos = obj.Carregar(int.MinValue, int.MinValue, cdTipoCliente, int.MinValue, p.Nome, p.Categoria?.CdCategoriaProduto ?? int.MinValue, p.Subcategoria?.CdSubcategoria ?? int.MinValue, p.Tipo?.CdTipoProduto ?? int.MinValue, p.Marca?.CdMarca ?? int.MinValue);

                var listProdutos = Methods.DataTableToListRecursive<TabelaPrecoModel>(dtProdutos, true);

                // One image query runs per entry, keyed by the product's NrCodigo. As with the
                // single-order lookup, only the first row's non-null columns become file names.
                foreach (TabelaPrecoModel produtos in listProdutos)
                {
                    DataTable dtImagens = new clsAtributoEcommerce().SelecionaImagemProduto(produtos.Produto.NrCodigo);
                    produtos.Produto.Imagens = dtImagens.AsEnumerable().FirstOrDefault()?.ItemArray?.Select(i => i is DBNull ? null : Convert.ToString(i)).Where(arquivo => arquivo != null).ToList();
                }

                response.Status = listProdutos != null;
                response.Message = response.Status ? "Busca realizada!" : "Não foi possível realizar a busca";
                return new { response.Status, response.Message, result = listProdutos };
            }
            catch (Exception ex)
            {
                var errorMsg = $"Erro durante a consulta da tabela de preços";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = errorMsg + " - " + ex.Message;
            }
            return response;
        }
        #endregion

        /// <summary>
        /// Returns the order's status code and its enum name. Status is true only when the loaded
        /// value is a defined member of eStatusPedidoVenda.
        /// </summary>
        public ResponseStatusPedidoVenda ConsultarStatusPedido(int cdEmpresa, int cdPedidoVenda)
        {
            var response = new ResponseStatusPedidoVenda();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var pv = new clsPedidoVenda();
                pv.Carregar(cdPedidoVenda);

                var status = pv.StatusPedidoVenda;

                // A stored number that matches no enum member fails this check, so StatusPedido is
                // left null and not given a numeric-only name.
                response.Status = Enum.IsDefined(typeof(clsPedidoVenda.eStatusPedidoVenda), status);
                response.Message = response.Status ? "Consulta realizada" : "Não foi possível consultar o pedido de venda";
                response.StatusPedido = response.Status ? new StatusPedidoVendaModel
                {
                    CdStatus = status,
                    DescricaoStatus = status.ToString()
                } : null;
            }
            catch (IndexOutOfRangeException ex)
            {
                // An IndexOutOfRangeException is reported as "not found". HandleException's return
                // value is ignored here, so the message does not include the exception text.
                response.Message = "Pedido de venda não encontrado";
                HandleException(ex, response.Message, cdEmpresa);
            }
            catch (Exception ex)
            {
                var errorMsg = $"Um erro ocorreu durante a consulta do status do pedido de venda";
                response.Message = HandleException(ex, errorMsg, cdEmpresa);
            }

            return response;
        }
        #region Envio da nota fiscal em XML
        /// <summary>
        /// Stores a signed electronic invoice from the posted XML and, when that yields a code,
        /// marks the order as Faturado.
        /// </summary>
        public object EnviarXml(int cdEmpresa, int cdPedidoVenda, Models.Recebimento.EnvioXmlModel model)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                int? cdNota = NfeManager.IncluirNotaFiscalEletronicaAssinada(cdEmpresa, model.NfXML, false);

                // When no invoice code comes back, Status is false and the plain Response below is
                // returned without cdNota.
                response.Status = cdNota.HasValue;
                response.Message = response.Status ? $"Nota fiscal enviada" : "Algo deu errado ao enviar a nota fiscal";

                if (cdNota.HasValue)
                {
                    var pv = new egestao.Negocio.clsPedidoVenda();
                    pv.Carregar(cdPedidoVenda);
                    pv.StatusPedidoVenda = egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda.Faturado;
                    // The invoice has already been stored when this update runs. If Alterar
                    // returns non-zero, the thrown exception is caught below, but nothing in this
                    // method removes the stored invoice.
                    if (pv.Alterar(1) != 0) throw new Exception("Pedido de venda não encontrado para faturar");

                    return new { response.Status, response.Message, cdNota };
                }
            }
            catch (Exception ex)
            {
                var errorMsg = $"Um erro ocorreu durante o envio da nota fiscal do pedido de venda";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                response.Message = errorMsg + " - " + ex.Message;
            }
            return response;
        }
        #endregion
        #region Envio da etiqueta do pedido de venda
        /// <summary>
        /// Saves a label file for an order into the company folder from the system configuration,
        /// and returns FileManager's result directly.
        /// </summary>
        public object EnviarEtiqueta(int cdEmpresa, EnvioEtiquetaPedidoVenda model)
        {
            var response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var pv = new clsPedidoVenda();
                // The order is loaded first so that a failed load ends the call before any file is
                // written. CdPedidoVenda is cast to int, so a null value throws before the load.
                pv.Carregar((int)model.CdPedidoVenda);

                var configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();

                return FileManager.SalvarEtiquetaPedidoVenda(model, configSistema.PastaEmpresa);
            }
            catch (IndexOutOfRangeException ex)
            {
                response.Message = "Pedido de venda não encontrado";
                HandleException(ex, response.Message, cdEmpresa);
            }
            catch (Exception ex)
            {
                var errorMsg = $"Um erro ocorreu cadastrando a etiqueta no sistema";
                response.Message = HandleException(ex, errorMsg, cdEmpresa);
            }

            return response;
        }
        #endregion

        #region Consultar extensões da etiqueta do pedido de venda
        /// <summary>
        /// Lists every value of ExtensoesEtiqueta with its name, ordered by numeric value. It needs
        /// no company and no database, so it does not set the session connection string.
        /// </summary>
        public object ConsultarExtensoesEtiqueta()
        {
            var response = new Response();
            try
            {
                var extensoes = Enum.GetValues(typeof(ExtensoesEtiqueta)).Cast<ExtensoesEtiqueta>().Select(extension => new { Extensao = extension.ToString(), NumeroExtensao = extension })
                    .OrderBy(x => x.NumeroExtensao).ToList();

                return new
                {
                    Status = true,
                    Message = "Extensões disponíveis para cadastro de etiqueta retornadas",
                    Extensoes = extensoes
                };
            }
            catch (Exception ex)
            {
                var errorMsg = $"Um erro ocorreu durante o envio da nota fiscal do pedido de venda";
                // No company applies here, so null is logged as the company code.
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, ex, null);
                response.Message = errorMsg + " - " + ex.Message;
            }
            return response;
        }
        #endregion

        #region MÉTODOS PRIVADOS
        /// <summary>
        /// Logs the exception and returns the message with the exception text appended. Because
        /// GetCurrentMethod is evaluated inside this helper, entries logged through it carry the
        /// name HandleException and not the name of the public method that failed.
        /// </summary>
        private string HandleException(Exception e, string errorMsg = null, int? cdEmpresa = null)
        {
            Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
            return errorMsg + " - " + e.Message;
        }

        /// <summary>
        /// Turns an API order into a clsPedidoVenda ready for Inserir or Alterar. Only the first
        /// address and its first person are used. Missing billing condition, delivery date or
        /// executive throw on .Value, and those errors reach the caller's catch. The order's
        /// release flags all follow the automatic-release setting.
        /// </summary>
        private clsPedidoVenda BindClsPedidoVenda(PedidoVendaModel pv)
        {
            bool utilizaLiberacaoAutomaticaPedidoVenda = clsStaticConfiguracaoSistema.objConfig.UtilizaLiberacaoAutomaticaPedidoVenda;
            var endereco = pv.Cliente.Enderecos.FirstOrDefault();

            // The first address is the only one considered; an empty list or one without
            // CdEndereco stops the binding here.
            if (endereco == null || !endereco.CdEndereco.HasValue)
                throw new ArgumentException("É necessário que um endereço seja informado");

            var contato = endereco.Pessoas?.FirstOrDefault();

            // Stays -1 when there is no executive, when the executive has no client rows, or when
            // loading fails, because the empty catch below leaves whatever value was last
            // assigned.
            decimal percComissao = -1;

            if (pv?.ExecutivoConta?.CdExecutivoConta > 0)
            {
                var exeConta = new clsExecutivoConta();

                try
                {
                    exeConta.Carregar((int)pv?.ExecutivoConta?.CdExecutivoConta);
                    if (exeConta.Clientes.Rows.Count > 0)
                    {
                        // A rate set for this specific client takes precedence over the
                        // executive's general Comissao, which is used when the client is not
                        // listed or its rate is null.
                        var execCliente = exeConta.Clientes.AsEnumerable().FirstOrDefault(c => Convert.ToInt32(c["cd_cliente"]) == pv?.Cliente.CdCliente);
                        if (execCliente != null && execCliente["nr_perc_comissao"] != DBNull.Value)
                        {
                            percComissao = Convert.ToDecimal(execCliente["nr_perc_comissao"]);
                        }
                        else
                        {
                            percComissao = Convert.ToDecimal(exeConta.Comissao);
                        }
                    }
                }
                catch { }
            }

            var pedidosProdutos = new ArrayList();
            // Each product gets a ValorAdicional, stored as a negative per-unit discount amount,
            // and its ValorProduto equals unit price plus that amount, times quantity.
            pedidosProdutos.AddRange(pv.Produtos.Select((ProdutoPedidoVenda p) =>
            {
                int multiplyValue = 100;
                //GERAR CAMPO VLR_ADICIONAL OU BONIFICAÇÃO
                decimal bonificacao = 0;
                // An absolute discount is turned into a percentage and added to any existing one.
                // For example, DescontoValor 10 on ValorUnitario 200 with no Desconto gives
                // 10*100/200 + 0 = 5 percent. A null or negative Desconto is reset to 0 first.
                if (p.DescontoValor > 0)
                {
                    if (p.Desconto == null || p.Desconto < 0)
                        p.Desconto = 0;
                    p.Desconto = (p.DescontoValor * multiplyValue) / (decimal)p.ValorUnitario + p.Desconto;
                }

                // For these two admin company codes, the discounts are applied in sequence, each
                // on what remains after the one before. Example with unit price 100, client 10%,
                // item 5% and order 2%: 10 off leaves 90, then 4.5 off leaves 85.5, then 1.71 off.
                // The total is 16.21, so bonificacao is -16.21.
                if (pv.CdEmpresaAdmin == 628 || pv.CdEmpresaAdmin == 629)
                {
                    decimal valorPercDesconto = 0;
                    decimal valorDescontoCliente = pv.DescontoCliente > 0 ? (((decimal)p.ValorUnitario * (pv.DescontoCliente ?? 0)) / 100) : 0;
                    bonificacao = valorDescontoCliente;
                    var valorRestante = ((decimal)p.ValorUnitario - bonificacao);
                    decimal valorDescontoItem = ((p.Desconto > 0) ? (valorRestante * (p.Desconto ?? 0)) / 100 : 0);
                    valorPercDesconto = valorDescontoItem;
                    bonificacao += valorPercDesconto;
                    valorRestante -= valorDescontoItem;
                    decimal valorDescontoPedido = ((p.DescontoPedido > 0) ? (valorRestante * (p.DescontoPedido ?? 0)) / 100 : 0);
                    bonificacao += valorDescontoPedido;
                    bonificacao *= -1;
                }
                else
                {
                    // Every other company uses only the item percentage on the full unit price; 5%
                    // of 100 gives -5, and the client and order discounts do not enter the price.
                    bonificacao = -((p.Desconto ?? 0) / 100) * (decimal)p.ValorUnitario;
                }

                // With the -16.21 example and a quantity of 3, ValorProduto is (100 - 16.21) * 3 =
                // 251.37. CodigoProdutoKit is given the product's own code, and a missing markup
                // or discount is stored as -1.
                return new clsPedidoVendaProduto()
                {
                    Produto = new clsProduto()
                    {
                        CodigoProduto = (int)p.CdProduto,
                        NumeroCodigoProduto = p.NrCodigo,
                        NomeProduto = p.Nome,
                        Ativo = true,
                        PordentagemMarkup = p.NrPercMarkup ?? -1
                    },
                    Quantidade = (decimal)p.Quantidade,
                    CodigoProdutoKit = (int)p.CdProduto,
                    ValorUnitario = (decimal)p.ValorUnitario,
                    ValorProduto = ((decimal)p.ValorUnitario + bonificacao) * p.Quantidade ?? 0,
                    AliquotaIcms = -1,
                    PercentualDesconto = p.Desconto ?? -1,
                    PercentualDescontoCliente = pv.DescontoCliente ?? -1,
                    PercentualDescontoPedido = p.DescontoPedido ?? -1,
                    ValorAdicional = bonificacao,
                    Brinde = p.ProdutoBonificado,
                    PercentualComissao = percComissao
                };
            }).ToList());

            // A status of int.MinValue on the model is replaced by the configuration:
            // AguardandoExpedicao when automatic release is on, AguardandoAnalise otherwise. Any
            // other status is kept as sent.
            return new clsPedidoVenda
            {
                CodigoPedidoVenda = pv.CdPedidoVenda ?? int.MinValue,
                Liberado = utilizaLiberacaoAutomaticaPedidoVenda,
                LiberadoComercial = utilizaLiberacaoAutomaticaPedidoVenda,
                LiberadoFinanceiro = utilizaLiberacaoAutomaticaPedidoVenda,
                StatusPedidoVenda = ((int)pv.IndStatus != int.MinValue ? pv.IndStatus : (clsStaticConfiguracaoSistema.objConfig.UtilizaLiberacaoAutomaticaPedidoVenda ? clsPedidoVenda.eStatusPedidoVenda.AguardandoExpedicao : clsPedidoVenda.eStatusPedidoVenda.AguardandoAnalise)),
                CodigoCondicaoFaturamento = pv.CondicaoFaturamento.CdCondicaoFaturamento.Value,
                CodigoTipoDocumento = pv.FormaPagamento?.CdTipoDocumento ?? int.MinValue,
                CodigoCliente = pv.Cliente.CdCliente.Value,
                DataEntrega = pv.DataEntrega.Value,
                CodigoExecutivoConta = pv.ExecutivoConta.CdExecutivoConta.Value,
                CodigoEnderecoCliente = endereco.CdEndereco.Value,
                CodigoPessoa = contato?.CdPessoa ?? int.MinValue,
                CodigoTelefone = contato?.Contatos?.FirstOrDefault()?.CdContato ?? int.MinValue,
                PedidoVendaProduto = pedidosProdutos,
                ObservacaoComercial = pv.Observacao,
                OrdemCompra = pv.OrdemCompra,
                ValorTotal = pedidosProdutos.Cast<clsPedidoVendaProduto>().Aggregate(0m, (decimal atual, clsPedidoVendaProduto proximo) => atual += proximo.ValorProduto)
            };
        }
        #endregion
        #region Apagar pedido de venda
        /// <summary>
        /// Deletes an order only while its status is AguardandoAnalise or Analisando. For any other
        /// status it returns the refusal message without deleting anything.
        /// </summary>
        public object ApagarPedidoVenda(int cdEmpresa, int cdPedidoVenda, int cdUsuario)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var pv = new clsPedidoVenda();
                pv.Carregar(cdPedidoVenda);

                var status = pv.StatusPedidoVenda;

                if (status == clsPedidoVenda.eStatusPedidoVenda.AguardandoAnalise || status == clsPedidoVenda.eStatusPedidoVenda.Analisando)
                {
                    // Status becomes true only after Excluir returns normally. If Excluir throws,
                    // the catch blocks below build the response instead.
                    pv.Excluir(cdPedidoVenda, cdUsuario);
                    response.Status = true;
                }
                response.Message = response.Status ? "Pedido excluido!" : "Apenas pedidos com o status 'Aguardando análise' ou 'Retornado' podem ser excluídos!";

                return response;
            }
            catch (IndexOutOfRangeException ex)
            {
                // As in the status query, an IndexOutOfRangeException is treated as a missing
                // order, and the message carries no exception text.
                response.Message = "Pedido de venda não encontrado";
                HandleException(ex, response.Message, cdEmpresa);
            }
            catch (Exception ex)
            {
                var errorMsg = $"Um erro ocorreu cadastrando a etiqueta no sistema";
                response.Message = HandleException(ex, errorMsg, cdEmpresa);
            }

            return response;
        }
        #endregion
    }
}
