using System.Collections;
using System.Data;

namespace egestao.Negocio
{
    public class clsCliente : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public string RazaoSocial { get; set; }
        public string CPF { get; set; }
        public ArrayList Endereco { get; set; } = new ArrayList();

        /// <summary>
        /// Um cliente: [0] o cliente; [1] o tipo do cliente; [2] os endereços; [3] os executivos de conta.
        /// Sem código, busca pelo CNPJ ou CPF.
        /// </summary>
        public DataSet Pesquisar(int cdCliente, string razaoSocial, string nomeFantasia, string inscricaoEstadual, string cnpj, string cpf, int cdExecutivoConta, bool somenteBloqueados)
        {
            return Consultar(@"CREATE TEMP TABLE IF NOT EXISTS pesquisa_cliente (cd_cliente int); TRUNCATE pesquisa_cliente;
                INSERT INTO pesquisa_cliente SELECT c.cd_cliente FROM cliente c
                WHERE (@p0::int IS NULL OR c.cd_cliente = @p0) AND (coalesce(@p1, '') = '' OR c.ds_razao_social ILIKE '%' || @p1 || '%')
                  AND (coalesce(@p2, '') = '' OR c.ds_nome_fantasia ILIKE '%' || @p2 || '%') AND (coalesce(@p3, '') = '' OR c.nr_inscricao_estadual = @p3)
                  AND (coalesce(@p4, '') = '' OR c.nr_cnpj = @p4) AND (coalesce(@p5, '') = '' OR c.nr_cpf = @p5)
                  AND (@p6::int IS NULL OR EXISTS (SELECT 1 FROM cliente_executivo_conta e WHERE e.cd_cliente = c.cd_cliente AND e.cd_executivo_conta = @p6))
                  AND (NOT @p7 OR c.fg_bloqueado)
                ORDER BY c.cd_cliente LIMIT 1;
                SELECT c.* FROM cliente c JOIN pesquisa_cliente p ON p.cd_cliente = c.cd_cliente;
                SELECT t.* FROM cliente c JOIN pesquisa_cliente p ON p.cd_cliente = c.cd_cliente JOIN tipo_cliente t ON t.cd_tipo_cliente = c.cd_tipo_cliente;
                SELECT e.cd_endereco FROM endereco e JOIN pesquisa_cliente p ON p.cd_cliente = e.cd_cliente ORDER BY e.cd_endereco;
                SELECT x.ds_nome, x.cd_executivo_conta, x.ds_email, e.nr_perc_comissao FROM cliente_executivo_conta e JOIN pesquisa_cliente p ON p.cd_cliente = e.cd_cliente
                    JOIN executivo_conta x ON x.cd_executivo_conta = e.cd_executivo_conta ORDER BY x.cd_executivo_conta",
                cdCliente, razaoSocial, nomeFantasia, inscricaoEstadual, cnpj, cpf, cdExecutivoConta, somenteBloqueados);
        }
    }
}
