/*
 * Handles client endpoints under Api/Cliente: single lookup by code or document, a Sintegra query
 * by CNPJ and state, a paged search, and insert and update. Lookups pass their parameters straight
 * to a new ClienteService. Insert and update first check model validation; on failure they return
 * HTTP 200 with a Response holding one error message.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.Cliente;
using WebApi.Models.ResponseAPI;
using WebApi.Services.Cliente;

namespace WebApi.Controllers
{
    [RoutePrefix("Api/Cliente")]
    [AuthFilter]
    public class ClientesController : ApiController
    {
      

        [Route("SelecionarCliente")]
        [HttpGet]
        public IHttpActionResult SelecionarClienteUnico([FromUri] int cdempresa, [FromUri]int? cdCliente, [FromUri] string Documento)
        {
            // cdCliente and Documento are both optional, so either or both may reach BuscarCliente
            // as null.
            return Ok(new ClienteService().BuscarCliente(cdempresa, cdCliente, Documento));
        }

        [Route("ConsultaSintegra")]
        [HttpGet]
        public IHttpActionResult ConsultaSintegra([FromUri] int cdempresa,[FromUri] string CNPJ, [FromUri] string UF)
        {
            return Ok(new ClienteService().BuscaSintegra(cdempresa, CNPJ, UF));
        }

        [Route("SelecionarClientesPaginado")]
        [HttpPost]
        public IHttpActionResult SelecionarClientesPaginado([FromUri] int cdempresa, [FromUri] int pageNumber, [FromUri] int pageCount, [FromBody] ClienteM cliente)
        {
            // The action declares pageNumber before pageCount, but the service is called with
            // pageCount first; keep this order when editing either side.
            return Ok(new ClienteService().BuscarClientes(cdempresa, pageCount, pageNumber, cliente));
        }

        [Route("inserir")]
        [HttpPost]
        public IHttpActionResult InserirCliente([FromUri] int cdempresa, [FromBody] ClienteM m)
        {

            var Response = new Response();

            if (ModelState.IsValid)
            {
                return Ok(new ClienteService().InserirCliente(cdempresa, m));
            }
            else
            {
                // Only model-state entries that actually carry errors are considered, so the
                // reported message is the first real validation failure. Exception text wins over
                // ErrorMessage.
                var modelErrors = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var validationError = modelErrors?.Errors.First();
                Response.Message = validationError?.Exception?.Message ?? validationError?.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(Response);
            }
        }


        [Route("alterar")]
        [HttpPut]
        public IHttpActionResult AlterarCliente([FromUri] int cdempresa,[FromBody] ClienteM m)
        {
            var Response = new Response();

            if (ModelState.IsValid)
            {
                // Update reuses the validation and error reporting of insert, with the client data
                // taken from the body.
                return Ok(new ClienteService().AlterarCliente(cdempresa, m));
            }
            else
            {
                var modelErrors = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var validationError = modelErrors?.Errors.First();
                Response.Message = validationError?.Exception?.Message ?? validationError?.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(Response);
            }
        }
    }
}
