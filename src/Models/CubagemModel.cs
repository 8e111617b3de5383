/*
 * Holds height, width, length and maximum load as decimal auto-properties; no unit or range is
 * enforced.
 */
using System.Web;

namespace WebApi.Models
{
    public class CubagemModel
    {
        public decimal Altura { get; set; }
        public decimal Largura { get; set; }
        public decimal Comprimento { get; set; }

        public decimal CargaMaxima { get; set; }
    }
}
