namespace WebApi.integracao {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://localhost/lormero.paginas/Externo/", ConfigurationName="integracao.lormeRoIntegracaoEcommerceSoap")]
    public interface lormeRoIntegracaoEcommerceSoap
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceImportaPedido", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void IntegracaoEcommerceImportaPedido(string token, int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceImportaPedido", ReplyAction="*")]
        System.Threading.Tasks.Task IntegracaoEcommerceImportaPedidoAsync(string token, int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoPDF", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoPDF(string token, int codigopedido, int codigoEmpresa, string Usuario);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoPDF", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoPDFAsync(string token, int codigopedido, int codigoEmpresa, string Usuario);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceAtualizaProduto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void IntegracaoEcommerceAtualizaProduto(string token, int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceAtualizaProduto", ReplyAction="*")]
        System.Threading.Tasks.Task IntegracaoEcommerceAtualizaProdutoAsync(string token, int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceAtualizaEstoque", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void IntegracaoEcommerceAtualizaEstoque(string token, int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceAtualizaEstoque", ReplyAction="*")]
        System.Threading.Tasks.Task IntegracaoEcommerceAtualizaEstoqueAsync(string token, int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/ImportarPedidoVendaGeral", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void ImportarPedidoVendaGeral(int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/ImportarPedidoVendaGeral", ReplyAction="*")]
        System.Threading.Tasks.Task ImportarPedidoVendaGeralAsync(int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/Carregar", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet Carregar(string token, int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/Carregar", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> CarregarAsync(string token, int codigoEmpresaAdmin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceImportaCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceImportaCliente(string token, string codigoSeguranca, string xmlCliente, int tipoOperacao);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceImportaCliente", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceImportaClienteAsync(string token, string codigoSeguranca, string xmlCliente, int tipoOperacao);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaValorCredito", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceConsultaValorCredito(string token, string codigoSeguranca, string cpf, int codigoCliente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaValorCredito", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceConsultaValorCreditoAsync(string token, string codigoSeguranca, string cpf, int codigoCliente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaProduto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceConsultaProduto(string token, string codigoSeguranca, string codigoProduto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaProduto", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceConsultaProdutoAsync(string token, string codigoSeguranca, string codigoProduto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaPrecoProduto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceConsultaPrecoProduto(string token, string codigoSeguranca, string codigoProduto, string codigoLoja);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaPrecoProduto", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceConsultaPrecoProdutoAsync(string token, string codigoSeguranca, string codigoProduto, string codigoLoja);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaCliente", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceConsultaCliente(string token, string codigoSeguranca, string cpf);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaCliente", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceConsultaClienteAsync(string token, string codigoSeguranca, string cpf);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaEstoquePontual", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceConsultaEstoquePontual(string token, string codigoSeguranca, string xmlProdutos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaEstoquePontual", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceConsultaEstoquePontualAsync(string token, string codigoSeguranca, string xmlProdutos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaTracking", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceConsultaTracking(string token, string codigoSeguranca, int codigoPedido, System.DateTime dataInicio, System.DateTime dataFinal);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaTracking", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceConsultaTrackingAsync(string token, string codigoSeguranca, int codigoPedido, System.DateTime dataInicio, System.DateTime dataFinal);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaVoucher", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceConsultaVoucher(string token, string codigoSeguranca, string voucher);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceConsultaVoucher", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceConsultaVoucherAsync(string token, string codigoSeguranca, string voucher);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceImportaPedidoVendaPNR", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceImportaPedidoVendaPNR(string token, string codigoSeguranca, string xmlPedido);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceImportaPedidoVendaPNR", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceImportaPedidoVendaPNRAsync(string token, string codigoSeguranca, string xmlPedido);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceCancelaPedidoVenda", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceCancelaPedidoVenda(string token, string codigoSeguranca, int codigoPedido);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceCancelaPedidoVenda", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceCancelaPedidoVendaAsync(string token, string codigoSeguranca, int codigoPedido);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceImportaPedidoVendaNorraBex", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IntegracaoEcommerceImportaPedidoVendaNorraBex(string token, string codigoSeguranca, string xmlPedido);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/IntegracaoEcommerceImportaPedidoVendaNorraBex", ReplyAction="*")]
        System.Threading.Tasks.Task<string> IntegracaoEcommerceImportaPedidoVendaNorraBexAsync(string token, string codigoSeguranca, string xmlPedido);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/Retorno", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Retorno(string token, int codigo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/Retorno", ReplyAction="*")]
        System.Threading.Tasks.Task<string> RetornoAsync(string token, int codigo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/ImportProdutosMeli", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool ImportProdutosMeli();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/ImportProdutosMeli", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> ImportProdutosMeliAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/RefreshTokenMeli", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool RefreshTokenMeli();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/RefreshTokenMeli", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> RefreshTokenMeliAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/RefreshTokenShopee", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool RefreshTokenShopee();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://localhost/lormero.paginas/Externo/RefreshTokenShopee", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> RefreshTokenShopeeAsync();
    }
}
