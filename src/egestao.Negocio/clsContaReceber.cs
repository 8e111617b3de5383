using System;
using System.Collections;

namespace egestao.Negocio
{
    /// <summary>Conta a receber (conta_receber) e as suas parcelas (conta_receber_vencimento).</summary>
    public class clsContaReceber : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public int CodigoCliente { get; set; } = int.MinValue;
        public int PedidoVenda { get; set; } = int.MinValue;
        public int CodigoContaContabil { get; set; } = int.MinValue;
        public int CentroCusto { get; set; } = int.MinValue;
        public string NumeroDocumento { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataDespesa { get; set; }
        public decimal ValorTotal { get; set; }
        public string Observacao { get; set; }
        public string CodigoAutorizacao { get; set; }
        public string TID { get; set; }
        public string NSU { get; set; }
        /// <summary>Parcelas: clsContaReceberVencimento.</summary>
        public ArrayList ContaReceberVencimento { get; set; } = new ArrayList();

        /// <summary>Insere a conta e as suas parcelas; devolve o código.</summary>
        public int Inserir(int cdUsuario)
        {
            Codigo = Convert.ToInt32(Escalar(@"INSERT INTO conta_receber (cd_cliente, cd_pedido_venda, cd_conta_contabil, cd_centro_custo, nr_documento, dt_emissao,
                    dt_despesa, vlr_total, ds_observacao, ds_codigo_autorizacao, ds_tid, ds_nsu, cd_usuario)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12) RETURNING cd_conta_receber",
                CodigoCliente, PedidoVenda, CodigoContaContabil, CentroCusto, NumeroDocumento, DataEmissao, DataDespesa, ValorTotal, Observacao,
                CodigoAutorizacao, TID, NSU, cdUsuario));

            foreach (clsContaReceberVencimento parcela in ContaReceberVencimento)
                Executar(@"INSERT INTO conta_receber_vencimento (cd_conta_receber, nr_parcela, dt_parcela, vlr_parcela, fg_recebido, fg_documento_recebido,
                        nr_sequencial_baixa_titulo, cd_banco, cd_tipo_documento)
                    VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                    Codigo, parcela.NumeroParcela, parcela.DataParcela, parcela.ValorParcela, parcela.Recebido, parcela.DocumentoRecebido,
                    parcela.SequencialBaixaTitulo, parcela.CodigoBanco, parcela.CodigoTipoDocumento);
            return Codigo;
        }
    }

    public class clsContaReceberVencimento : clsBase
    {
        public string NumeroParcela { get; set; }
        public DateTime DataParcela { get; set; }
        public decimal ValorParcela { get; set; }
        public bool Recebido { get; set; }
        public bool DocumentoRecebido { get; set; }
        public int SequencialBaixaTitulo { get; set; }
        public int CodigoBanco { get; set; } = int.MinValue;
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
    }
}
