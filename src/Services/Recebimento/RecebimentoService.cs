/*
 * Handles receiving for a company: storing a signed electronic invoice XML, and recording an entry
 * order for goods held on behalf of a client. Each public method first puts the company's
 * connection string into the session, then calls the business layer. On success it returns an
 * anonymous object with Status, Message and the new key; otherwise it returns the Response.
 * InserirOrdemEntrada checks the input, fills in missing CFOPs, confirms the inventory, maps the
 * order through BindOrdemEntrada and inserts it. Exceptions are logged under SERVICO, and their
 * text is appended to the reply message.
 */
using egestao.Negocio;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.MateriasPrimas;
using WebApi.Models.Produtos;
using WebApi.Models.OrdemDeEntrada;
using WebApi.Models.Recebimento;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Recebimento
{
    public class RecebimentoService : egestao.Ipadraopagina, IRecebimentoService
    {

        /// <summary>
        /// Service name passed to Methods.RegistraExecption for every error logged here.
        /// </summary>
        private const string SERVICO = "Recebimento";

        /// <summary>
        /// Values are passed to PesquisaInventarioEspecifico to pick which inventory type to
        /// search.
        /// </summary>
        private enum TipoInventario
        {
            PropriedadeTerceiroMinhaPosse = 1,
        }

        public object EnviarXml(int cdEmpresa, EnvioXmlModel model)
        {
            var response = new Response();

            try
            {
                // Runs before the NfeManager call, the same first step as in InserirOrdemEntrada.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cdNf = NfeManager.IncluirNotaFiscalEletronicaAssinada(cdEmpresa, model.NfXML, true);

                // Success depends only on whether a key came back; a null key falls through and
                // returns the plain Response with the failure message.
                response.Status = cdNf.HasValue;
                response.Message = response.Status ? "Nota fiscal enviada" : "Algo deu errado ao enviar a nota fiscal";

                if (response.Status)
                    return new {
                        response.Status,
                        response.Message,
                        CdNotaFiscalEletronica = cdNf
                    };
            }
            catch (Exception ex)
            {
                var message = "Um erro ocorreu durante o envio da nota fiscal";
                Methods.RegistraExecption(SERVICO, message, System.Reflection.MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = message + " - " + ex.Message;
            }
            return response;
        }

        public object InserirOrdemEntrada(int cdEmpresa, OrdemEntrada o)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // A null ContaContabil makes the left side null, and "?? true" then throws, so a
                // missing object and a missing code are rejected alike; the next three checks work
                // the same way.
                if (!o.ContaContabil?.CdContaContabil.HasValue ?? true)
                    throw new ArgumentException("O código da conta contábil deve ser informado");
                if (!o.PrazoFaturamento?.CdCondicaoFaturamento.HasValue ?? true)
                    throw new ArgumentException("O código da condição de faturamento deve ser informado");
                if (!o.Cliente?.CdCliente.HasValue ?? true)
                    throw new ArgumentException("O código do cliente deve ser informado");
                if (!o.Inventario?.CdInventario.HasValue ?? true)
                    throw new ArgumentException("O código do inventário deve ser informado");
                // Rejects only when both lists are null or empty; one item in either list is
                // enough.
                if ((o.Produtos?.Count ?? 0) <= 0 && (o.MateriasPrimas?.Count ?? 0) <= 0)
                    throw new ArgumentException("Pelo menos um produto ou matéria prima deve ser informado");

                // Takes cd_operacao_fiscal from the first row whose ds_codigo_operacao_fiscal is
                // not null. With no such row the default is null, and items without a CFOP stay
                // without one.
                var cfopPadrao = new clsOperacaoFiscal().Pesquisar().Tables[0].AsEnumerable().Where(c => c.GetValue<string>("ds_codigo_operacao_fiscal") != null).FirstOrDefault()?.GetValue<int?>("cd_operacao_fiscal");

                // Only items lacking a CFOP get the default; explicit values are kept.
                o.Produtos?.ForEach(p => { if (!p.CdCfop.HasValue) p.CdCfop = cfopPadrao; });
                o.MateriasPrimas?.ForEach(mp => { if (!mp.CdCfop.HasValue) mp.CdCfop = cfopPadrao; });

                var dsInventario = new clsDominioBase(clsDominioBase.Tipodominio.Tiposinventarios).PesquisaInventarioEspecifico((int)TipoInventario.PropriedadeTerceiroMinhaPosse);
                // True only if one row of that inventory type matches both the requested inventory
                // and the client; a null DataSet counts as false.
                var success = dsInventario?.Tables[0].AsEnumerable().Any(r => r.GetValue<int>("cd_inventario") == o.Inventario?.CdInventario && r.GetValue<int>("cd_cliente") == o.Cliente?.CdCliente) ?? false;
                if (!success)
                    throw new ArgumentException("O inventário informado deve ser do tipo 'Propriedade de terceiros em minha posse' e deve estar vinculado ao cliente. Favor, verifique.");

                var pedidoCompra = BindOrdemEntrada(o);
                // A null CdUsuario throws here, and the catch block reports it as an error.
                var cd = pedidoCompra.Inserir(o.CdUsuario.Value);
                // int.MinValue from Inserir marks a failed insert.
                response.Status = cd != int.MinValue;
                response.Message = response.Status ? "Ordem de entrada cadastrada" : "Não foi possível cadastrar a ordem de entrada";
                if (cd != int.MinValue)
                    return new
                    {
                        response.Status,
                        response.Message,
                        CdRegistro = cd
                    };

            }
            catch (Exception ex)
            {
                var message = "Um erro ocorreu durante o cadastro da ordem de entrada";
                Methods.RegistraExecption(SERVICO, message, System.Reflection.MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = message + " - " + ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Maps the request onto a clsPedidoCompra. Missing values become sentinels: int.MinValue,
        /// DateTime.MinValue or zero.
        /// </summary>
        private clsPedidoCompra BindOrdemEntrada(OrdemEntrada o)
        {
            // Only the first address is used, along with its first person and that person's first
            // contact; missing ones give int.MinValue codes.
            var endereco = o.Cliente?.Enderecos?.FirstOrDefault();
            var pessoa = endereco?.Pessoas?.FirstOrDefault();
            var newOrdemEntrada = new clsPedidoCompra()
            {
                CodigoPedidoCompra = o.CdOrdemEntrada ?? int.MinValue,
                Tipo = 1,
                CodigoCliente = o.Cliente?.CdCliente ?? int.MinValue,
                CodigoEndereco = endereco?.CdEndereco ?? int.MinValue,
                CodigoPessoa = pessoa?.CdPessoa ?? int.MinValue,
                CodigoTelefone = pessoa?.Contatos?.FirstOrDefault()?.CdContato ?? int.MinValue,
                CodigoContaContabil = o.ContaContabil?.CdContaContabil ?? int.MinValue,
                Data = o.DtPedido ?? DateTime.MinValue,
                CodigoInventarioDestino = o.Inventario?.CdInventario ?? int.MinValue,
                CondicaoFaturamento = o.PrazoFaturamento?.CdCondicaoFaturamento ?? int.MinValue,
                ValorDolar = o.ValorDolar ?? decimal.Zero,
                TipoDolar = o.TipoDolar ?? 0,
                Produto = o.DataTableProdutos,
                MateriaPrima = o.DataTableMateriasPrimas,
                UsuarioResponsavel = o.CdUsuario ?? int.MinValue,
            };

            return newOrdemEntrada;
        }
    }
}
