/*
 * Holds a user's code, name and profile code, optional account-executive, chief-representative and
 * commission values, and a dictionary of profile functions.
 */
using System.Collections.Specialized;

namespace WebApi.Models
{
    public class PerfilUsuario
    {
        private int _codigo_usuario;
        private string _nome_usuario;
        private int _codigo_perfil;
        /// <summary>
        /// These three are nullable, so an absent executive, chief or commission is null rather
        /// than zero and can be told apart from a real zero.
        /// </summary>
        private int? _codigo_executivo_conta;
        private int? _codigo_representante_chefe;
        private decimal? _comissao_executivo_conta;
        /// <summary>
        /// HybridDictionary keeps a small list and switches to a hash table as it grows, and its
        /// keys and values are untyped objects. Nothing here creates it, so Perfil_funcoes is null
        /// until assigned.
        /// </summary>
        private HybridDictionary _perfil_funcoes;

        public int Codigo_usuario
        {
            get { return _codigo_usuario; }
            set { _codigo_usuario = value; }
        }

        public string Nome_usuario
        {
            get { return _nome_usuario; }
            set { _nome_usuario = value; }
        }

        public int Codigo_perfil
        {
            get { return _codigo_perfil; }
            set { _codigo_perfil = value; }
        }

        public int? Codigo_executivo_conta
        {
            get { return _codigo_executivo_conta; }
            set { _codigo_executivo_conta = value; }
        }

        public int? Codigo_representante_chefe
        {
            get { return _codigo_representante_chefe; }
            set { _codigo_representante_chefe = value; }
        }
        public decimal? Comissao_executivo_conta
        {
            get { return _comissao_executivo_conta; }
            set { _comissao_executivo_conta = value; }
        }

        public HybridDictionary Perfil_funcoes
        {
            get { return _perfil_funcoes; }
            set { _perfil_funcoes = value; }
        }

    }
}
