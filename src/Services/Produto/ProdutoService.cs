/*
 * Serves product searches, single-product lookup, category and subcategory listings, and product
 * insert and update for one company at a time. Each public method first stores that company's
 * connection string in the HTTP session under "v_connectionstring", then works through the
 * business classes clsProduto, clsCategoriaProduto, clsDominioBenchmark and clsAtributoEcommerce.
 * Successful reads return an anonymous object with Status, Message and a payload, while failures
 * and empty results return a Response holding only a message. Exceptions are logged through
 * Helpers.Methods.RegistraExecption, and their text is appended to the returned message. Insert
 * and update share BindclsProduto, which maps the API model onto clsProduto and fills unset fields
 * with sentinel values.
 */
using egestao.Negocio;
using egestao.Negocio.Segmento.Terceirista;
using WebApi.Models.Produtos;
using WebApi.Models.ResponseAPI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using clsProduto = egestao.Negocio.Segmento.Terceirista.clsProduto;

namespace WebApi.Services.Produto
{
    public class ProdutoService : IProdutoService
    {
        /// <summary>
        /// Passed as the service name to every RegistraExecption call in this class.
        /// </summary>
        private const string SERVICO = "Produto";

        /// <summary>
        /// pageCount is the page size and goes to nrQuantidade, while pageNumber goes to intPage;
        /// with a null model every filter falls back to its sentinel, so only cdCliente and the
        /// fixed arguments narrow the search.
        /// </summary>
        public object BuscarProdutosPaginado(int cdEmpresa, int pageNumber, int pageCount, int cdCliente, bool? BuscaApp,
            ProdutoModel p)
        {
            var response = new Response();
            DataSet ds;

            try
            {
                HttpContext.Current.Session["v_connectionstring"] =
                    Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);
                var objProduto = new clsProduto();
                // Unset filters are passed as int.MinValue, or -1m for price; a null BuscaApp
                // counts as false, and only active products (bitAtivo true) are requested.
                ds = objProduto.Pesquisar(
                    nrCdProduto: p?.NrCodigo,
                    buscaApp: BuscaApp != null && BuscaApp.Value,
                    nmProduto: p?.Nome,
                    nrPrecoVenda: -1m,
                    cdCategoriaProduto: p?.Categoria?.CdCategoriaProduto ?? int.MinValue,
                    cdBenchmark: p?.Subcategoria?.CdSubcategoria ?? int.MinValue,
                    cdTipoProduto: p?.Tipo?.CdTipoProduto ?? int.MinValue,
                    cdCliente: cdCliente,
                    bitAtivo: true,
                    nrDiasAntecedenciaEntrega: int.MinValue,
                    bitMapaNutricional: false,
                    cdMarca: p?.Marca?.CdMarca ?? int.MinValue,
                    nrQuantidade: pageCount,
                    intPage: pageNumber,
                    cdProduto: p?.CdProduto ?? int.MinValue
                );

                // Only the first table of the result is read; any further tables are ignored.
                if (ds.Tables.Count > 0)
                {
                    var produtos = ds.Tables[0].DataTableToList<ProdutoBase>(true);

                    foreach (var produto in produtos)
                    {
                        // Runs one image query per product row, so a page of 20 products makes 20
                        // extra calls; the using block disposes each returned table.
                        using (var images = new clsAtributoEcommerce().SelecionaImagemProdutoApp(produto.NrCodigo))
                        {
                            // Only the first image row is used, and each of its columns becomes
                            // one entry; for example, columns "a.jpg", DBNull and "b.jpg" give
                            // ["a.jpg", "b.jpg"], and a product with no image row keeps Imagens
                            // null.
                            var imagePath = images.AsEnumerable().FirstOrDefault()?.ItemArray;
                            produto.Imagens = imagePath?.Select(i =>
                                i is DBNull ? null : Convert.ToString(i)).Where(arquivo => arquivo != null).ToList();
                        }
                    }

                    // Status is false only when the conversion yields null; an empty list still
                    // reports "Produtos retornados!".
                    return new
                    {
                        Status = produtos != null,
                        Message = produtos == null ? "Nenhum produto encontrado!" : "Produtos retornados!",
                        Produtos = produtos
                    };
                }
                else
                    response.Message = "Produtos não encontrados!";
            }
            catch (Exception e)
            {
                string mensagem = "Erro durante a busca de produtos";
                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, e,
                    cdEmpresa);
                response.Message = mensagem + " - " + e.Message;
            }

