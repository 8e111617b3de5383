/*
 * Keeps a load assembly in properties and its sales orders in the PedidoVenda DataTable, and moves
 * both between memory and the montagem_carga and montagem_carga_pedido tables. Carregar reads the
 * header and its orders with one two-statement query. Inserir and Alterar write the header from
 * the shared Valores array, then rewrite every order row through GravarPedidos, which needs
 * CodigoMontagem set first. Numeric fields use -1 and int.MinValue to mean not informed. Pesquisar
 * lists assemblies with optional filters and paging, and clsOperacaoFiscal lists fiscal
 * operations.
 */
using System;
using System.Data;

namespace egestao.Negocio
{
    /// <summary>Tipo do log de serviço: 0 sucesso, 1 bloqueio (token/CNPJ), 2 erro.</summary>
    public enum enTipoExceptionPadraoSistema
    {
        Sucesso = 0,
        Bloqueio = 1,
        Erro = 2
    }

    /// <summary>Montagem de carga: a transportadora, o veículo e os pedidos de venda que ela leva.</summary>
    public class clsMontagemCarga : clsBase
    {
        /// <summary>
        /// int.MinValue marks a new assembly, or one Carregar did not find. Inserir replaces it
        /// with the generated code.
        /// </summary>
        public int CodigoMontagem { get; set; } = int.MinValue;
        public DateTime DataInclusao { get; private set; }
        public DateTime DataEntrega { get; set; }
        public int Transportadora { get; set; } = int.MinValue;
        public string Recebedor { get; set; }
        public string HoraChegada { get; set; }
        public string HoraSaida { get; set; }
        public string HoraTotal { get; set; }
        /// <summary>
        /// For the five measurement properties, -1 means not informed. Valores writes exactly -1 as
        /// null, and Carregar turns a null column back into -1.
        /// </summary>
        public decimal KmChegada { get; set; } = -1;
        public decimal KmRodado { get; set; } = -1;
        public decimal KmSaida { get; set; } = -1;
        public decimal PesoTotal { get; set; } = -1;
        public decimal CubagemTotal { get; set; } = -1;
        public int Situacao { get; set; }
        public string Placa { get; set; }
        public string Motorista { get; set; }
        /// <summary>Pedidos da carga: cd_pedido_venda, fg_entregue, fg_reentrega, ds_situacao, ds_informacao, nr_sequencia, nr_peso_bruto, cd_cliente, ds_endereco, ds_uf,
        /// ds_cliente, nr_cubagem, nr_localizacao_latitude, nr_localizacao_longitude, ds_tipo_rota.</summary>
        public DataTable PedidoVenda { get; set; } = new DataTable();

        private const string COLUNAS_PEDIDO = @"cd_pedido_venda, fg_entregue, fg_reentrega, ds_situacao, ds_informacao, nr_sequencia, nr_peso_bruto, cd_cliente, ds_endereco,
            ds_uf, ds_cliente, nr_cubagem, nr_localizacao_latitude, nr_localizacao_longitude, ds_tipo_rota";

