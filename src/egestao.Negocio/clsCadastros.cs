/*
 * Small register and lookup classes built on clsBase, each reading the company database with
 * positional parameters. Search methods make filters optional by pairing each parameter with an IS
 * NULL test, or with an empty-string test for text, and append Paginacao for paging. Carregar
 * methods send several SELECTs in one batch. They keep the child tables from Tables[1] onward even
 * when the main row is missing, and copy the main row into properties only when it exists.
 */
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsRotaVendas : clsBase
    {
        public int CodigoRota { get; set; }
        public DateTime Data { get; set; }
        public int CodigoExecutivo { get; set; }
        public DataTable Clientes { get; set; } = new DataTable();

        public DataSet Pesquisar(int cdCliente, int cdExecutivoConta, DateTime dataDe, DateTime dataAte, int pageCount, int pageNumber, string sortExpression)
        {
            // Unset filters passed as int.MinValue or DateTime.MinValue become NULL and switch
            // their condition off. dataDe and dataAte are inclusive bounds on dt_rota. The client
            // filter is an EXISTS test, so each route appears at most once. Example: dataDe set
            // and dataAte left at DateTime.MinValue lists routes on or after dataDe.
            return Consultar(@"SELECT r.cd_rota_vendas, r.cd_executivo_conta, r.dt_rota FROM rota_vendas r
                WHERE (@p0::int IS NULL OR EXISTS (SELECT 1 FROM rota_vendas_cliente c WHERE c.cd_rota_vendas = r.cd_rota_vendas AND c.cd_cliente = @p0))
                  AND (@p1::int IS NULL OR r.cd_executivo_conta = @p1)
                  AND (@p2::timestamp IS NULL OR r.dt_rota >= @p2) AND (@p3::timestamp IS NULL OR r.dt_rota <= @p3)
                ORDER BY r.dt_rota, r.cd_rota_vendas" + Paginacao(pageCount, pageNumber), cdCliente, cdExecutivoConta, dataDe, dataAte);
        }

        public void Carregar(int codigoRota)
        {
            DataSet ds = Consultar(@"SELECT cd_rota_vendas, cd_executivo_conta, dt_rota FROM rota_vendas WHERE cd_rota_vendas = @p0;
                SELECT c.cd_cliente, c.ds_razao_social FROM rota_vendas_cliente r JOIN cliente c ON c.cd_cliente = r.cd_cliente WHERE r.cd_rota_vendas = @p0 ORDER BY r.nr_ordem, c.cd_cliente", codigoRota);
            // Clientes is replaced even when the route does not exist, so a reload never keeps the
            // clients of an earlier route.
            Clientes = ds.Tables[1];
            // With no route row, CodigoRota, CodigoExecutivo and Data keep their previous values.
            // Field<int> throws if cd_executivo_conta is NULL.
            if (ds.Tables[0].Rows.Count == 0)
                return;
            DataRow dr = ds.Tables[0].Rows[0];
            CodigoRota = dr.Field<int>("cd_rota_vendas");
            CodigoExecutivo = dr.Field<int>("cd_executivo_conta");
            Data = dr.Field<DateTime>("dt_rota");
        }
    }

    public class clsTransportadora : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public string RazaoSocial { get; set; }
        public string NomeFantasia { get; set; }
        public string CNPJ { get; set; }
        public string CPF { get; set; }
        public string Telefone1 { get; set; }
        public string Contato { get; set; }
        /// <summary>
        /// The decimal fields start at -1, and Carregar also writes -1 for NULL columns, so -1
        /// means unknown.
        /// </summary>
        public decimal NumeroCubagemAltura { get; set; } = -1;
        public decimal NumeroCubagemLargura { get; set; } = -1;
        public decimal NumeroCubagemComprimento { get; set; } = -1;
        public decimal CargaMaxima { get; set; } = -1;
        public bool Caminhao { get; set; }
        public DataTable dtPlaca { get; set; } = new DataTable();
        public DataTable Motoristas { get; set; } = new DataTable();

        public DataSet Pesquisar(string razaoSocial, string nomeFantasia, string cnpj, string cpf, int pageCount, int pageNumber, string sortExpression, string codigo)
        {
            // Text filters are switched off with '' rather than NULL, which is why nulls are
            // replaced by "" below. A NULL would make '@pN = ''' unknown and drop every row. Names
            // match anywhere in the text and ignore case through ILIKE. CNPJ and CPF must match
            // exactly, and the code is compared as text: "12" finds code 12 only.
            return Consultar(@"SELECT cd_transportadora, ds_razao_social, ds_nome_fantasia, nr_cnpj, nr_cpf FROM transportadora
                WHERE (@p0 = '' OR ds_razao_social ILIKE '%' || @p0 || '%') AND (@p1 = '' OR ds_nome_fantasia ILIKE '%' || @p1 || '%')
                  AND (@p2 = '' OR nr_cnpj = @p2) AND (@p3 = '' OR nr_cpf = @p3) AND (@p4 = '' OR cd_transportadora::text = @p4)
                ORDER BY cd_transportadora" + Paginacao(pageCount, pageNumber), razaoSocial ?? "", nomeFantasia ?? "", cnpj ?? "", cpf ?? "", codigo ?? "");
        }

        public void Carregar(int codigo)
        {
            DataSet ds = Consultar(@"SELECT * FROM transportadora WHERE cd_transportadora = @p0;
                SELECT ds_placa, ds_uf, nr_rntc FROM transportadora_placa WHERE cd_transportadora = @p0 ORDER BY ds_placa;
                SELECT ds_nome_motorista, ds_email, nr_ddd_1, nr_telefone_1, nr_ddd_2, nr_telefone_2 FROM transportadora_motorista WHERE cd_transportadora = @p0 ORDER BY ds_nome_motorista", codigo);
            // Plates and drivers are replaced even when the carrier row is missing.
            dtPlaca = ds.Tables[1];
            Motoristas = ds.Tables[2];
            if (ds.Tables[0].Rows.Count == 0)
                return;
            DataRow dr = ds.Tables[0].Rows[0];
            Codigo = dr.Field<int>("cd_transportadora");
            RazaoSocial = Convert.ToString(dr["ds_razao_social"]);
            NomeFantasia = Convert.ToString(dr["ds_nome_fantasia"]);
            CNPJ = Convert.ToString(dr["nr_cnpj"]);
            CPF = Convert.ToString(dr["nr_cpf"]);
            Telefone1 = Convert.ToString(dr["nr_telefone_1"]);
            Contato = Convert.ToString(dr["ds_contato"]);
            // NULL cubage and load columns become -1, the same value the properties start with.
            NumeroCubagemAltura = dr.Field<decimal?>("vlr_cubagem_altura") ?? -1;
            NumeroCubagemLargura = dr.Field<decimal?>("vlr_cubagem_largura") ?? -1;
            NumeroCubagemComprimento = dr.Field<decimal?>("vlr_cubagem_comprimento") ?? -1;
            CargaMaxima = dr.Field<decimal?>("vlr_carga_maxima") ?? -1;
            // fg_caminhao must not be NULL, because Field<bool> throws on DBNull.
            Caminhao = dr.Field<bool>("fg_caminhao");
        }
    }

    public class clsCentroCusto : clsBase
    {
        /// <summary>
        /// Left at int.MinValue, the filter is off and every cost centre is listed. When set, only
        /// the direct children of that parent are listed.
        /// </summary>
        public int IDCentroCustoPai { get; set; } = int.MinValue;

        public DataSet PesquisarCentroCusto()
        {
            // The LEFT JOIN keeps top-level entries, whose parent description comes back NULL.
            return Consultar(@"SELECT c.cd_centro_custo, c.ds_centro_custo, c.cd_centro_custo_pai, p.ds_centro_custo AS ds_centro_custo_pai
                FROM centro_custo c LEFT JOIN centro_custo p ON p.cd_centro_custo = c.cd_centro_custo_pai
                WHERE (@p0::int IS NULL OR c.cd_centro_custo_pai = @p0) ORDER BY c.cd_centro_custo", IDCentroCustoPai);
        }
    }

    public class clsContaContabil : clsBase
    {
        public int IDContaContabilPai { get; set; } = int.MinValue;
        public int TipoContaContabil { get; set; } = int.MinValue;

        public DataSet Pesquisar()
        {
            // In PostgreSQL, || with a NULL yields NULL, so a missing number or description gives
            // a NULL combined label, and top-level accounts get NULL parent columns. Example:
            // number 1.01 and description Caixa give '1.01 - Caixa'. Both filters follow the
            // int.MinValue-means-all rule.
            return Consultar(@"SELECT c.cd_conta_contabil, c.nr_conta_contabil, c.ds_conta_contabil, c.cd_tipo_conta_contabil,
                    c.nr_conta_contabil || ' - ' || c.ds_conta_contabil AS conta_contabil_completo, c.nr_conta_reduzida, c.cd_conta_contabil_pai,
                    p.nr_conta_contabil AS nr_conta_contabil_pai, p.ds_conta_contabil AS ds_conta_contabil_pai,
                    p.nr_conta_contabil || ' - ' || p.ds_conta_contabil AS conta_contabil_completo_pai
                FROM conta_contabil c LEFT JOIN conta_contabil p ON p.cd_conta_contabil = c.cd_conta_contabil_pai
                WHERE (@p0::int IS NULL OR c.cd_conta_contabil_pai = @p0) AND (@p1::int IS NULL OR c.cd_tipo_conta_contabil = @p1)
                ORDER BY c.nr_conta_contabil", IDContaContabilPai, TipoContaContabil);
        }

        public DataTable CarregarTipoContaContabil()
        {
            // ORDER BY 1 sorts by the first selected column, the type code.
            return Consultar("SELECT cd_tipo_conta_contabil, ds_tipo_conta_contabil FROM tipo_conta_contabil ORDER BY 1").Tables[0];
        }
    }

    public class clsCategoriaProduto : clsBase
    {
        public DataSet Pesquisar()
        {
            // Sorts by nr_ordem, with the category code breaking ties.
            return Consultar("SELECT * FROM categoria_produto ORDER BY nr_ordem, cd_categoria_produto");
        }
    }

    public class clsDominioBenchmark : clsBase
    {
        public DataSet Pesquisar()
        {
            return Consultar("SELECT * FROM benchmark ORDER BY cd_benchmark");
        }
    }
}
