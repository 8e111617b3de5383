namespace egestao.Negocio
{
    public class clsDominioBanco : clsBase
    {
        /// <summary>Próximo nosso número do banco de cobrança: o convênio seguido da sequência de 10 dígitos.</summary>
        public string GeraNossoNumero(int codigoBanco)
        {
            return (string)Escalar(@"UPDATE banco SET nr_ultimo_nosso_numero = nr_ultimo_nosso_numero + 1 WHERE cd_banco = @p0
                RETURNING coalesce(nr_convenio, '') || lpad(nr_ultimo_nosso_numero::text, 10, '0')", codigoBanco);
        }
    }
}
