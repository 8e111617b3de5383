/*
 * Serves warehouse address operations for a web API: looking up a storage address, listing stock
 * per address, querying movements and balances, transferring stock between addresses, and
 * recording picking for sales orders with or without addresses. Every public method first stores
 * the company's connection string in the HTTP session under "v_connectionstring", and the business
 * objects it then builds read that session value, so the assignment must come first. Transfer and
 * picking methods resolve origin and destination through BuscarEndereco, validate the pair with
 * ValidaEnderecosLancamento, then post the movement using addresses rebuilt as "Rua.Predio.Andar".
 * Exceptions are caught per method and returned as a message with Status left false.
 */
using egestao.Negocio;
using egestao.Negocio.Segmento.Terceirista;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Models.ResponseAPI;
using WebApi.Models.WMS;
using clsPedidoVenda = egestao.Negocio.Segmento.Terceirista.clsPedidoVenda;
using clsEstoque = egestao.Negocio.Segmento.Terceirista.clsEstoque;


namespace WebApi.Services.WMS
{
    /// <summary>
    /// Holds no instance fields; all state between calls lives in the session and the database.
    /// </summary>
    public class WMSService : IWMSService
    {
        /// <summary>
        /// Module tag passed to RegistraExecption so logged errors can be traced to this service.
        /// </summary>
        private const string SERVICO = "WMS";

        /// <summary>
        /// Returns one address matching a name or dotted number; Status is true only when the first
        /// result table converts to a non-null object. Transfer and picking methods below reuse it,
        /// so its catch turns lookup errors into Status false instead of exceptions for them.
        /// </summary>
        public ResponseEnderecoWMS BuscarEndereco(int cdEmpresa, int pageNumber, int pageCount, EnderecoWMS en)
        {
            ResponseEnderecoWMS r = new ResponseEnderecoWMS();
            try
            {
                // Set before clsWMSEndereco is created, because the business layer takes its
                // connection from this session key.
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsWMSEndereco lc = new clsWMSEndereco();

                // At least one of the two identifiers must be non-blank; a null model also fails
                // here, and the ArgumentException reaches the catch, which logs it and returns
                // Status false.
                if (string.IsNullOrWhiteSpace(en?.Endereco) && string.IsNullOrWhiteSpace(en?.NrEndereco)) throw new ArgumentException("O nome ou número do endereço deve ser informado");

                // The dotted number is split into up to three parts, e.g. "A.02.3" gives "A",
                // "02", "3"; "A.02" leaves the third part null via ElementAtOrDefault, and parts
                // after the third are ignored.
                string[] nr_endereco = en?.NrEndereco?.Split('.');

                // Flags are tested in the order Movel, Transitorio, Fixo and the first true one
                // wins, so a model with both Movel and Fixo true yields 3; with none true the
                // value is null.
                int? cd_tipo_endereco =
                    en?.Movel == true ? 3 :
                    en?.Transitorio == true ? 2 :
                    en?.Fixo == true ? 1 :
                    (int?)null;

                // int.MinValue stands in for every absent numeric argument, the same convention
                // used across this class; the query asks for page pageNumber with 50 rows.
                var dsEnderecos = lc.Pesquisar(en?.Endereco, nr_endereco?.ElementAtOrDefault(0), nr_endereco?.ElementAtOrDefault(1), nr_endereco?.ElementAtOrDefault(2), cd_tipo_endereco ?? int.MinValue, int.MinValue, pageNumber, 50);

                // A result with no tables is treated as a failure and sent to the catch.
                if (dsEnderecos.Tables.Count == 0) throw new Exception("Falha na seleção dos endereços");

                // Only the first table is read and reduced to a single EnderecoWMS; a null result
                // leaves Status false.
                EnderecoWMS end = Helpers.Methods.DataTableToSingleObject<EnderecoWMS>(dsEnderecos.Tables[0]);

                if (end != null)
                {
                    r.Status = true;
                }

                // Endereco is assigned even when null, so callers must check Status before reading
                // it.
                r.Message = r.Status ? "Endereço encontrado!" : "Endereço não encontrado!";
                r.Endereco = end;
            }
            catch (Exception ex)
            {
                string ms = "Um erro ocorreu durante a busca de endereço";

                // The method name comes from reflection so the log entry names this method without
                // a hard-coded string.
                Helpers.Methods.RegistraExecption(SERVICO, ms, MethodBase.GetCurrentMethod().Name, ex, null);

                r.Message = ms + " - " + ex.Message;
            }

            return r;
        }
        /// <summary>
        /// Lists product stock by address. Returns the plain Response when nothing is found or an
        /// error occurs, and an anonymous object with both a flat and a grouped list otherwise, so
        /// callers receive one of two shapes.
        /// </summary>
        public object BuscarEnderecosDisponiveis(int cdEmpresa, int pageCount, int pageNumber, EnderecoProdutoWMS model)
        {
            Response r = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsWmsLancamento lc = new clsWmsLancamento();

