/*
 * Provides read-only lookup endpoints under api/cadastro that feed registration screens with
 * reference lists for a company. Every action creates a new service object per request, passes its
 * parameters through unchanged and wraps the result in Ok. The controller holds no state and does
 * no validation of its own. Most lists come from the generic TypeService.ConsultarTipo<T>: a
 * Tipodominio value, imported through the static using of clsDominioBase, picks the domain, and
 * the type argument is the model the result is shaped as. The rest go to dedicated services for
 * sales routes, carriers, cost centres, ledger accounts, product categories and addresses.
 */
using egestao.Negocio;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.Cliente;
using WebApi.Models.Tipos;
using WebApi.Services.CentroDeCusto;
using WebApi.Services.Cliente;
using WebApi.Services.ContaContabil;
using WebApi.Services.Endereco;
using WebApi.Services.Produto;
using WebApi.Services.Tipos;
using WebApi.Services.Transportadora;
using static egestao.Negocio.clsDominioBase;

namespace WebApi.Controllers
{
    /// <summary>
    /// Carries AuthFilter but not LoggingFilter, unlike AcessoController.
    /// </summary>
    [AuthFilter]
    [RoutePrefix("api/cadastro")]
    public class CadastroController : ApiController
    {

        /// <summary>
        /// Paged search over sales routes. cdempresa, pageCount and pageNumber are simple types, so
        /// Web API's default binding reads them from the query string, while the filter model comes
        /// from the body. The service receives pageCount before pageNumber.
        /// </summary>
        [Route("consultaRotasVendas")]
        [HttpPost]
        public IHttpActionResult ConsultarRotasVendas([FromUri] int cdempresa, int pageCount, int pageNumber, [FromBody] Models.RotaVendasModel rotas)
        {
            return Ok(new Services.RotaVendas.RotaVendasService().ConsultarRotaVendas(cdempresa, pageCount, pageNumber, rotas));
        }

        /// <summary>
        /// Uses the same paging parameters, argument order and body filter as the sales-route
        /// search, here for carriers.
        /// </summary>
        [Route("consultaTransportadoras")]
        [HttpGet]
        public IHttpActionResult ConsultarTransportadoras([FromUri] int cdempresa, int pageCount, int pageNumber, [FromBody] Models.TransportadoraModel transportadora)
        {
            return Ok(new TransportadoraService().ConsultarTransportadoras(cdempresa, pageCount, pageNumber, transportadora));
        }

