/*
 * Describes a company's settings: identifying strings (code, folder, segment, billing type, name,
 * logo paths), an integer activity code, a nullable selected-client code, a connection string and
 * a set of boolean feature flags. Each public property reads and writes its own private field with
 * no logic. Booleans therefore default to false, the int to 0, and the strings and the nullable
 * int to null.
 */
using Newtonsoft.Json;

namespace WebApi.Models
{
    public class EmpresaInfo
    {
        #region Variáveis Privadas
        private string _codigo;
        private string _pasta;
        private string _segmento_pasta;
        private string _tipo_faturamento;
        private string _nome;
        private string _logotipo;
        private string _logotipo_etiqueta;
        private bool _utiliza_indexacao_cambial;
        private int _atividade;
        private bool _beneficiadora;
        private bool _beneficiada;
        private bool _gnre_producao;
        private bool _utiliza_gnre;
        private bool _utiliza_procob;
        private bool _utiliza_sintegra_procob;
        private bool _utiliza_nfe;
        /// <summary>
        /// Nullable, so "no client selected" is null and stays distinct from a client code of 0.
        /// </summary>
        private int? codigo_cliente_selecionado;
        /// <summary>
        /// The explicit null initialiser matches the default; the field stays null until
        /// Connection_string is set.
        /// </summary>
        private string connection_string = null;
        private bool _fg_wms_nao_controla_lote;
        /// <summary>
        /// Only a stored flag; nothing in this class restricts anything based on it.
        /// </summary>
        private bool _bloqueada;
        private bool _utiliza_aplicativo;
        private bool _utiliza_bi;
        private bool _utiliza_systax;
        /// <summary>
        /// A bool, so this setting has only two states; it defaults to false.
        /// </summary>
        private bool _ambiente_nfe;
        private bool _utiliza_remessa_pagamento;

        #endregion

        #region Publicos 
        public string Codigo
        {
            get { return _codigo; }
            set { _codigo = value; }
        }
        public string Pasta
        {
            get { return _pasta; }
            set { _pasta = value; }
        }
        public string Segmento_pasta
        {
            get { return _segmento_pasta; }
            set { _segmento_pasta = value; }
        }
        public string Tipo_faturamento
        {
            get { return _tipo_faturamento; }
            set { _tipo_faturamento = value; }
        }
        public string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }
        public string Logotipo
        {
            get { return _logotipo; }
            set { _logotipo = value; }
        }
        public string Logotipo_etiqueta
        {
            get { return _logotipo_etiqueta; }
            set { _logotipo_etiqueta = value; }
        }
        /// <summary>
        /// An int with no range check; a new instance reads 0.
        /// </summary>
        public int Atividade
        {
            get { return _atividade; }
            set { _atividade = value; }
        }
        public bool Beneficiadora
        {
            get { return _beneficiadora; }
            set { _beneficiadora = value; }
        }
        public bool Beneficiada
        {
            get { return _beneficiada; }
            set { _beneficiada = value; }
        }
        public bool Gnre_producao
        {
            get { return _gnre_producao; }
            set { _gnre_producao = value; }
        }
        public bool Utiliza_indexacao_cambial
        {
            get { return _utiliza_indexacao_cambial; }
            set { _utiliza_indexacao_cambial = value; }
        }
        public bool Utiliza_gnre
        {
            get { return _utiliza_gnre; }
            set { _utiliza_gnre = value; }
        }
        public bool Utiliza_procob
        {
            get { return _utiliza_procob; }
            set { _utiliza_procob = value; }
        }
        public bool Utiliza_sintegra_procob
        {
            get { return _utiliza_sintegra_procob; }
            set { _utiliza_sintegra_procob = value; }
        }
        public bool Utiliza_nfe
        {
            get { return _utiliza_nfe; }
            set { _utiliza_nfe = value; }
        }

        public bool Ambiente_nfe
        {
            get { return _ambiente_nfe; }
            set { _ambiente_nfe = value; }
        }

        public bool Utiliza_remessa_pagamento
        {
            get { return _utiliza_remessa_pagamento; }
            set { _utiliza_remessa_pagamento = value; }
        }
        public bool Utiliza_aplicativo
        {
            get { return _utiliza_aplicativo; }
            set { _utiliza_aplicativo = value; }
        }
        public bool Utiliza_bi
        {
            get { return _utiliza_bi; }
            set { _utiliza_bi = value; }
        }
        public bool Utiliza_systax
        {
            get { return _utiliza_systax; }
            set { _utiliza_systax = value; }
        }
        public bool Bloqueada
        {
            get { return _bloqueada; }
            set { _bloqueada = value; }
        }
        /// <summary>
        /// Exposes the nullable field directly, so callers should test HasValue before reading
        /// Value.
        /// </summary>
        public int? Codigo_cliente_selecionado
        {
            get { return codigo_cliente_selecionado; }
            set { codigo_cliente_selecionado = value; }
        }
        /// <summary>
        /// Newtonsoft.Json skips this property both ways: serialized output never carries the
        /// connection string, and a deserialized instance has it null until code sets it.
        /// </summary>
        [JsonIgnore]
        public string Connection_string
        {
            get { return connection_string; }
            set { connection_string = value; }
        }
        public bool Fg_wms_nao_controla_lote
        {
            get { return _fg_wms_nao_controla_lote; }
            set { _fg_wms_nao_controla_lote = value; }
        }
        #endregion
    }
}