                var endereco = model?.Endereco;

                int? cd_tipo_endereco =
                    endereco?.Movel == true ? 3 :
                    endereco?.Transitorio == true ? 2 :
                    endereco?.Fixo == true ? 1 :
                    (int?)null;

                // Empty strings replace a missing address number or product code, absent type
                // becomes int.MinValue, and rows are ordered by " ds_produto".
                var ds = lc.ConsultaPaginada(endereco?.NrEndereco ?? string.Empty, model?.Produto?.NrCodigo ?? string.Empty, 2, cd_tipo_endereco ?? int.MinValue, pageNumber, pageCount, " ds_produto");

                DataTable dt = ds.Tables[0];

                // These renames align the query's column names with the names DataTableToList maps
                // onto EnderecoProdutoWMS; if a column is absent the indexer returns null and the
                // rename throws, ending in the catch.
                dt.Columns["ds_endereco_atual"].ColumnName = "ds_endereco_codigo";
                dt.Columns["cd_endereco"].ColumnName = "cd_wms_endereco";
                dt.Columns["nr_codigo_barra"].ColumnName = "ds_codigo_barra";

                var enderecos = Helpers.Methods.DataTableToList<EnderecoProdutoWMS>(dt, true);

                // Groups the flat rows by address number, id and the three type flags; e.g. three
                // rows for address "A.01.1" holding products X, Y and Z become one entry whose
                // Produtos list has three items. Rows with the same number but different flags
                // land in separate groups.
                var enderecosAgrupados = enderecos.GroupBy(local => new
                {
                    NrEndereco = local.Endereco.NrEndereco,
                    CdEnderecoWMS = local.Endereco.CdEnderecoWMS,
                    Movel = local.Endereco.Movel,
                    Transitorio = local.Endereco.Transitorio,
                    Fixo = local.Endereco.Fixo
                }).Select(group => new
                {
                    cd_wms_endereco = group.Key.CdEnderecoWMS,
                    ds_nome_endereco = group.Key.NrEndereco,
                    in_movel = group.Key.Movel,
                    in_transitorio = group.Key.Transitorio,
                    in_fixo = group.Key.Fixo,
                    Produtos = group.Select(i => new
                    {
                        cd_prod = i.CdProduto,
                        ds_codigo = i.NrCodigo,
                        ds_codigo_barra = i.CodigoBarras,
                        ds_nome = i.Nome,
                        qtd_disponivel = i.Quantidade,
                        nr_lote = i.Lote
                    }).ToList()
                }).ToList();

                // Success is decided by the flat list, not by the grouped one.
                r.Status = enderecos.Count > 0;
                r.Message = r.Status ? "Endereços disponíveis retornados" : "Sem endereços disponíveis";

                if (r.Status)
                {
                    // The success payload carries the flat list as Enderecos and the grouped list
                    // as Teste, which is null when the grouping yields nothing.
                    return new
                    {
                        Status = r.Status,
                        Message = r.Message,
                        Enderecos = enderecos,
                        Teste = enderecosAgrupados?.Count > 0 ? enderecosAgrupados : null
                    };
                }
            }
            catch (Exception ex)
            {
                // This catch does not call RegistraExecption, so failures here appear only in the
                // returned message.
                r.Message = "Erro durante a consulta de endereços disponíveis  - " + ex.Message;
            }

