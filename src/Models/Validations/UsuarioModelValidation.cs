/*
 * Shared property bag for the login and password forms. Each subclass adds only a MetadataType
 * link, so every field and its storage live here.
 */
using WebApi.Helpers.Interfaces;

namespace WebApi.Models.Validations
{
    public class UsuarioValidationModel
    {
        private string _email;
        private string _senha;
        private string _senhaAntiga;
        private int? _cdEmpresa;
        private string _lembreteSenha;
        private bool _senhaTemporaria;

        public string Email
        {
            get => _email;
            set => _email = value;
        }

        public string Senha
        {
            get => _senha;
            set => _senha = value;
        }

        /// <summary>
        /// Nullable, so a missing company code stays null instead of becoming 0.
        /// </summary>
        public int? CdEmpresa
        {
            get => _cdEmpresa;
            set => _cdEmpresa = value;
        }

        public string SenhaAntiga
        {
            get => _senhaAntiga;
            set => _senhaAntiga = value;
        }

        public string LembreteSenha
        {
            get => _lembreteSenha;
            set => _lembreteSenha = value;
        }

        /// <summary>
        /// Plain bool, so it reads false whenever the input does not set it.
        /// </summary>
        public bool SenhaTemporaria
        {
            get => _senhaTemporaria;
            set => _senhaTemporaria = value;
        }
    }
}
