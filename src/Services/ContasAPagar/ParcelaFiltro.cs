/*
 * Carries the optional filters for the paged installment search. BuscarParcelasPaginado turns each
 * null reference or date into a MinValue or empty-string value, while the two flags default to
 * false and are always passed as they are.
 */
using System;
using WebApi.Models.Banco;
using WebApi.Models.ContaContabil;
using WebApi.Models.Tipos;

namespace WebApi.Services.ContasAPagar
{
    public class ParcelaFiltro
    {
        public WebApi.Models.Fornecedor.Fornecedor Fornecedor { get; set; }
        public ContaContabilModel ContaContabil { get; set; }
        public DateTime? DataPagamentoDe { get; set; } = null;
        public DateTime? DataPagamentoAte { get; set; } = null;
        public DateTime? DataVencimentoDe { get; set; } = null;
        public DateTime? DataVencimentoAte { get; set; } = null;
        public string NrDocumento { get; set; }
        public TipoDocumentoModel TipoDocumento { get; set; }
        public BancoModel Banco { get; set; }
        public bool ContasPagas { get; set; } = false;
        public bool ContasAntecipadas { get; set; } = false;
        public string Observacao { get; set; }
    }
}