            return r;
        }
        /// <summary>
        /// Returns movements filtered by product, address and date, newest first by dt_inclusao;
        /// the same two-shape return as BuscarEnderecosDisponiveis applies.
        /// </summary>
        public object ConsultaMovimentacoes(int cdEmpresa, int pageCount, int pageNumber, LancamentoWMS model)
        {
            Response r = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsWmsLancamento lc = new clsWmsLancamento();

                var endereco = model?.Endereco;

                // DateTime.MinValue replaces a missing movement date and is always passed as the
                // second date argument.
                var dsMovimentacoes = lc.ConsultaMovimentacoes(model?.Produto?.CdProduto ?? int.MinValue, int.MinValue, 1, endereco?.CdEnderecoWMS ?? int.MinValue, model?.DataMovimentacao ?? DateTime.MinValue, DateTime.MinValue, pageNumber, pageCount, " dt_inclusao desc");

                var movimentos = Helpers.Methods.DataTableToList<LancamentoWMS>(dsMovimentacoes.Tables[0], true);


                // An empty list reports Status false with "Movimentações indisponíveis" and
                // returns the plain Response.
                r.Status = movimentos.Count > 0;
                r.Message = r.Status ? "Movimentações retornadas" : "Movimentações indisponíveis";

                if (r.Status)
                    return new
                    {
                        Status = r.Status,
                        Message = r.Message,
                        Movimentos = movimentos
                    };
            }
            catch (Exception ex)
            {
                string ms = "Erro durante a consulta de movimentações";

                Helpers.Methods.RegistraExecption(SERVICO, ms, MethodBase.GetCurrentMethod().Name, ex, null);

                r.Message = ms + " - " + ex.Message;
            }

