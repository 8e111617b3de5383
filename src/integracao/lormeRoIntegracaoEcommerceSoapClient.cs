/*
 * Typed WCF client bound to the endpoint configuration named lormeRoIntegracaoEcommerceSoap.
 * IntegracaoPDF passes its four arguments unchanged through the channel and returns the service's
 * string.
 */
namespace WebApi.integracao
{
    /// <summary>Cliente do serviço SOAP lormeRoIntegracaoEcommerce (endpoint "lormeRoIntegracaoEcommerceSoap" no Web.config).</summary>
    public partial class lormeRoIntegracaoEcommerceSoapClient : System.ServiceModel.ClientBase<lormeRoIntegracaoEcommerceSoap>
    {
        public lormeRoIntegracaoEcommerceSoapClient() : base("lormeRoIntegracaoEcommerceSoap")
        {
        }

        public string IntegracaoPDF(string token, int codigopedido, int codigoEmpresa, string Usuario)
        {
            return Channel.IntegracaoPDF(token, codigopedido, codigoEmpresa, Usuario);
        }
    }
}
