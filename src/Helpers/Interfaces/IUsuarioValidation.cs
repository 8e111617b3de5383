/*
 * Each interface holds the annotations for one user form: login by e-mail and password, company
 * login by e-mail and company code, password change, and password reminder lookup.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Helpers.Interfaces
{
    /// <summary>Regras de validação (MetadataType) dos modelos de usuário.</summary>
    public interface ILoginValidation
    {
        [Required(ErrorMessage = "O e-mail é obrigatório")]
        [EmailAddress(ErrorMessage = "O e-mail é inválido")]
        string Email { get; set; }

        [Required(ErrorMessage = "A senha é obrigatória")]
        string Senha { get; set; }
    }

    public interface ILoginEmpresaValidation
    {
        [Required(ErrorMessage = "O e-mail é obrigatório")]
        [EmailAddress(ErrorMessage = "O e-mail é inválido")]
        string Email { get; set; }

        /// <summary>
        /// CdEmpresa is int? so Required can catch a missing code; with a plain int, the default 0
        /// would always count as present.
        /// </summary>
        [Required(ErrorMessage = "O código da empresa é obrigatório")]
        int? CdEmpresa { get; set; }
    }

    public interface ITrocaSenhaValidation
    {
        [Required(ErrorMessage = "O e-mail é obrigatório")]
        [EmailAddress(ErrorMessage = "O e-mail é inválido")]
        string Email { get; set; }

        [Required(ErrorMessage = "A nova senha é obrigatória")]
        string Senha { get; set; }

        /// <summary>
        /// A password change requires all four fields, the reminder included.
        /// </summary>
        [Required(ErrorMessage = "A senha antiga é obrigatória")]
        string SenhaAntiga { get; set; }

        [Required(ErrorMessage = "O lembrete da senha é obrigatório")]
        string LembreteSenha { get; set; }
    }

    public interface IEsqueciSenhaValidation
    {
        [Required(ErrorMessage = "O e-mail é obrigatório")]
        [EmailAddress(ErrorMessage = "O e-mail é inválido")]
        string Email { get; set; }

        /// <summary>
        /// CdEmpresa carries no annotation here, so the forgotten-password form validates with or
        /// without a company code.
        /// </summary>
        int? CdEmpresa { get; set; }
    }
}
