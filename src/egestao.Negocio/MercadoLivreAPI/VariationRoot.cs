/*
 * PutStatuesStock reads a Mercado Livre listing and writes a new available quantity back to it.
 * Seleciona and Gravar read and insert produto_ecommerce_variacao rows through the clsBase
 * helpers. The stock update first GETs the item and then chooses the body. A listing without
 * variations gets a flat quantity. A listing with variations gets its whole variation list, where
 * only variations whose GTIN attribute equals the EAN take the new quantity. DoEan is the one
 * match test behind both the existence check and the per-variation choice.
 */
using System.Configuration;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace egestao.Negocio.MercadoLivreAPI
{
    /// <summary>Variações de uma publicação (produto_ecommerce_variacao) e o estoque delas no anúncio do Mercado Livre.</summary>
    public class VariationRoot : clsBase
    {
        public int CodigoProdutoDadoIntegracaoEcommerce { get; set; } = int.MinValue;
        public int CodigoProduto { get; set; } = int.MinValue;
        public double Quantidade { get; set; }
        public int CodigoAtributoEcommerce { get; set; } = int.MinValue;
        public double Preco { get; set; }
        public string Valor { get; set; }

        /// <summary>
        /// Põe a quantidade nas variações do anúncio cujo GTIN é o EAN (sem variações, no anúncio). O Mercado Livre apaga as
        /// variações que faltam no PUT, por isso todas vão, as outras com a quantidade que já têm. Devolve a resposta do Mercado Livre.
        /// </summary>
        public string PutStatuesStock(string token, string idAnuncio, string ean, int quantidade, int cdProduto, int cdPlataforma)
        {
            var client = new RestClient(ConfigurationManager.AppSettings["egestao.mercadolivre.url"] + "items/" + idAnuncio);
            var consulta = new RestRequest(Method.GET);
            consulta.AddHeader("Authorization", "Bearer " + token);
            JObject anuncio = JObject.Parse(client.Execute(consulta).Content);
            // With no id, the GET returned an error object instead of an item. That object is
            // returned as compact JSON and no PUT is sent.
            if (anuncio["id"] == null)
                return anuncio.ToString(Formatting.None);

            // A missing variations field, or one that is not an array, counts as no variations, so
            // the flat body is used.
            JArray variacoes = anuncio["variations"] as JArray ?? new JArray();
            object corpo = new { available_quantity = quantidade };
            if (variacoes.Count > 0)
            {
                if (!variacoes.Any(v => DoEan(v, ean)))
                    return "O anúncio " + idAnuncio + " não tem variação com o EAN " + ean + " do produto " + cdProduto;
                // Example: variations 11 (GTIN equal to ean, 5 units) and 12 (another GTIN, 3
                // units) with quantidade 8 send 11 with 8 and 12 with 3. Variation 12 keeps its
                // current stock.
                corpo = new { variations = variacoes.Select(v => new { id = (long)v["id"], available_quantity = DoEan(v, ean) ? quantidade : (int)v["available_quantity"] }) };
            }

            var alteracao = new RestRequest(Method.PUT);
            alteracao.AddHeader("Authorization", "Bearer " + token);
            alteracao.AddParameter("application/json", JsonConvert.SerializeObject(corpo), ParameterType.RequestBody);
            return client.Execute(alteracao).Content;
        }

        private static bool DoEan(JToken variacao, string ean)
        {
            // Matches only an attribute whose id is exactly "GTIN" and whose value_name equals the
            // EAN as a string. A variation without an attributes array never matches.
            return variacao["attributes"] is JArray atributos && atributos.Any(a => (string)a["id"] == "GTIN" && (string)a["value_name"] == ean);
        }

        /// <summary>Variações da publicação (cdProdutoEcommerceVariacao int.MinValue = todas).</summary>
        public DataTable Seleciona(int cdProdutoEcommerceVariacao, int cdProdutoEcommerce)
        {
            // An int.MinValue argument is sent as NULL by clsBase, which makes the @p0 test true
            // for every row of the publication.
            return Consultar(@"SELECT cd_produto_ecommerce_variacao, cd_produto_ecommerce, cd_atributo_ecommerce, cd_produto, nr_quantidade, vlr_preco, ds_valor
                FROM produto_ecommerce_variacao WHERE (@p0::int IS NULL OR cd_produto_ecommerce_variacao = @p0) AND cd_produto_ecommerce = @p1
                ORDER BY cd_produto_ecommerce_variacao", cdProdutoEcommerceVariacao, cdProdutoEcommerce).Tables[0];
        }

        public void Gravar(int cdUsuario)
        {
            // Properties still at int.MinValue are stored as NULL. Quantidade and Preco are
            // doubles and are stored as given, zero included.
            Executar(@"INSERT INTO produto_ecommerce_variacao (cd_produto_ecommerce, cd_produto, cd_atributo_ecommerce, nr_quantidade, vlr_preco, ds_valor, cd_usuario)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", CodigoProdutoDadoIntegracaoEcommerce, CodigoProduto, CodigoAtributoEcommerce, Quantidade, Preco, Valor, cdUsuario);
        }
    }
}