        [Route("consultaTiposCliente")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoCliente([FromUri] int cdempresa)
        {
            // Each ConsultarTipo call pairs a Tipodominio member with the model type for that
            // list. When adding a lookup, both must be chosen together.
            return Ok(new TypeService().ConsultarTipo<TipoClienteModel>(Tipodominio.TiposCliente, cdempresa));
        }

        [Route("consultaRegioes")]
        [HttpGet]
        public IHttpActionResult ConsultaRegiao([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<RegiaoModel>(Tipodominio.Regioes, cdempresa));
        }

        [Route("consultaEspecies")]
        [HttpGet]
        public IHttpActionResult ConsultaEspecies([FromUri] int cdempresa)
        {
            // The consultaEspecies route returns the UnidadeMedida domain as UnidadeMedidaModel,
            // so the route name and the domain name differ.
            return Ok(new TypeService().ConsultarTipo<UnidadeMedidaModel>(Tipodominio.UnidadeMedida, cdempresa));
        }

        [Route("consultaTiposEndereco")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoEndereco([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<TipoEnderecoModel>(Tipodominio.TiposEndereco, cdempresa));
        }

        [Route("consultaTiposTelefone")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoTelefone([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<TipoTelefoneModel>(Tipodominio.TiposTelefone, cdempresa));
        }

        [Route("consultaTiposDocumento")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoDocumento([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<TipoDocumentoModel>(Tipodominio.TiposDocumento, cdempresa));
        }

        [Route("consultaCondicoesFaturamento")]
        [HttpGet]
        public IHttpActionResult ConsultaCondicaoFaturamento([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<CondicaoFaturamentoModel>(Tipodominio.CondicaoFaturamento, cdempresa));
        }

        [Route("consultaTiposProduto")]
        [HttpGet]
        public IHttpActionResult ConsultaTiposProduto([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<TipoProdutoModel>(Tipodominio.TipoProduto, cdempresa));
        }

        [Route("consultaCargos")]
        [HttpGet]
        public IHttpActionResult ConsultaTiposCargo([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<CargoModel>(Tipodominio.Cargo, cdempresa));
        }

        [Route("consultaCentrosDeCusto")]
        [HttpGet]
        public IHttpActionResult ConsultaCentrosDeCusto([FromUri] int cdempresa, int? cdCentroCustoPai)
        {
            // cdCentroCustoPai is optional; when the query string omits it, the service receives
            // null.
            return Ok(new CentroCustoService().ConsultarCentroDeCusto(cdempresa, cdCentroCustoPai));
        }

        [Route("consultaTiposContaContabil")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoContasContabeis([FromUri] int cdempresa)
        {
            return Ok(new ContaContabilService().ConsultarTipoContaContabil(cdempresa));
        }

        [Route("consultaContasContabeis")]
        [HttpGet]
        public IHttpActionResult ConsultaContasContabeis([FromUri] int cdempresa, int? cdTipoContaContabil, int? cdContaContabilPai)
        {
            // Both filters are optional and arrive as null when omitted; each is passed to the
            // service independently of the other.
            return Ok(new ContaContabilService().ConsultarContasContabeis(cdempresa, cdTipoContaContabil, cdContaContabilPai));
        }

        [Route("consultaCategoriasProduto")]
        [HttpGet]
        public IHttpActionResult ConsultaCategoriasProduto([FromUri] int cdempresa)
        {
            // Categories and subcategories come from separate ProdutoService calls, and both are
            // scoped only by company.
            return Ok(new ProdutoService().ConsultarCategorias(cdempresa));
        }

        [Route("consultaSubcategoriasProduto")]
        [HttpGet]
        public IHttpActionResult ConsultaSubcategoriasProduto([FromUri] int cdempresa)
        {
            return Ok(new ProdutoService().ConsultarSubcategorias(cdempresa));
        }

        [Route("consultaPaises")]
        [HttpGet]
        public IHttpActionResult ConsultaPaises([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<PaisModel>(Tipodominio.Paises, cdempresa));
        }

        [Route("consultaUfs")]
        [HttpGet]
        public IHttpActionResult ConsultarUnidadesFederativas()
        {
            // This is the only action here without a company code; the UF list comes from
            // EnderecoService alone.
            return Ok(new EnderecoService().ConsultarUfs());
        }

        [Route("consultaCidades")]
        [HttpGet]
        public IHttpActionResult ConsultarCidades(int cdempresa, Models.Endereco.UF uf)
        {
            // uf carries no binding attribute, so Web API's default rule for its type decides
            // whether it is read from the query string or the body.
            return Ok(new EnderecoService().ConsultarCidades(cdempresa, uf));
        }

        [Route("consultaIventarios")]
        [HttpGet]
        public IHttpActionResult ConsultaInventarios([FromUri] int cdempresa)
        {
            // The route string is matched literally, so clients must call consultaIventarios
            // exactly as written.
            return Ok(new TypeService().ConsultarTipo<Models.Estoque.InventarioModel>(Tipodominio.Inventario, cdempresa));
        }

        [Route("consultaCEP")]
        [HttpGet]
        public IHttpActionResult ConsultarCEP(string cep)
        {
            // The CEP string reaches EnderecoService as received, with no trimming or format check
            // in this action.
            return Ok(new EnderecoService().ConsultarCEP(cep));
        }

        [Route("consultaOrigemMercadoriaIcms")]
        [HttpGet]
        public IHttpActionResult ConsultaOrigemMercadoria([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<OrigemMercadoriaModel>(Tipodominio.OrigemMercadoria, cdempresa));
        }

        [Route("consultaMarcas")]
        [HttpGet]
        public IHttpActionResult ConsultaMarcas([FromUri] int cdempresa)
        {
            return Ok(new TypeService().ConsultarTipo<MarcaModel>(Tipodominio.Marca, cdempresa));
        }



    }

}
