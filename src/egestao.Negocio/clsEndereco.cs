/*
 * Stores addresses with their contact people and phones as a three-level tree. clsEndereco.Gravar
 * writes the address and then each clsPessoa in Pessoas, and clsPessoa.Gravar writes the person
 * and then each clsTelefone in Telefones. At each level a code of int.MinValue means insert, and
 * the code returned by RETURNING is stored before the children are written, so they reference the
 * new parent row. The save path deletes no rows, so items dropped from the lists stay in the
 * database. clsPessoa.Carregar loads a person with phones; clsEndereco.Carregar loads only the
 * address fields.
 */
using System;
using System.Collections;
using System.Data;

namespace egestao.Negocio
{
    public class clsEndereco : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public int TipoEndereco { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Bairro { get; set; }
        public string Complemento { get; set; }
        public string CEP { get; set; }
        public string UF { get; set; }
        public string Cidade { get; set; }
        public ArrayList Pessoas { get; set; } = new ArrayList();

        /// <summary>[0] o endereço; [1] as pessoas de contato do endereço.</summary>
        public DataSet Selecionar()
        {
            // Bound to the Codigo property, so it has to be set first; the batch returns two
            // tables in one DataSet. In ds_endereco_completo a null complement makes ' - ' ||
            // ds_complemento null, and coalesce drops that whole segment: street Rua A, number 10,
            // no complement, district Centro, city X, state SP gives 'Rua A, 10 - Centro - X/SP'.
            // A null ds_endereco makes the whole column null.
            return Consultar(@"SELECT cd_endereco, cd_tipo_endereco, ds_endereco, nr_numero, ds_bairro, ds_complemento, nr_cep, ds_uf, ds_cidade,
                    ds_endereco || ', ' || coalesce(nr_numero, '') || coalesce(' - ' || ds_complemento, '') || ' - ' || coalesce(ds_bairro, '') || ' - ' || coalesce(ds_cidade, '') || '/' || coalesce(ds_uf, '') AS ds_endereco_completo
                FROM endereco WHERE cd_endereco = @p0;
                SELECT cd_pessoa FROM pessoa WHERE cd_endereco = @p0 ORDER BY cd_pessoa", Codigo);
        }

        /// <summary>Carrega o endereço.</summary>
        public void Carregar(int codigo)
        {
            DataTable dt = Consultar("SELECT * FROM endereco WHERE cd_endereco = @p0", codigo).Tables[0];
            // A missing address returns without error and leaves every property, Codigo included,
            // as it was; Pessoas is not loaded here.
            if (dt.Rows.Count == 0)
                return;
            DataRow dr = dt.Rows[0];
            Codigo = codigo;
            // A null type becomes 0, while an address without a code keeps int.MinValue in Codigo.
            TipoEndereco = dr.Field<int?>("cd_tipo_endereco") ?? 0;
            Endereco = dr.Field<string>("ds_endereco");
            Numero = dr.Field<string>("nr_numero");
            Bairro = dr.Field<string>("ds_bairro");
            Complemento = dr.Field<string>("ds_complemento");
            CEP = dr.Field<string>("nr_cep");
            UF = dr.Field<string>("ds_uf");
            Cidade = dr.Field<string>("ds_cidade");
        }

        /// <summary>Endereços do cliente (cd_endereco).</summary>
        public DataTable Pesquisar(int cdCliente)
        {
            return Consultar("SELECT cd_endereco FROM endereco WHERE cd_cliente = @p0 ORDER BY cd_endereco", cdCliente).Tables[0];
        }

        /// <summary>Insere (sem código) ou altera o endereço do cliente ou do fornecedor, com as suas pessoas e telefones.</summary>
        internal void Gravar(int cdCliente, int cdFornecedor = int.MinValue)
        {
            // Element n is bound to @pn: Codigo is @p0 for the UPDATE's WHERE and cdFornecedor is
            // @p10. The update rewrites both cd_cliente and cd_fornecedor with the passed values,
            // so a save from clsFornecedor, which passes int.MinValue as the client, and a save
            // for a client each set both owner columns.
            var valores = new object[] { Codigo, cdCliente, TipoEndereco, Endereco, Numero, Bairro, Complemento, CEP, UF, Cidade, cdFornecedor };
            if (Codigo == int.MinValue)
                Codigo = Convert.ToInt32(Escalar(@"INSERT INTO endereco (cd_cliente, cd_tipo_endereco, ds_endereco, nr_numero, ds_bairro, ds_complemento, nr_cep, ds_uf, ds_cidade, cd_fornecedor)
                    VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10) RETURNING cd_endereco", valores));
            else
                Executar(@"UPDATE endereco SET cd_cliente = @p1, cd_tipo_endereco = @p2, ds_endereco = @p3, nr_numero = @p4, ds_bairro = @p5, ds_complemento = @p6,
                    nr_cep = @p7, ds_uf = @p8, ds_cidade = @p9, cd_fornecedor = @p10 WHERE cd_endereco = @p0", valores);

            // Runs after the insert or update, so Codigo already holds the address code that each
            // person is written under.
            foreach (clsPessoa pessoa in Pessoas)
                pessoa.Gravar(Codigo);
        }

        /// <summary>Municípios de uma UF (código IBGE da UF).</summary>
        public DataTable PesquisarMunicipios(int codigoUf)
        {
            return Consultar("SELECT cd_municipio, ds_municipio FROM municipio WHERE cd_uf = @p0 ORDER BY ds_municipio", codigoUf).Tables[0];
        }
    }

    public class clsPessoa : clsBase
    {
        public int CodigoPessoa { get; set; } = int.MinValue;
        public int Cargo { get; set; }
        public string DescricaoCargo { get; set; }
        public string CPF { get; set; }
        public string RG { get; set; }
        public string email { get; set; }
        public string Nome { get; set; }
        public ArrayList Telefones { get; set; } = new ArrayList();

        /// <summary>Pessoas dos endereços do cliente (cd_pessoa), do cargo quando informado.</summary>
        public DataTable PesquisarPorCargo(int cargo, int cdCliente, int cdEndereco)
        {
            // The client (@p1) is always filtered; cargo (@p0) and endereco (@p2) filter only when
            // not null, matching the argument order cargo, cliente, endereco.
            return Consultar(@"SELECT p.cd_pessoa, p.ds_nome, p.ds_email FROM pessoa p JOIN endereco e ON e.cd_endereco = p.cd_endereco
                WHERE e.cd_cliente = @p1 AND (@p0::int IS NULL OR p.cd_cargo = @p0) AND (@p2::int IS NULL OR e.cd_endereco = @p2) ORDER BY p.cd_pessoa",
                cargo, cdCliente, cdEndereco).Tables[0];
        }

        internal void Gravar(int cdEndereco)
        {
            var valores = new object[] { CodigoPessoa, cdEndereco, Cargo, Nome, CPF, RG, email };
            if (CodigoPessoa == int.MinValue)
                CodigoPessoa = Convert.ToInt32(Escalar(@"INSERT INTO pessoa (cd_endereco, cd_cargo, ds_nome, ds_cpf, ds_rg, ds_email)
                    VALUES (@p1, @p2, @p3, @p4, @p5, @p6) RETURNING cd_pessoa", valores));
            else
                Executar("UPDATE pessoa SET cd_endereco = @p1, cd_cargo = @p2, ds_nome = @p3, ds_cpf = @p4, ds_rg = @p5, ds_email = @p6 WHERE cd_pessoa = @p0", valores);

            // Phones are written after the person, so a new person's code is already available. A
            // new phone's code is read back into CodigoTelefone, so a later save of the same
            // object updates that row.
            foreach (clsTelefone telefone in Telefones)
            {
                var tel = new object[] { telefone.CodigoTelefone, CodigoPessoa, telefone.TipoTelefone, telefone.DDD, telefone.DDI, telefone.Telefone };
                if (telefone.CodigoTelefone == int.MinValue)
                    telefone.CodigoTelefone = Convert.ToInt32(Escalar(@"INSERT INTO telefone (cd_pessoa, cd_tipo_telefone, nr_ddd, nr_ddi, nr_telefone)
                        VALUES (@p1, @p2, @p3, @p4, @p5) RETURNING cd_telefone", tel));
                else
                    Executar("UPDATE telefone SET cd_pessoa = @p1, cd_tipo_telefone = @p2, nr_ddd = @p3, nr_ddi = @p4, nr_telefone = @p5 WHERE cd_telefone = @p0", tel);
            }
        }

        /// <summary>Carrega a pessoa e os seus telefones.</summary>
        public void Carregar(int cdPessoa)
        {
            // The second statement loads the person's phones in code order into Tables[1], with
            // the type description from a LEFT JOIN.
            DataSet ds = Consultar(@"SELECT p.*, c.ds_cargo FROM pessoa p LEFT JOIN cargo c ON c.cd_cargo = p.cd_cargo WHERE p.cd_pessoa = @p0;
                SELECT t.*, tt.ds_tipo_telefone FROM telefone t LEFT JOIN tipo_telefone tt ON tt.cd_tipo_telefone = t.cd_tipo_telefone WHERE t.cd_pessoa = @p0 ORDER BY t.cd_telefone", cdPessoa);
            // An unknown person returns without error and leaves the object unchanged.
            if (ds.Tables[0].Rows.Count == 0)
                return;

            DataRow dr = ds.Tables[0].Rows[0];
            CodigoPessoa = cdPessoa;
            Cargo = dr.Field<int?>("cd_cargo") ?? 0;
            // Convert.ToString turns NULL into an empty string, so a person without a matching
            // cargo gets DescricaoCargo "" rather than null.
            DescricaoCargo = Convert.ToString(dr["ds_cargo"]);
            CPF = Convert.ToString(dr["ds_cpf"]);
            RG = Convert.ToString(dr["ds_rg"]);
            email = Convert.ToString(dr["ds_email"]);
            Nome = Convert.ToString(dr["ds_nome"]);
            // The list is replaced, so phones added to this object before loading are dropped;
            // cd_telefone is read as a non-null int.
            Telefones = new ArrayList();
            foreach (DataRow t in ds.Tables[1].Rows)
                Telefones.Add(new clsTelefone
                {
                    CodigoTelefone = t.Field<int>("cd_telefone"),
                    TipoTelefone = t.Field<int?>("cd_tipo_telefone") ?? 0,
                    DescricaoTipoTelefone = Convert.ToString(t["ds_tipo_telefone"]),
                    DDD = t.Field<int?>("nr_ddd") ?? 0,
                    DDI = t.Field<int?>("nr_ddi") ?? 0,
                    Telefone = Convert.ToString(t["nr_telefone"])
                });
        }
    }

    public class clsTelefone : clsBase
    {
        public int CodigoTelefone { get; set; } = int.MinValue;
        public int TipoTelefone { get; set; }
        public string DescricaoTipoTelefone { get; set; }
        public int DDD { get; set; }
        public int DDI { get; set; }
        public string Telefone { get; set; }

        /// <summary>Telefones da pessoa (cd_telefone).</summary>
        public DataTable Pesquisar(int cdPessoa)
        {
            return Consultar("SELECT cd_telefone, nr_ddd, nr_telefone FROM telefone WHERE cd_pessoa = @p0 ORDER BY cd_telefone", cdPessoa).Tables[0];
        }
    }
}
