/*
 * Client payload bound from requests and checked with data annotations. It combines identity
 * documents, tax flags, nested reference models, addresses and account executives, and each
 * property wraps its own private field. Nullable fields let an omitted value stay null, while the
 * plain bool and int fields fall back to false and 0. DtExecutivosConta reshapes the executives
 * list into a DataTable and is kept out of JSON.
 */
using WebApi.Helpers;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.CentroCusto;
using WebApi.Models.ContaContabil;
using WebApi.Models.Endereco;
using WebApi.Models.ExecutivoConta;
using WebApi.Models.Tipos;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;

namespace WebApi.Models.Cliente
{
    public class ClienteM
    {
        private int? cd_cliente;
        private decimal? nr_perc_desconto;
        private string nr_cnpj;
        private string nr_cpf;
        private string ds_razao_social;
        private string ds_nome_fantasia;
        private string nr_inscricao_estadual;
        private TipoClienteModel tipo_cliente;
        private short? ind_tipo_dolar;
        private CondicaoFaturamentoModel condicao_faturamento;
        private RegiaoModel regiao;
        private ContaContabilModel conta_contabil;
        private CentroCustoModel centro_custo;
        private string ds_observacoes;
        private int? cd_usuario;
        private List<EnderecoModel> enderecos;
        private List<ExecutivoContaModel> executivos_conta;
        private Boolean fg_venda_consumo;
        private Boolean fg_nao_contribuinte_icms;
        private int ind_apuracao_fiscal;
        private TipoDocumentoModel tipo_documento;
        private TransportadoraModel v_transportadora;
        private Boolean? fg_frete;
        private bool? fg_restricao_caminhao;

        /// <summary>
        /// The code is nullable so that a request without one binds to null instead of 0.
        /// </summary>
        public int? CdCliente { get => cd_cliente; set => cd_cliente = value; }
        public decimal? DescontoCliente { get => nr_perc_desconto; set => nr_perc_desconto = value; }
        public bool? RestricaoCaminhao { get => fg_restricao_caminhao; set => fg_restricao_caminhao = value; }
        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        /// <summary>
        /// Cpf's validation is tied to the Cnpj property by its name as a string, so renaming Cnpj
        /// also means updating this argument.
        /// </summary>
        [RequiredIfNull("Cnpj", true)]
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }
        [Required(ErrorMessage = "É necessário informar a razão social")]
        public string RazaoSocial { get => ds_razao_social; set => ds_razao_social = value; }
        public string NomeFantasia { get => ds_nome_fantasia; set => ds_nome_fantasia = value; }
        /// <summary>
        /// Required on a string also rejects an empty or whitespace-only value, because empty
        /// strings are not allowed by default.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar a inscrição estadual")]
        public string InscricaoEstadual { get => nr_inscricao_estadual; set => nr_inscricao_estadual = value; }
        /// <summary>
        /// Required on a model object only checks that the object is present.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o tipo do cliente")]
        public TipoClienteModel Tipo { get => tipo_cliente; set => tipo_cliente = value; }
        [Required(ErrorMessage = "É necessário informar a região do cliente")]
        public RegiaoModel Regiao { get => regiao; set => regiao = value; }
        public ContaContabilModel ContaContabil { get => conta_contabil; set => conta_contabil = value; }
        public CentroCustoModel CentroCusto { get => centro_custo; set => centro_custo = value; }
        /// <summary>
        /// Determina como será calculado o faturamento referente ao cliente em questão
        /// </summary>
        public CondicaoFaturamentoModel CondicaoFaturamento { get => condicao_faturamento; set => condicao_faturamento = value; }
        public TipoDocumentoModel TipoDocumento { get => tipo_documento; set => tipo_documento = value; }
        /// <summary>
        /// Propriedade que determina como o cálculo de frente do cliente
        /// </summary>
        /// <para>False: CIF (Frete por conta do remetente)</para>
        /// <para>True: FOB (Frange por conta do destinatário)</para>
        public Boolean? Frete { get => fg_frete; set => fg_frete = value; }
        /// <summary>
        /// Determina a moeda do cliente
        /// <para>Aplicável apenas para clientes exportação</para>
        /// </summary>
        public short? TipoDolar { get => ind_tipo_dolar; set => ind_tipo_dolar = value; }
        /// <summary>
        /// Transportadora do cliente cliente, aplicável caso este seja FOB (Frete fob transportadora cliente)
        /// </summary>
        public TransportadoraModel Transportadora { get => v_transportadora; set => v_transportadora = value; }
        [ListRequired(true)]
        public List<EnderecoModel> Enderecos { get => enderecos; set => enderecos = value; }

        public string Observacao { get => ds_observacoes; set => ds_observacoes = value; }
        /// <summary>
        /// These bool and int values cannot be null, so an omitted field reads as false or 0, and
        /// no annotation can tell that it was missing.
        /// </summary>
        public Boolean NaoContribuinte { get => fg_nao_contribuinte_icms; set => fg_nao_contribuinte_icms = value; }
        public Boolean VendaConsumo { get => fg_venda_consumo; set => fg_venda_consumo = value; }
        public int RegimeApuracaoFiscal { get => ind_apuracao_fiscal; set => ind_apuracao_fiscal = value; }
        /// <summary>
        /// Because the type is int?, Required here rejects a request that leaves out the user.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o usuário que está realizando a operação")]
        public int? CdUsuario { get => cd_usuario; set => cd_usuario = value; }
        [ListRequired(true)]
        public List<ExecutivoContaModel> ExecutivosConta { get => executivos_conta; set => executivos_conta = value; }

        /// <summary>
        /// JsonIgnore keeps this computed table out of JSON output, and the table is rebuilt on
        /// every read.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public DataTable DtExecutivosConta
        {
            get
            {
                DataTable dt = new DataTable();
                // Columns added without a type are string columns, so each code is stored as text.
                dt.Columns.Add("cd_executivo_conta");
                dt.Columns.Add("nr_perc_comissao");
                // A null executives list yields a table with both columns and no rows.
                foreach (ExecutivoContaModel exec in executivos_conta ?? Enumerable.Empty<ExecutivoContaModel>())
                {
                    // The commission column always gets an empty string, so executives 5 and 9
                    // give the rows ("5", "") and ("9", "").
                    dt.Rows.Add(exec.CdExecutivoConta, string.Empty);
                }
                return dt;
            }
        }
    }
}
