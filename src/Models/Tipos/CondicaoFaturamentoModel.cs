/*
 * Code and description pair for a billing condition. The code is nullable, so an absent code stays
 * null instead of becoming 0.
 */
namespace WebApi.Models.Tipos
{
    public class CondicaoFaturamentoModel
    {
        private int ? cd_condicao_faturamento;
        private string ds_condicao_faturamento;

        public int? CdCondicaoFaturamento
        {
            get { return cd_condicao_faturamento; }
            set { cd_condicao_faturamento = value; }
        }

        public string CondicaoFaturamento  
        {
            get { return ds_condicao_faturamento; }
            set { ds_condicao_faturamento = value; }
        }
    }
}