            return response;
        }

        /// <summary>
        /// nrCdProduto is the user-facing product number; it is first resolved to the internal key
        /// and only then loaded.
        /// </summary>
        public object BuscarProduto(int cdEmpresa, string nrCdProduto)
        {
            Response response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] =
                    Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);
                var objProduto = new clsProduto();
                // A result of 0 marks the product as not found, which is tested further down.
                int cdProduto = objProduto.PesquisarCodigoProduto(nrCdProduto);
                // Carregar and the image query run even when cdProduto is 0; the model built below
                // is then thrown away and the plain Response is returned instead.
                objProduto.Carregar(cdProduto);

                // Uses SelecionaImagemProduto, not the App variant used by the paged search, and
                // looks images up by the product number rather than the internal key.
                DataTable dtImagens = new clsAtributoEcommerce().SelecionaImagemProduto(objProduto.NumeroCodigoProduto);

                // ICMS and IPI values of -1 are turned into null; Categoria is always null here,
                // and images follow the same first-row, drop-DBNull rule as the paged search.
                ProdutoModel produto = new ProdutoModel
                {
                    CdProduto = objProduto.CodigoProduto,
                    NrCodigo = objProduto.NumeroCodigoProduto,
                    CodigoBarras = objProduto.CodigoBarras,
                    Nome = objProduto.NomeProduto,
                    PrecoVenda = objProduto.ValorPrecoVenda,
                    Icms = objProduto.ValorIcms == -1 ? (decimal?)null : objProduto.ValorIcms,
                    Ipi = objProduto.Ipi == -1 ? (decimal?)null : objProduto.Ipi,
                    ExcecaoIpi = objProduto.ExcecaoIPI,
                    CustoTotal = objProduto.ValorCustoTotal,
                    CustoMateria = objProduto.ValorCustoMateriaPrima,
                    CdNcm = objProduto.CodigoNcm,
                    UnidadeMedida = objProduto.DescricaoUnidadeMedida,
                    IndTipo = objProduto.Ind_Tipo,
                    NrPercMarkup = objProduto.PordentagemMarkup,
                    Categoria = null,
                    Imagens = dtImagens.AsEnumerable().FirstOrDefault()?.ItemArray?.Select(i =>
                        i is DBNull ? null : Convert.ToString(i)).Where(arquivo => arquivo != null).ToList()
                };

                response.Status = cdProduto != 0;
                response.Message = response.Status ? "Busca realizada" : "Produto não encontrado";

                // When the product isn't found, control falls through to return the Response with
                // Status false and "Produto não encontrado".
                if (cdProduto != 0)
                    return new
                    {
                        Status = response.Status,
                        Message = response.Message,
                        Produto = produto
                    };
            }
            catch (Exception e)
            {
                string mensagem = "Erro durante a busca de produtos";
                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, e,
                    cdEmpresa);
                response.Message = mensagem + " - " + e.Message;
            }

            return response;
        }

        public object ConsultarCategorias(int cdEmpresa)
        {
            var response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] =
                    Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);
                var categorias = new clsCategoriaProduto().Pesquisar();


                // The result must have exactly one table; zero or several tables are both reported
                // as "Categorias não encontradas!".
                if (categorias.Tables.Count == 1)
                {
                    List<CategoriaProdutoModel> data =
                        categorias.Tables[0].DataTableToList<CategoriaProdutoModel>(false);

                    return new
                    {
                        Status = data != null,
                        Message = data == null ? "Nenhuma categoria encontrada!" : "Categorias retornadas!",
                        Categorias = data
                    };
                }
                else
                {
                    response.Message = "Categorias não encontradas!";
                }
            }
            catch (Exception e)
            {
                string mensagem = "Erro durante a consutla das categorias dos produtos";
                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, e,
                    cdEmpresa);
                response.Message = mensagem + " - " + e.Message;
            }

            return response;
        }

        /// <summary>
        /// Subcategories come from clsDominioBenchmark, the same domain that the paged search
        /// filters through cdBenchmark with Subcategoria.CdSubcategoria.
        /// </summary>
        public object ConsultarSubcategorias(int cdEmpresa)
        {
            var response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] =
                    Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);
                var subcategorias = new clsDominioBenchmark().Pesquisar();

                // As with categories, anything other than exactly one table is treated as not
                // found.
                if (subcategorias.Tables.Count == 1)
                {
                    List<SubcategoriaModel> subcategoria =
                        subcategorias.Tables[0].DataTableToList<SubcategoriaModel>(false);

                    return new
                    {
                        Status = subcategoria != null,
                        Message = subcategoria == null
                            ? "Subcategorias não encontradas!"
                            : "Subcategorias retornadas!",
                        Subcategorias = subcategoria
                    };
                }
                else
                {
                    response.Message = "Subcategorias não encontradas!";
                }
            }
            catch (Exception e)
            {
                string mensagem = "Erro durante a consulta de subcategorias dos produtos ";
                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, e,
                    cdEmpresa);
                response.Message = mensagem + " - " + e.Message;
            }

            return response;
        }

        /// <summary>
        /// A null model fails inside BindclsProduto with a NullReferenceException, which is caught
        /// and reported like any other error.
        /// </summary>
        public object InserirProduto(int cdEmpresa, ProdutoModel p)
        {
            var response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] =
                    Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                var objProduto = BindclsProduto(p);

                // A null CdUsuario makes .Value throw InvalidOperationException, so the insert
                // never runs and the caught message is returned.
                objProduto.Inserir(p.CdUsuario.Value);

                // Status becomes true only after Inserir returns without throwing.
                response.Status = true;
                response.Message = "Produto cadastrado";
            }
            catch (Exception e)
            {
                string mensagem = "Erro durante o cadastro do produto";
                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, e,
                    cdEmpresa);
                response.Message = mensagem + " - " + e.Message;
            }

            return response;
        }

        public object AlterarProduto(int cdEmpresa, ProdutoModel p)
        {
            var response = new Response();

            try
            {
                // The check throws inside the try, so a missing key goes through the same logging
                // path and returns "Erro durante a alteração do produto - ..."; it also runs
                // before the session connection string is set.
                if (p.CdProduto == null)
                {
                    throw new Exception("O código do produto não pode ser nulo");
                }

                HttpContext.Current.Session["v_connectionstring"] =
                    Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                var objProduto = BindclsProduto(p);

                // CdUsuario must be set, as for insert; a null value throws before Alterar runs.
                objProduto.Alterar(p.CdUsuario.Value);

                response.Status = true;
                response.Message = "Produto alterado";
            }
            catch (Exception e)
            {
                string mensagem = "Erro durante a alteração do produto";
                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, e,
                    cdEmpresa);
                response.Message = mensagem + " - " + e.Message;
            }

            return response;
        }

        /// <summary>
        /// Copies model values onto a new clsProduto, replacing nulls with sentinels: int.MinValue
        /// for codes, empty strings for text, -1 for measures and prices, 1 for density and 0 for
        /// ICMS origin. Quantidade also takes PesoLiquido, and both ValorVenda and ValorPrecoVenda
        /// take PrecoVenda. IndicePerda, MarkupMinimo, PordentagemMarkup and Ind_Tipo are always 1
        /// whatever the model holds, and EstoqueMinimo is passed through unchanged. For example, a
        /// model with only Nome = "X" gives CodigoProduto int.MinValue, PesoLiquido -1,
        /// PesoEspecifico 1 and CodigoBarras "".
        /// </summary>
        private clsProduto BindclsProduto(ProdutoModel p)
        {
            var objProduto = new clsProduto()
            {
                CodigoProduto = p.CdProduto ?? int.MinValue,
                NumeroCodigoProduto = p.NrCodigo ?? String.Empty,
                NomeProduto = p.Nome ?? String.Empty,
                CodigoBarras = p.CodigoBarras ?? String.Empty,
                CodigoUnidadeMedida = p.CdUnidadeMedida ?? int.MinValue,
                PesoLiquido = p.PesoLiquido ?? -1,
                Quantidade = p.PesoLiquido ?? -1,
                PesoEmbalagem = p.PesoBruto ?? -1,
                PesoEspecifico = p.Densidade ?? 1,
                IndicePerda = 1,
                ValorVenda = p.PrecoVenda ?? -1,
                ValorPrecoVenda = p.PrecoVenda ?? -1,
                CodigoNcm = p.CdNcm ?? int.MinValue,
                CodigoIcmsOrigemMercadoria = p.CdIcmsOrigem ?? 0,
                NumeroCubagemAltura = p.Cubagem?.Altura ?? -1,
                NumeroCubagemLargura = p.Cubagem?.Largura ?? -1,
                NumeroCubagemComprimento = p.Cubagem?.Comprimento ?? -1,
                MarkupMinimo = 1,
                PordentagemMarkup = 1,
                Ind_Tipo = 1,
                EstoqueMinimo = p.EstoqueMinimo
            };

            return objProduto;
        }
    }
}
