/*
 * An internal address holder exposing a list of Pessoa whose setter is internal to the assembly.
 */
using System.Collections.Generic;
using System.Web;
using WebApi.Models.Cliente;

namespace WebApi.Services.Cliente
{
    internal class EnderecoCliente
    {
        public List<Pessoa> Pessoas { get; internal set; }
    }
}
