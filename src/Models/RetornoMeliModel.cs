/*
 * Maps a notification payload to properties through Newtonsoft.Json: each JsonProperty name links
 * a JSON key such as received, topic, attempts or sent to a Portuguese property name. Other
 * serializers, including System.Text.Json, ignore these attributes and would use the property
 * names instead.
 */
using System;
using Newtonsoft.Json;

namespace WebApi.Models
{
    public class RetornoMeliModel
    {
        private string _resource;
        /// <summary>
        /// Both identifiers are long, so values above the int range deserialize without overflow.
        /// </summary>
        private long _user_id;
        private string _topico;
        private long _application_id;
        private int _tentativas;
        /// <summary>
        /// A missing date key leaves DateTime.MinValue; Newtonsoft parses ISO 8601 text into these
        /// fields.
        /// </summary>
        private DateTime _enviados;
        private DateTime _recebido;

        [JsonProperty("received")]
        public DateTime Recebido
        {
            get { return _recebido; }
            set { _recebido = value; }
        }

        // ReSharper disable once InconsistentNaming
        [JsonProperty("resource")]
        public string Resource
        {
            get { return _resource; }
            set { _resource = value; }
        }

        [JsonProperty("user_id")]
        public long User_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        [JsonProperty("topic")]
        public string Topico
        {
            get { return _topico; }
            set { _topico = value; }
        }

        [JsonProperty("application_id")]
        public long Application_id
        {
            get { return _application_id; }
            set { _application_id = value; }
        }

        [JsonProperty("attempts")]
        public int Tentativas
        {
            get { return _tentativas; }
            set { _tentativas = value; }
        }

        [JsonProperty("sent")]
        public DateTime Enviados
        {
            get { return _enviados; }
            set { _enviados = value; }
        }
    }


}