            return r;
        }
        /// <summary>
        /// Returns stock balance filtered by product and address id, reading from clsWMSEndereco
        /// rather than clsWmsLancamento.
        /// </summary>
        public object ConsultaSaldoEndereco(int cdEmpresa, int pageCount, int pageNumber, EnderecoProdutoWMS model)
        {
            Response r = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsWMSEndereco lc = new clsWMSEndereco();

                var dtSaldo = lc.ConsultaSaldoEndereco(model?.Produto?.CdProduto ?? int.MinValue, int.MinValue, 1, model?.Endereco?.CdEnderecoWMS ?? int.MinValue);

                // Renamed so the current quantity maps onto the model's quantity field; a missing
                // column makes the rename throw into the catch.
                dtSaldo.Columns["nr_quantidade_atual"].ColumnName = "nr_quantidade";

                var saldo = Helpers.Methods.DataTableToList<EnderecoProdutoWMS>(dtSaldo, true);

                // Status depends only on the list being non-null, so an empty result still reports
                // "Consulta realizada" with an empty Saldo.
                r.Status = saldo != null;
                r.Message = r.Status ? "Consulta realizada" : "Não foi possível realizar a consulta";

                if (r.Status)
                    return new
                    {
                        Status = r.Status,
                        Message = r.Message,
                        Saldo = saldo
                    };
            }
            catch (Exception ex)
            {
                string ms = "Erro durante a consulta de saldo";

                Helpers.Methods.RegistraExecption(SERVICO, ms, MethodBase.GetCurrentMethod().Name, ex, null);

                r.Message = ms + " - " + ex.Message;
            }

            return r;
        }
        /// <summary>
        /// Moves a quantity of one product and lot from an origin address to a destination address
        /// after both exist and the pair passes validation.
        /// </summary>
        public object TransferenciaEndereco(int cdEmpresa, TransferenciaWMS t)
        {
            Response r = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                // Each lookup sets the session key again and swallows its own errors, so a failed
                // lookup shows up only as Status false in the check below.
                var oEnderecoOrigem = BuscarEndereco(cdEmpresa, 1, 1, t.EnderecoOrigem);
                var oEnderecoDestino = BuscarEndereco(cdEmpresa, 1, 1, t.EnderecoDestino);

                if (oEnderecoOrigem.Status && oEnderecoDestino.Status)
                {
                    var enderecoDestino = oEnderecoDestino.Endereco;
                    var enderecoOrigem = oEnderecoOrigem.Endereco;

                    clsWMSEndereco lc = new clsWMSEndereco();

                    // Validation uses the address numbers returned by the lookups, not the values
                    // the caller sent.
                    bool retorno = lc.ValidaEnderecosLancamento(enderecoOrigem.NrEndereco, enderecoDestino.NrEndereco);

                    // Rejected pairs raise ArgumentException so the catch logs it and returns the
                    // message with Status false.
                    if (!retorno)
                        throw new ArgumentException("A transferência não é permitida entre os endereços informados, verifique as regras de movimentações!");

                    // Address strings are rebuilt from their parts, e.g. Rua "A", Predio "02",
                    // Andar "3" gives "A.02.3".
                    clsWmsLancamento l = new clsWmsLancamento
                    {
                        EnderecoAtual = enderecoOrigem.Rua + "." + enderecoOrigem.Predio + "." + enderecoOrigem.Andar,
                        EnderecoDestino = enderecoDestino.Rua + "." + enderecoDestino.Predio + "." + enderecoDestino.Andar,
                        Quantidade = (decimal)t.Quantidade,
                        CodigoProduto = (int)t.CdProduto,
                        NrCodigoProduto = t.NrProduto,
                        Lote = t.Lote
                    };

                    // The movement is posted under the user carried in the request model.
                    l.Transferencia((int)t.Usuario, true);

                    r.Status = true;
                    r.Message = "Transferência realizada com sucesso";
                }
                else
                {
                    // Reports each side separately, e.g. "Endereço de origem existente - Endereço
                    // de destino não existe", with Status left false.
                    r.Message = (oEnderecoOrigem.Status ? "Endereço de origem existente" : "Endereço de origem não existe") + " - " + (oEnderecoDestino.Status ? "Endereço de destino existente" : "Endereço de destino não existe");
                }

            }
            catch (Exception ex)
            {
                string ms = "Erro durante a transferência";

                Helpers.Methods.RegistraExecption(SERVICO, ms, MethodBase.GetCurrentMethod().Name, ex, null);

                r.Message = ms + " - " + ex.Message;
            }

            return r;
        }
        /// <summary>
        /// Picks an order item: checks both addresses, loads the sales order, transfers the stock,
        /// records a picking reservation at the destination and updates the order's picking status,
        /// in that order.
        /// </summary>
        public object ExecutaPicking(int cdEmpresa, TransferenciaWMS t, int codigoPedidoVenda, int CodigoUsuarioLogado, int codigoProdutoKit)
        {
            Response response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                var oEnderecoOrigem = BuscarEndereco(cdEmpresa, 1, 1, t.EnderecoOrigem);
                var oEnderecoDestino = BuscarEndereco(cdEmpresa, 1, 1, t.EnderecoDestino);

                if (oEnderecoOrigem.Status && oEnderecoDestino.Status)
                {
                    var oEnderecoOrigemWms = oEnderecoOrigem.Endereco;
                    var oEnderecoDestinoWms = oEnderecoDestino.Endereco;

                    clsWMSEndereco clsWMSEndereco = new clsWMSEndereco();

                    bool permiteTransferir = clsWMSEndereco.ValidaEnderecosLancamento(oEnderecoOrigemWms.NrEndereco, oEnderecoDestinoWms.NrEndereco);

                    if (!permiteTransferir)
                        throw new ArgumentException("A transferência não é permitida entre os endereços informados, verifique as regras de movimentações!");

                    clsPedidoVenda clsPedidoVenda = new clsPedidoVenda();

                    // The order is loaded into this instance so the status set below and the
                    // reservation call act on it.
                    clsPedidoVenda.Carregar(codigoPedidoVenda);

                    clsWmsLancamento clsWmsLancamento = new clsWmsLancamento
                    {
                        EnderecoAtual = oEnderecoOrigemWms.Rua + "." + oEnderecoOrigemWms.Predio + "." + oEnderecoOrigemWms.Andar,
                        EnderecoDestino = oEnderecoDestinoWms.Rua + "." + oEnderecoDestinoWms.Predio + "." + oEnderecoDestinoWms.Andar,
                        Quantidade = (decimal)t.Quantidade,
                        CodigoProduto = (int)t.CdProduto,
                        NrCodigoProduto = t.NrProduto,
                        Lote = t.Lote
                    };

                    // The stock transfer is posted before the reservation, so the reservation
                    // refers to stock already at the destination address.
                    clsWmsLancamento.Transferencia((int)t.Usuario, true);

                    // Status PIC is set on the loaded instance before the reservation call made on
                    // that same instance.
                    clsPedidoVenda.StatusPedidoVenda = clsPedidoVenda.eStatusPedidoVenda.PIC;
                    // CdEnderecoWMS.Value throws if the destination lookup returned no id, which
                    // the catch reports as a transfer error.
                    clsPedidoVenda.IncluiReservaPickingWMS(codigoPedidoVenda, (int)t.CdProduto, (decimal)t.Quantidade, t.Lote, oEnderecoDestinoWms.CdEnderecoWMS.Value, (int)t.Usuario, codigoProdutoKit);

                    clsWmsLancamento c = new clsWmsLancamento();
                    // A fresh clsWmsLancamento updates picking status for the order and kit; the
                    // last argument is true here and false in ExecutaPickingSemEndereco.
                    c.AtualizaStatusPicking(codigoPedidoVenda, codigoProdutoKit, (int)t.Usuario, true);

                    response.Status = true;
                    response.Message = "Picking realizado com sucesso";
                }
                else
                {
                    response.Message = (oEnderecoOrigem.Status ? "Endereço de origem existente" : "Endereço de origem não existe") + " - " + (oEnderecoDestino.Status ? "Endereço de destino existente" : "Endereço de destino não existe");
                }

            }
            catch (Exception ex)
            {
                string ms = "Erro durante a transferência";

                Helpers.Methods.RegistraExecption(SERVICO, ms, MethodBase.GetCurrentMethod().Name, ex, null);

                response.Message = ms + " - " + ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Saves packing data for an order picked without addresses: volumes, species, gross weight
        /// and the responsible person.
        /// </summary>
        public object AtualizaDadosPickingSemEndereco(int cdEmpresa, DadosPicking t, int codigoPedidoVenda, int CodigoUsuarioLogado)
        {
            Response response = new Response();
            try
            {
                // Checked before any database access; a missing responsible returns Status false
                // without logging.
                if (string.IsNullOrEmpty(t?.Responsavel))
                {
                    response.Status = false;
                    response.Message = "Favor informar o responsável para continuar.";
                    return response;
                }

                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);


                clsPedidoVenda clsPedidoVenda = new clsPedidoVenda();

                clsPedidoVenda.Carregar(codigoPedidoVenda);

                // Only for company codes 619 through 625 an inventory is mandatory and the order
                // status becomes RLA; other companies skip both steps.
                if (cdEmpresa == 619 || cdEmpresa == 620 || cdEmpresa == 621 ||
                    cdEmpresa == 622 || cdEmpresa == 623 || cdEmpresa == 624 || cdEmpresa == 625)
                {
                    // A null inventory and an inventory code of 0 are rejected the same way.
                    if ((t?.Inventario?.CdInventario ?? 0) == 0)
                    {
                        response.Status = false;
                        response.Message = "Favor informar o Inventário para continuar.";
                        return response;
                    }

                    clsPedidoVenda.CodigoInventario = t?.Inventario?.CdInventario ?? int.MinValue;
                    clsPedidoVenda.StatusPedidoVenda = clsPedidoVenda.eStatusPedidoVenda.RLA;
                }

                // The Laudo value is applied for every company, after the company-specific branch.
                clsPedidoVenda.Laudo = clsPedidoVenda.ePedidoVendaLaudo.PPLPLAG;
                // QuantidadeEmbalagens feeds both volume and invoice quantity, and the species
                // code feeds both packaging and invoice species; missing values become MinValue.
                clsPedidoVenda.QtdeVolumes = t?.QuantidadeEmbalagens ?? int.MinValue;
                clsPedidoVenda.QuantidadeNotaFiscal = t?.QuantidadeEmbalagens ?? int.MinValue;
                clsPedidoVenda.CodigoEmbalagem = t?.Especie?.Codigo ?? int.MinValue;
                clsPedidoVenda.CodigoEspecieNotaFiscal = t?.Especie?.Codigo ?? int.MinValue;
                clsPedidoVenda.PesoBrutoNotaFiscal = t?.PesoBruto ?? decimal.MinValue;

                // Persists the order first; if Alterar throws, the responsible person is not
                // recorded.
                clsPedidoVenda.Alterar(CodigoUsuarioLogado);
                clsPedidoVenda.IncluirResponsavelPickingApp(t?.Responsavel, codigoPedidoVenda, CodigoUsuarioLogado);

                response.Status = true;
                response.Message = "Dados do Picking atualizados com sucesso";

            }
            catch (Exception ex)
            {
                string ms = "Erro durante a atualização dos dados do Picking";

                Helpers.Methods.RegistraExecption(SERVICO, ms, MethodBase.GetCurrentMethod().Name, ex, null);

                response.Message = ms + " - " + ex.Message;
            }

            return response;
        }
        /// <summary>
        /// Records a picking reservation without moving stock between addresses, then updates the
        /// order's picking status.
        /// </summary>
        public object ExecutaPickingSemEndereco(int cdEmpresa, DadosPicking t, int codigoPedidoVenda, int CodigoUsuarioLogado, int codigoProdutoKit)
        {
            Response response = new Response();
            try
            {

                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                // Only null is tested, so an empty lot string passes; a null model throws here and
                // is caught.
                if (t.Lote != null && t.Quantidade != null)
                {
                    clsPedidoVenda clsPedidoVenda = new clsPedidoVenda();

                    clsPedidoVenda.Carregar(codigoPedidoVenda);


                    clsPedidoVenda.StatusPedidoVenda = clsPedidoVenda.eStatusPedidoVenda.PIC;
                    // Same reservation step as ExecutaPicking but with no destination address id.
                    clsPedidoVenda.IncluiReservaPickingWMSSemEndereco(codigoPedidoVenda, (int)t.CdProduto, (decimal)t.Quantidade, t.Lote, (int)t.Usuario, codigoProdutoKit);

                    clsWmsLancamento c = new clsWmsLancamento();
                    c.AtualizaStatusPicking(codigoPedidoVenda, codigoProdutoKit, (int)t.Usuario, false);

                    response.Status = true;
                    response.Message = "Picking realizado com sucesso";
                }
                else
                {
                    response.Message = "Falha na realização do Picking. Informe o Lote e a Quantidade.";
                }
                
            }
            catch (Exception ex)
            {
                string ms = "Erro durante a transferência";

                Helpers.Methods.RegistraExecption(SERVICO, ms, MethodBase.GetCurrentMethod().Name, ex, null);

                response.Message = ms + " - " + ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Checks that a lot exists in stock for the given product and returns its quality-released
        /// quantity as picking data.
        /// </summary>
        public ResponsePicking VerificaLotePickingSemEndereco(int cdEmpresa, string Lote, int codigoProdutoKit)
        {
            ResponsePicking response = new ResponsePicking();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);
                
                // An empty lot returns Status false with Picking left null.
                if (!string.IsNullOrEmpty(Lote))
                {
                    clsEstoque clsEstoque = new clsEstoque();

                    // Stock is searched by product code only; the lot is filtered afterwards in
                    // memory.
                    var valueTable = clsEstoque.Pesquisar(string.Empty, codigoProdutoKit, int.MinValue, int.MinValue, false, int.MinValue, false, int.MinValue, true, int.MinValue);

                    // Single quotes are doubled for the DataTable filter expression, e.g. lot
                    // "L'1" becomes 'L''1'.
                    if(valueTable.Select("nr_lote = '" + Lote.Replace("'", "''") + "'").Length > 0)
                    {
                        // Rows with a null released quantity are dropped so Field<decimal> does
                        // not throw on DBNull.
                        var rowsQualidade = valueTable.AsEnumerable().Where(row => row.Field<string>("nr_lote") == Lote)
                                                      .Where(row => row["nr_quantidade_liberada_qualidade"] != DBNull.Value);

                        // Sums the released quantity across matching rows, e.g. 10 and 5.5 give
                        // 15.5; if every row was null the sum is 0 but Status is still true.
                        var sumQualidade = rowsQualidade.Sum(row => row.Field<decimal>("nr_quantidade_liberada_qualidade"));

                        response.Status = true;
                        response.Message = "Lote encontrado com sucesso.";
                        response.Picking = new DadosPicking
                        {
                            Quantidade = sumQualidade,
                            Lote = Lote,
                            CdProduto = codigoProdutoKit
                        };
                    }
                    else
                    {
                        response.Status = false;
                        response.Message = "Este lote não foi encontrado no estoque. Favor verificar.";
                        response.Picking = new DadosPicking();
                    }
                }
                else
                {
                    response.Message = "Falha na realização busca do Lote. Informe o Lote e o Produto.";
                }

            }
            catch (Exception ex)
            {
                string ms = "Erro durante a busca";

                Helpers.Methods.RegistraExecption(SERVICO, ms, MethodBase.GetCurrentMethod().Name, ex, null);

                response.Message = ms + " - " + ex.Message;
            }

            return response;
        }




        /// <summary>
        /// Closes picking by moving the whole contents of the origin address for the sales order to
        /// the destination, after the same address checks as TransferenciaEndereco.
        /// </summary>
        public object EncerraPicking(int cdEmpresa, TransferenciaWMS t, int codigoPedidoVenda)
        {
            Response r = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                var oEnderecoOrigem = BuscarEndereco(cdEmpresa, 1, 1, t.EnderecoOrigem);
                var oEnderecoDestino = BuscarEndereco(cdEmpresa, 1, 1, t.EnderecoDestino);

                if (oEnderecoOrigem.Status && oEnderecoDestino.Status)
                {
                    var enderecoDestino = oEnderecoDestino.Endereco;
                    var enderecoOrigem = oEnderecoOrigem.Endereco;

                    clsWMSEndereco lc = new clsWMSEndereco();

                    bool retorno = lc.ValidaEnderecosLancamento(enderecoOrigem.NrEndereco, enderecoDestino.NrEndereco);

                    if (!retorno)
                        throw new ArgumentException("A transferência não é permitida entre os endereços informados, verifique as regras de movimentações!");

                    clsWmsLancamento l = new clsWmsLancamento();

                    // Unlike Transferencia, no product, lot or quantity is passed; the order code
                    // selects what moves.
                    l.TransferiEnderecoCompletoPicking(
                        enderecoOrigem.Rua + "." + enderecoOrigem.Predio + "." + enderecoOrigem.Andar,
                        enderecoDestino.Rua + "." + enderecoDestino.Predio + "." + enderecoDestino.Andar,
                        codigoPedidoVenda,
                        (int)t.Usuario);

                    r.Status = true;
                    
                    r.Message = "Finalização do picking realizada com sucesso";
                }
                else
                {
                    r.Message = (oEnderecoOrigem.Status ? "Endereço de origem existente" : "Endereço de origem não existe") + " - " + (oEnderecoDestino.Status ? "Endereço de destino existente" : "Endereço de destino não existe");
                }

            }
            catch (Exception ex)
            {
                string ms = "Falha durante o encerramento do picking.";

                Helpers.Methods.RegistraExecption(SERVICO, ms, MethodBase.GetCurrentMethod().Name, ex, null);

                r.Message = ms + " - " + ex.Message;
            }

            return r;
        }
    }
}
