using egestao.Paginas.Externo;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace WebApi.Models
{
    /// <summary>
    /// Responsável em armazenar as informações referentes ao log
    /// </summary>
    public class Log
    {
        #region Variáveis Privadas

        /// <summary>
        /// Token, CdEmpresaAdmin, CodigoRetorno, both descriptions and CodigoItem carry no
        /// Required. They may arrive null, or as 0 in the case of CdEmpresaAdmin.
        /// </summary>
        private string _token;
        private string _nomeServico;
        private int _cdEmpresaAdmin;
        /// <summary>
        /// Tipo and DataOcorrencia are value types. An omitted value binds as 0 or
        /// DateTime.MinValue and still satisfies Required.
        /// </summary>
        private int _tipo;
        private DateTime _dataOcorrencia;
        private string _tituloLog;
        /// <summary>
        /// This CodigoRetorno is a string, unlike the short CodigoRetorno of FinanceiroModel.
        /// </summary>
        private string _codigoRetorno;
        private string _descricaoRetorno;
        private string _descricaoDetalhada;
        private string _codigoItem;

        #endregion

        #region Propriedades Publicas

        /// <summary>
        /// Token de acesso do log
        /// </summary>
        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }

        /// <summary>
        /// Nome da aplicação armazenada no eGestão que realizar a operação
        /// </summary>
        [Required(ErrorMessage = "O nome do serviço deve ser informado")]
        public string NomeServico
        {
            get { return _nomeServico; }
            set { _nomeServico = value; }
        }

        /// <summary>
        /// Código da empresa da aplicação relacionada a empresa da prefeitura
        /// </summary>
        public int CdEmpresaAdmin
        {
            get { return _cdEmpresaAdmin; }
            set { _cdEmpresaAdmin = value; }
        }

        /// <summary>
        /// Tipo da operação realizada
        /// </summary>
        [Required(ErrorMessage = "O tipo do serviço deve ser informado")]
        public int Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        /// <summary>
        /// Data da ocorrência da operação
        /// </summary>
        [Required(ErrorMessage = "A data de ocorrência deve ser informada")]
        public DateTime DataOcorrencia
        {
            get { return _dataOcorrencia; }
            set { _dataOcorrencia = value; }
        }

        /// <summary>
        /// Título do log a ser armazenado
        /// </summary>
        [Required(ErrorMessage = "O título do log deve ser informado")]
        public string TituloLog
        {
            get { return _tituloLog; }
            set { _tituloLog = value; }
        }

        /// <summary>
        /// Código de retorno da operação
        /// </summary>
        public string CodigoRetorno
        {
            get { return _codigoRetorno; }
            set { _codigoRetorno = value; }
        }

        /// <summary>
        /// Descrição do retorno da operação
        /// </summary>
        public string DescricaoRetorno
        {
            get { return _descricaoRetorno; }
            set { _descricaoRetorno = value; }
        }

        /// <summary>
        /// Descrição detalhada da operação
        /// </summary>
        public string DescricaoDetalhada
        {
            get { return _descricaoDetalhada; }
            set { _descricaoDetalhada = value; }
        }

        /// <summary>
        /// Código do item
        /// </summary>
        public string CodigoItem
        {
            get { return _codigoItem; }
            set { _codigoItem = value; }
        }

        #endregion

        /// <summary>
        /// A new eGestaoIntegracaoSystax is built with every Log, including each one created by
        /// model binding.
        /// </summary>
        eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();
    }
}
