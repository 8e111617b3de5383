using System;

namespace egestao.Negocio
{
    public class clsNotaFiscalEletronica : clsBase
    {
        public enum Situacao { Nfe_Pendente = 1, Nfe_Autorizado = 2, Nfe_Cancelado = 3 }

        public enum Tipo { NFe, NFCe, NFSe }

        public bool XmlAssinado { get; set; }
        public int TipoEmissao { get; set; }
        public Situacao CodigoNotaFiscalEletronicaSituacao { get; set; } = Situacao.Nfe_Pendente;
        public Tipo CodigoNotaFiscalEletronicaTipo { get; set; }
        public bool NFEntrada { get; set; }
        public string ChaveAcesso { get; set; }
        public int CodigoEmpresaAdmin { get; set; }
        public string Xml { get; set; }

        /// <summary>Grava a nota e devolve o seu código.</summary>
        public int Inserir()
        {
            return Convert.ToInt32(Escalar(@"INSERT INTO nota_fiscal_eletronica (cd_empresa_admin, ds_chave_acesso, ds_xml, fg_xml_assinado, ind_tipo_emissao, ind_situacao, ind_tipo, fg_entrada)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7) RETURNING cd_nota_fiscal_eletronica",
                CodigoEmpresaAdmin, ChaveAcesso, Xml, XmlAssinado, TipoEmissao, (int)CodigoNotaFiscalEletronicaSituacao, (int)CodigoNotaFiscalEletronicaTipo, NFEntrada));
        }
    }

    public class clsFaturamento : clsBase
    {
        /// <summary>Guarda o XML de uma nota (entrada = 1, saída = 0).</summary>
        public void GravaXML(string xml, int entrada)
        {
            Executar("INSERT INTO faturamento_xml (ds_xml, fg_entrada) VALUES (@p0, @p1)", xml, entrada == 1);
        }
    }
}