        /// <summary>Carrega a montagem e os seus pedidos; código int.MinValue quando não existe.</summary>
        public void Carregar(int cdMontagemCarga)
        {
            DataSet ds = Consultar(@"SELECT * FROM montagem_carga WHERE cd_montagem_carga = @p0;
                SELECT " + COLUNAS_PEDIDO + " FROM montagem_carga_pedido WHERE cd_montagem_carga = @p0 ORDER BY nr_sequencia, cd_pedido_venda", cdMontagemCarga);
            // PedidoVenda is replaced before the existence check. For a missing assembly it
            // becomes an empty table with the order columns, CodigoMontagem becomes int.MinValue,
            // and the other properties keep their previous values.
            PedidoVenda = ds.Tables[1];
            CodigoMontagem = int.MinValue;
            if (ds.Tables[0].Rows.Count == 0)
                return;
            DataRow dr = ds.Tables[0].Rows[0];
            CodigoMontagem = dr.Field<int>("cd_montagem_carga");
            DataInclusao = dr.Field<DateTime>("dt_inclusao");
            // A null delivery date loads as DateTime.MinValue. cd_transportadora and ind_situacao
            // are read as non-nullable, so a NULL in either one throws.
            DataEntrega = dr.Field<DateTime?>("dt_entrega") ?? DateTime.MinValue;
            Transportadora = dr.Field<int>("cd_transportadora");
            Recebedor = dr.Field<string>("ds_recebedor");
            HoraChegada = dr.Field<string>("nr_hora_chegada");
            HoraSaida = dr.Field<string>("nr_hora_saida");
            HoraTotal = dr.Field<string>("nr_hora_total");
            KmChegada = dr.Field<decimal?>("nr_km_chegada") ?? -1;
            KmRodado = dr.Field<decimal?>("nr_km_rodado") ?? -1;
            KmSaida = dr.Field<decimal?>("nr_km_saida") ?? -1;
            PesoTotal = dr.Field<decimal?>("nr_peso_total") ?? -1;
            CubagemTotal = dr.Field<decimal?>("nr_cubagem_total") ?? -1;
            Situacao = dr.Field<int>("ind_situacao");
            Placa = dr.Field<string>("ds_placa");
            Motorista = dr.Field<string>("ds_motorista");
        }

        private object[] Valores(int cdUsuario)
        {
            // Index 0 holds CodigoMontagem for the UPDATE's WHERE, while the INSERT uses only @p1
            // to @p15. The array order must therefore match the parameter numbers of both
            // statements.
            Func<decimal, object> informado = v => v == -1 ? (object)null : v;
            return new object[] { CodigoMontagem, DataEntrega, Transportadora, Recebedor, HoraChegada, HoraSaida, HoraTotal, informado(KmChegada),
                informado(KmRodado), informado(KmSaida), informado(PesoTotal), informado(CubagemTotal), Situacao, Placa, Motorista, cdUsuario };
        }

        public void Inserir(int cdUsuario)
        {
            CodigoMontagem = Convert.ToInt32(Escalar(@"INSERT INTO montagem_carga (dt_entrega, cd_transportadora, ds_recebedor, nr_hora_chegada, nr_hora_saida, nr_hora_total,
                    nr_km_chegada, nr_km_rodado, nr_km_saida, nr_peso_total, nr_cubagem_total, ind_situacao, ds_placa, ds_motorista, cd_usuario)
                VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15) RETURNING cd_montagem_carga", Valores(cdUsuario)));
            // The generated code is stored before GravarPedidos runs, because GravarPedidos stamps
            // it on every order row.
            GravarPedidos();
        }

        public void Alterar(int cdUsuario)
        {
            if (Executar(@"UPDATE montagem_carga SET dt_entrega = @p1, cd_transportadora = @p2, ds_recebedor = @p3, nr_hora_chegada = @p4, nr_hora_saida = @p5,
                    nr_hora_total = @p6, nr_km_chegada = @p7, nr_km_rodado = @p8, nr_km_saida = @p9, nr_peso_total = @p10, nr_cubagem_total = @p11, ind_situacao = @p12,
                    ds_placa = @p13, ds_motorista = @p14, cd_usuario = @p15
                WHERE cd_montagem_carga = @p0", Valores(cdUsuario)) == 0)
                throw new Exception("Montagem de carga não encontrada");
            // Runs only after the header update has found the row. It deletes every order row of
            // the assembly, so orders dropped from PedidoVenda disappear and the remaining ones
            // are inserted again.
            Executar("DELETE FROM montagem_carga_pedido WHERE cd_montagem_carga = @p0", CodigoMontagem);
            GravarPedidos();
        }

        private void GravarPedidos()
        {
            foreach (DataRow dr in PedidoVenda.Rows)
            {
                // Sixteen slots: the assembly code plus one per column of COLUNAS_PEDIDO, whose
                // line breaks are removed before splitting on commas.
                var valores = new object[16];
                valores[0] = CodigoMontagem;
                string[] colunas = COLUNAS_PEDIDO.Replace("\r", "").Replace("\n", "").Split(',');
                for (int i = 0; i < colunas.Length; i++)
                {
                    string coluna = colunas[i].Trim();
                    // A column missing from PedidoVenda, or holding DBNull, is sent as null, and
                    // the INSERT then turns a null fg_entregue or fg_reentrega into false. For
                    // example, a table with only cd_pedido_venda and nr_sequencia saves both flags
                    // as false and every other column as null.
                    valores[i + 1] = PedidoVenda.Columns.Contains(coluna) && dr[coluna] != DBNull.Value ? dr[coluna] : null;
                }
                Executar("INSERT INTO montagem_carga_pedido (cd_montagem_carga, " + COLUNAS_PEDIDO + @")
                    VALUES (@p0, @p1, coalesce(@p2, false), coalesce(@p3, false), @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)", valores);
            }
        }

        /// <summary>Montagens de carga, das mais novas para as mais antigas; int.MinValue, DateTime.MinValue e "" não filtram.</summary>
        public DataSet Pesquisar(int codMontagemCarga, string motorista, string placa, DateTime dataEntregaDe, DateTime dataEntregaAte, DateTime dataInclusaoDe,
            DateTime dataInclusaoAte, int codTransportadora, int indSituacao, int codigoPv, int pageCount, int pageNumber, string sortExpression)
        {
            // Each filter is skipped when its parameter is null or, for motorista and placa,
            // empty. Motorista matches any substring without regard to case, while placa must
            // match exactly. The inclusion upper bound adds one day, so a date at midnight still
            // covers rows from later that day; the delivery upper bound compares the value itself.
            // Paginacao's text is appended after ORDER BY.
            return Consultar(@"SELECT m.cd_montagem_carga, m.dt_inclusao, m.dt_entrega, m.ds_placa, m.ds_motorista, m.ind_situacao FROM montagem_carga m
                WHERE (@p0::int IS NULL OR m.cd_montagem_carga = @p0) AND (coalesce(@p1, '') = '' OR m.ds_motorista ILIKE '%' || @p1 || '%')
                  AND (coalesce(@p2, '') = '' OR m.ds_placa = @p2) AND (@p3::timestamp IS NULL OR m.dt_entrega >= @p3) AND (@p4::timestamp IS NULL OR m.dt_entrega <= @p4)
                  AND (@p5::timestamp IS NULL OR m.dt_inclusao >= @p5) AND (@p6::timestamp IS NULL OR m.dt_inclusao < @p6::timestamp + interval '1 day')
                  AND (@p7::int IS NULL OR m.cd_transportadora = @p7) AND (@p8::int IS NULL OR m.ind_situacao = @p8)
                  AND (@p9::int IS NULL OR EXISTS (SELECT 1 FROM montagem_carga_pedido p WHERE p.cd_montagem_carga = m.cd_montagem_carga AND p.cd_pedido_venda = @p9))
                ORDER BY m.cd_montagem_carga DESC" + Paginacao(pageCount, pageNumber),
                codMontagemCarga, motorista, placa, dataEntregaDe, dataEntregaAte, dataInclusaoDe, dataInclusaoAte, codTransportadora, indSituacao, codigoPv);
        }
    }

    public class clsOperacaoFiscal : clsBase
    {
        /// <summary>Operações fiscais (CFOP).</summary>
        public DataSet Pesquisar()
        {
            // Ordered by the internal code, not by the CFOP code.
            return Consultar("SELECT cd_operacao_fiscal, ds_codigo_operacao_fiscal, ds_operacao_fiscal FROM operacao_fiscal ORDER BY cd_operacao_fiscal");
        }
    }
}
