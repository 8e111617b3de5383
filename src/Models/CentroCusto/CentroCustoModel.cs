/*
 * Cost-center record with a nullable code and a description, plus its parent's code and
 * description stored on the same object.
 */
namespace WebApi.Models.CentroCusto
{
    public class CentroCustoModel
    {
        private int? cd_centro_custo;
        private string ds_centro_custo;
        private int? cd_centro_custo_pai;
        private string ds_centro_custo_pai;

        public int? CdCentroCusto { get => cd_centro_custo; set => cd_centro_custo = value; }
        public string CentroCusto { get => ds_centro_custo; set => ds_centro_custo = value; }
        /// <summary>
        /// The parent is held as plain values, not as a nested CentroCustoModel.
        /// </summary>
        public int? CdCentroCustoPai { get => cd_centro_custo_pai; set => cd_centro_custo_pai = value; }
        public string CentroCustoPai { get => ds_centro_custo_pai; set => ds_centro_custo_pai = value; }
    }
}
