/*
 * Generic reply for lookup lists. Items of any type T are returned under Tipos, after Status and
 * Message.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseTipo<T> : Response
    {
        private List<T> _tipos;

        [JsonProperty(Order = 3)]
        public List<T> Tipos
        {
            get { return _tipos; }
            set { _tipos = value; }
        }
    }
}
