/*
 * Pairs a UF enum value with a display name; the two are set separately, and nothing keeps them in
 * agreement.
 */
using System.Web;

namespace WebApi.Models.Endereco
{
    public class UFModel
    {
        private string _nomeUF;
        private UF _valorUF;

        public string NomeUF { get => _nomeUF; set => _nomeUF = value; }
        public UF ValorUF { get => _valorUF; set => _valorUF = value; }
    }
}
