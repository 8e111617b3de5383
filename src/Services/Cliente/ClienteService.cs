/*
 * Handles customer operations: insert, update, lookup by code or CPF/CNPJ, a paged search, and a
 * taxpayer-registration lookup by CNPJ and UF. It translates between the ClienteM/EnderecoModel
 * models and the egestao.Negocio business objects. Every public method first stores the company's
 * connection string in the session key "v_connectionstring", and that must happen before any
 * business object is used. Insert, update and both customer searches catch exceptions, log them
 * through Methods.RegistraExecption and return a Response. On success they instead return an
 * anonymous object with Status, Message and either cd or Data. Writes go through BindclsCliente;
 * reads rebuild addresses, persons and phone contacts from the returned DataSets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Xml;
using WebApi.Helpers;
using WebApi.Models.Cliente;
using WebApi.Models.Endereco;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Tipos;

namespace WebApi.Services.Cliente
{
	public class ClienteService : egestao.Ipadraopagina, IClienteService
	{
		/// <summary>
		/// Passed as the service name to every Methods.RegistraExecption call in this class.
		/// </summary>
		private const string SERVICO = "Cliente";

		/// <summary>
		/// Returns { Status, Message, cd } with the new code on success, or a Response whose Status
		/// stays unset when InserirBack returns 0 or an exception is caught and logged.
		/// </summary>
		public object InserirCliente(int cdEmpresa, ClienteM cliente)
		{
			var response = new Response();

			try
			{
				HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

				// Set to 0 before binding, so BindclsCliente copies 0 and any TipoDolar sent by
				// the caller is ignored on insert.
				cliente.TipoDolar = 0;

				var clienteNegocio = BindclsCliente(cliente);
				// Overwrites whatever condition BindclsCliente copied from the model with the
				// company default; .Value throws if the default has no code, and the catch below
				// turns that into an error message.
				clienteNegocio.CondicaoFaturamento = Methods.BuscarCondicaoFaturamentoPadrao(cdEmpresa).CdCondicaoFaturamento.Value;

				var cd = clienteNegocio.InserirBack();

				// InserirBack's result is the new customer code, and 0 is taken as failure.
				response.Status = cd != 0;
				response.Message = response.Status ? "Cliente cadastrado com sucesso!" : "Não foi possível cadastrar o cliente";

				if (response.Status) return new { response.Status, response.Message, cd };
			}
			catch (Exception e)
			{
				var msgErro = "Um erro ocorreu durante o cadastro do cliente";

				Methods.RegistraExecption(SERVICO, msgErro, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
				response.Message = msgErro + " - " + e.Message;
			}

			return response;
		}

		/// <summary>
		/// Updates an existing customer and always returns a Response, with Status true only when
		/// Alterar completed without throwing.
		/// </summary>
		public object AlterarCliente(int cdEmpresa, ClienteM cliente)
		{
			var response = new Response();

			try
			{
				// These three checks make the code, billing condition and dollar type mandatory on
				// update, where BindclsCliente would otherwise fall back to clsCliente's own
				// values. The ArgumentExceptions are caught below and reported in Message.
				if (!cliente.CdCliente.HasValue)
					throw new ArgumentException("O código do cliente não pode ser nulo");

				if (!(cliente.CondicaoFaturamento?.CdCondicaoFaturamento).HasValue)
					throw new ArgumentException("O código de condição de faturamento não pode ser nulo");
				
				if (!cliente.TipoDolar.HasValue)
					throw new ArgumentException("O código de tipo de dolar não pode ser nulo");

				HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

				var clienteNegocio = BindclsCliente(cliente);
				// BindclsCliente never sets Codigo, so it is assigned here before Alterar; that
				// code is the only identifier copied onto the object.
				clienteNegocio.Codigo = cliente.CdCliente.Value;

				clienteNegocio.Alterar();

				response.Status = true;
				response.Message = "Alteração realizada com sucesso";
			}
			catch (Exception e)
			{
				var msgErro = "Um erro ocorreu durante a alteração do cliente";

				Methods.RegistraExecption(SERVICO, msgErro, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
				response.Message = msgErro + " - " + e.Message;
			}

			return response;
		}
		/// <summary>
		/// Two separate try blocks let the message tell a failed query apart from a failed parse of
		/// its answer. Neither failure is logged, and the input check below throws to the caller
		/// instead of returning a Response.
		/// </summary>
		public object BuscaSintegra(int cdempresa, string CNPJ, string UF)
		{
			var response = new Response();

			if (UF == null || CNPJ == null)
				throw new ArgumentException("O CNPJ e a UF para pesquisa devem ser informados");

			HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdempresa);

			var strRetornoConsCad = string.Empty;
			var objNFE = new egestao.Negocio.clsNotaFiscalEletronica();

			try
			{
				// The result is the raw XML text of the consultation, which
				// carregaConsultaCadastro parses.
				strRetornoConsCad = objNFE.ConsultaContribuinte(cdempresa, string.Empty, CNPJ, string.Empty, 1, UF);
			}
			catch (Exception ex)
			{
				response.Status = false;
				response.Message = "Falha consultando cadastro: " + ex.Message;

				return response;
			}

			ConsultaCadastroModel cons;

			try
			{
				cons = carregaConsultaCadastro(strRetornoConsCad);

				response.Status = true;
				response.Message = "Consulta efetuada com sucesso";
			}
			catch (Exception ex)
			{
				response.Status = false;
				response.Message = "Falha consultando cadastro, montando estrutura de retorno: " + ex.Message;

				return response;
			}

			// On success the parsed model is returned under Data alongside Status and Message.
			return new { response.Status, response.Message, Data = cons };
		}

		/// <summary>
		/// Parses the consultation XML into a ConsultaCadastroModel, or throws an Exception whose
		/// message is the xMotivo text when cStat is not "111". BuscaSintegra appends that text to
		/// its failure message.
		/// </summary>
		private ConsultaCadastroModel carregaConsultaCadastro(string strRetornoConsCad)
		{
			var cons = new ConsultaCadastroModel();
			// A null XmlResolver keeps LoadXml from fetching any external resource referenced by
			// the document.
			var xmlDoc = new XmlDocument { XmlResolver = null };
			var strNomeCli = string.Empty;

			xmlDoc.LoadXml(strRetornoConsCad);

			var nav = xmlDoc.CreateNavigator();
			var xmlNSMgr = new XmlNamespaceManager(nav.NameTable);

			// All elements sit in this namespace, so every XPath below needs the "nfe" prefix to
			// match anything.
			xmlNSMgr.AddNamespace("nfe", "http://www.portalfiscal.inf.br/nfe");

			var nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:cStat", xmlNSMgr);

			// An XPathNodeIterator must be advanced with MoveNext before Current points at the
			// selected node; each read below repeats this Select/MoveNext/Current pattern.
			nodeSel.MoveNext();

			if (nodeSel.Current.Value == "111")
			{
				nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:IE", xmlNSMgr);
				nodeSel.MoveNext();
				cons.InscricaoEstadual = nodeSel.Current.Value;

				nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:CNPJ", xmlNSMgr);
				nodeSel.MoveNext();
				cons.Cnpj = nodeSel.Current.Value;

				nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:xNome", xmlNSMgr);
				nodeSel.MoveNext();
				strNomeCli = nodeSel.Current.Value;

				// The answer carries one name, so it fills both the legal name and the trade name.
				cons.RazaoSocial = cons.NomeFantasia = strNomeCli;

				// dIniAtiv is optional and is read only when present; Convert.ToDateTime parses it
				// with the current culture.
				if (nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:dIniAtiv", xmlNSMgr).Count > 0)
				{
					nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:dIniAtiv", xmlNSMgr);
					nodeSel.MoveNext();
					cons.DataEmpresa = Convert.ToDateTime(nodeSel.Current.Value);
				}

				nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:xRegApur", xmlNSMgr);
				nodeSel.MoveNext();
				// Maps to 0 only when the upper-cased text starts with "NORMAL". For example,
				// "Normal - Regime Periódico" gives 0, while "SIMPLES NACIONAL" or "Regime normal"
				// (index 7) give 2.
				cons.RegimeApuracaoFiscal = nodeSel.Current.Value.ToUpper().IndexOf("NORMAL") == 0 ? 0 : 2;

				cons.Endereco = new EnderecoModel();

				// Without an xLgr element the model keeps an empty EnderecoModel and is returned
				// as is.
				if (nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xLgr", xmlNSMgr).Count > 0)
				{
					// int.MinValue marks the address as not yet stored, the same marker used
					// throughout this class for absent codes.
					cons.Endereco.CdEndereco = int.MinValue;

					nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xLgr", xmlNSMgr);
					nodeSel.MoveNext();
					cons.Endereco.Endereco = nodeSel.Current.Value;

					nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:nro", xmlNSMgr);
					nodeSel.MoveNext();
					cons.Endereco.Numero = nodeSel.Current.Value;

					// xCpl is optional; when absent, Complemento is set to an empty string instead
					// of staying null.
					if (nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xCpl", xmlNSMgr).Count > 0)
					{
						nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xCpl", xmlNSMgr);
						nodeSel.MoveNext();
						cons.Endereco.Complemento = nodeSel.Current.Value;
					}
					else cons.Endereco.Complemento = string.Empty;

					nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:CEP", xmlNSMgr);
					nodeSel.MoveNext();
					cons.Endereco.Cep = nodeSel.Current.Value;

					nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xBairro", xmlNSMgr);
					nodeSel.MoveNext();
					cons.Endereco.Bairro = nodeSel.Current.Value;

					// UF is read from infCons, not from the address element. Enum.Parse throws
					// unless the text matches a UF member name.
					nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:UF", xmlNSMgr);
					nodeSel.MoveNext();
					cons.Endereco.UF = (UF)Enum.Parse(typeof(UF), nodeSel.Current.Value);

					nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xMun", xmlNSMgr);
					nodeSel.MoveNext();
					cons.Endereco.Cidade = nodeSel.Current.Value;

					return cons;
				}
				else
				{
					return cons;
				}
			}

			nodeSel = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:xMotivo", xmlNSMgr);
			nodeSel.MoveNext();
			throw new Exception(nodeSel.Current.Value);
		}

		/// <summary>
		/// Finds one customer by code or by document, then fills executives, carrier and addresses
		/// with their persons and phone contacts.
		/// </summary>
		public object BuscarCliente(int cdEmpresa, int? cdCliente, string documento)
		{
			var response = new Response();

			try
			{
				if (!cdCliente.HasValue && documento == null)
					throw new ArgumentException("O código do cliente ou documento - CPF ou CNPJ, devem ser informados");

				HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

				var cnpj = string.Empty;
				var cpf = string.Empty;

				if (documento != null)
				{
					// Length is checked on the trimmed text, but the untrimmed value is what goes
					// to the search. For example, "12345678000199" (14) searches by CNPJ,
					// "12345678901" (11) by CPF, and 12 characters throws.
					if (documento?.Trim().Length == 14) cnpj = documento;
					else if (documento?.Trim().Length == 11) cpf = documento;
					else throw new ArgumentException("CPF ou CNPJ informados não contém 11 ou 14 dígitos.");
				}

				// int.MinValue stands for no code when only a document was given.
				var ds = new egestao.Negocio.clsCliente().Pesquisar(cdCliente ?? int.MinValue, null, null, null, cnpj, cpf, int.MinValue, false);
				var dt = ds.Tables[0];

				var cliente = Methods.DataTableToSingleObject<ClienteM>(dt, true);

				// When the match came from a document, the customer is read again by its code with
				// empty documents. The DataSet whose tables 2 and 3 are used below then comes from
				// that lookup by code.
				if (cliente?.CdCliente != null && (cnpj != string.Empty || cpf != string.Empty))
				{
					ds = new egestao.Negocio.clsCliente().Pesquisar(cliente.CdCliente.Value, null, null, null, string.Empty, string.Empty, int.MinValue, false);

					dt = ds.Tables[0];
					cliente = Methods.DataTableToSingleObject<ClienteM>(dt, true);
				}

				var tbEnderecos = ds.Tables[2];
				var tbExecContas = ds.Tables[3];

				if (tbExecContas != null)
				{
					// The column is renamed before the table is mapped into ExecutivoContaModel;
					// BuscarClientes performs the same rename.
					if (tbExecContas.Columns.Contains("ds_nome"))
						tbExecContas.Columns["ds_nome"].ColumnName = "ds_nome_executivo_conta";
				}

				if (cliente != null)
				{
					cliente.ExecutivosConta = Methods.DataTableToList<Models.ExecutivoConta.ExecutivoContaModel>(tbExecContas, false);

					// The carrier is reloaded in full only when it has a real code, not null or
					// the int.MinValue marker.
					if (cliente?.Transportadora?.CodigoTransportadora != null && cliente.Transportadora.CodigoTransportadora != int.MinValue)
						cliente.Transportadora = Transportadora.TransportadoraService.BindTransportadora(cliente.Transportadora.CodigoTransportadora);

					// Each address row costs one Selecionar call and each of its persons one
					// Carregar call.
					cliente.Enderecos = tbEnderecos.AsEnumerable().Select(row =>
					{
						var cdEndereco = row.GetValue<int>("cd_endereco");
						EnderecoModel end = null;
						var tbEndereco = new egestao.Negocio.clsEndereco { Codigo = cdEndereco }.Selecionar();

						// Only a result with exactly two tables (address, then its persons) is
						// mapped; otherwise the list gets a null entry for that row.
						if (tbEndereco.Tables.Count == 2)
						{
							end = Methods.DataTableToSingleObject<EnderecoModel>(tbEndereco.Tables[0]);

							if (end != null)
							{
								end.Pessoas = tbEndereco.Tables[1].AsEnumerable().Select(rowPessoa =>
								{
									var idPessoa = rowPessoa.GetValue<int>("cd_pessoa");
									var pessoa = new egestao.Negocio.clsPessoa { CodigoPessoa = idPessoa };
									pessoa.Carregar(idPessoa);

									return new Pessoa
									{
										CdPessoa = idPessoa,
										Cargo = new CargoModel { CdCargo = pessoa.Cargo, Cargo = pessoa.DescricaoCargo },
										Cpf = pessoa.CPF,
										Rg = pessoa.RG,
										Email = pessoa.email,
										Nome = pessoa.Nome,
										Contatos = pessoa.Telefones
														.Cast<egestao.Negocio.clsTelefone>()
														.Select(t => new Contato
														{
															CdContato = t.CodigoTelefone,
															Ddd = t.DDD,
															Ddi = t.DDI,
															Telefone = t.Telefone,
															Tipo = new TipoTelefoneModel
															{
																CdTipoTelefone = t.TipoTelefone,
																TipoTelefone = t.DescricaoTipoTelefone
															}
														}).ToList()
									};
								}).ToList();
							}
						}

						return end;
					}).ToList();

				}

				// Status depends only on a customer having been mapped; a not-found result returns
				// the plain Response.
				response.Status = cliente != null;
				response.Message = response.Status ? "Cliente encontrado" : "Cliente não encontrado";

				if (response.Status) return new { response.Status, response.Message, Data = cliente };
			}
			catch (Exception e)
			{
				var msgErro = "Um erro ocorreu durante a busca do cliente";

				Methods.RegistraExecption(SERVICO, msgErro, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
				response.Message = msgErro + " - " + e.Message;
			}

			return response;
		}

		/// <summary>
		/// Pages through customers filtered by the fields of cliente. A null cliente passes null
		/// filters, and the first executive's code filters by executive when present.
		/// </summary>
		public object BuscarClientes(int cdEmpresa, int pageCount, int pageNumber, ClienteM cliente)
		{
			var response = new Response();

			try
			{
				HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

				var objCliente = new egestao.Negocio.clsCliente();

				var ds = objCliente.Pesquisar(
					cliente?.RazaoSocial,
					cliente?.NomeFantasia,
					null,
					cliente?.Cpf,
					cliente?.Cnpj,
					int.MinValue,
					false, cliente?.ExecutivosConta?.FirstOrDefault()?.CdExecutivoConta ?? int.MinValue, true, int.MinValue, int.MinValue, null, pageNumber, pageCount, null);

				var tb = ds.Tables[0];

				// The search returns a single "doc" column; these two columns receive it so the
				// mapping fills Cnpj or Cpf.
				tb.Columns.Add("nr_cpf");
				tb.Columns.Add("nr_cnpj");

				foreach (DataRow row in tb.Rows)
				{
					var doc = row.GetValue<string>("doc")?.Trim();
					// A trimmed length of 14 goes to nr_cnpj; anything else, including null, goes
					// to nr_cpf. For example, "12345678000199" becomes nr_cnpj and "12345678901"
					// becomes nr_cpf.
					row.SetField(doc?.Length == 14 ? "nr_cnpj" : "nr_cpf", doc);
				}

				var clientes = Methods.DataTableToList<ClienteM>(tb);

				foreach (var cli in clientes)
				{
					// BindEnderecos is called with its default, so the persons and contacts of
					// each address are loaded too.
					cli.Enderecos = BindEnderecos(new egestao.Negocio.clsEndereco().Pesquisar((int)cli.CdCliente));

					if (cli.Transportadora?.CodigoTransportadora != null && cli.Transportadora.CodigoTransportadora != int.MinValue)
						cli.Transportadora = Transportadora.TransportadoraService.BindTransportadora(cli.Transportadora.CodigoTransportadora);

					// A second search per customer, by code, supplies the executives table; it is
					// used only when at least four tables come back.
					ds = new egestao.Negocio.clsCliente().Pesquisar((int)cli.CdCliente, null, null, null, string.Empty, string.Empty, int.MinValue, false);

					if (ds.Tables.Count >= 4)
					{
						if (ds.Tables[3].Columns.Contains("ds_nome"))
							ds.Tables[3].Columns["ds_nome"].ColumnName = "ds_nome_executivo_conta";

						cli.ExecutivosConta = Methods.DataTableToList<Models.ExecutivoConta.ExecutivoContaModel>(ds.Tables[3], false);
					}
				}

				// If DataTableToList returns an empty list, it is still non-null, so an empty page
				// reports Status true.
				response.Status = clientes != null;
				response.Message = response.Status ? "Clientes encontrados" : "Clientes não encontrados";

				if (response.Status) return new { response.Status, response.Message, Data = clientes };
			}
			catch (Exception e)
			{
				var msgErro = "Um erro ocorreu durante a busca dos clientes";

				Methods.RegistraExecption(SERVICO, msgErro, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
				response.Message = msgErro + " - " + e.Message;
			}

			return response;
		}

		/// <summary>
		/// Builds the clsCliente used by insert and update. Regiao.CdRegiao, Tipo.CdTipoCliente and
		/// CdUsuario must have values, or .Value throws.
		/// </summary>
		private egestao.Negocio.clsCliente BindclsCliente(ClienteM cliente)
		{
			var clienteNegocio = new egestao.Negocio.clsCliente
			{
				CNPJ = cliente.Cnpj,
				CPF = cliente.Cpf,
				CodigoRegiao = cliente.Regiao.CdRegiao.Value,
				RazaoSocial = cliente.RazaoSocial,
				InscricaoEstadual = cliente.InscricaoEstadual,
				TipoCliente = (cliente.Tipo?.CdTipoCliente).Value,
				IndTipo = 0,
				CodigoUsuario = cliente.CdUsuario.Value,
				Observacoes = cliente.Observacao
			};

			// Each ?? keeps the value clsCliente already holds when the model leaves the field
			// empty.
			clienteNegocio.CodigoContaContabil = cliente.ContaContabil?.CdContaContabil ?? clienteNegocio.CodigoContaContabil;
			clienteNegocio.CentroCusto = cliente.CentroCusto?.CdCentroCusto ?? clienteNegocio.CentroCusto;
			clienteNegocio.CondicaoFaturamento = cliente.CondicaoFaturamento?.CdCondicaoFaturamento ?? clienteNegocio.CondicaoFaturamento;

			clienteNegocio.TipoDolar = cliente.TipoDolar ?? clienteNegocio.TipoDolar;
			clienteNegocio.ExecutivosConta = cliente.DtExecutivosConta ?? clienteNegocio.ExecutivosConta;
			clienteNegocio.VendaConsumo = cliente.VendaConsumo;
			clienteNegocio.NaoContribuinteICMS = cliente.NaoContribuinte;
			clienteNegocio.ModeloApuracaoFiscal = (egestao.Negocio.clsCliente.ApuracaoFiscal)cliente.RegimeApuracaoFiscal;
			// A missing carrier is sent as int.MinValue and a missing Frete as false.
			clienteNegocio.CodigoTransportadora = cliente.Transportadora?.CodigoTransportadora ?? int.MinValue;
			clienteNegocio.TipoFrete = cliente.Frete ?? false;

			// The business object expects nested ArrayLists: clsEndereco items whose Pessoas hold
			// clsPessoa items, whose Telefones hold clsTelefone items. Enderecos, Pessoas and
			// Contatos must be non-null for Select to run, as must Tipo and Cargo.
			var enderecos = new ArrayList();

			enderecos.AddRange(
				cliente.Enderecos.Select(e =>
				{
					var pessoas = new ArrayList();

					pessoas.AddRange(e.Pessoas.Select(p =>
					{
						var telefones = new ArrayList();

						telefones.AddRange(p.Contatos.Select(c => new egestao.Negocio.clsTelefone
						{
							CodigoTelefone = c.CdContato ?? int.MinValue,
							TipoTelefone = c.Tipo.CdTipoTelefone,
							DDD = c.Ddd,
							DDI = c.Ddi,
							Telefone = c.Telefone
						}).ToList());

						var pessoa = new egestao.Negocio.clsPessoa
						{
							CodigoPessoa = p.CdPessoa ?? int.MinValue,
							Nome = p.Nome,
							email = p.Email,
							RG = p.Rg,
							CPF = p.Cpf,
							Cargo = p.Cargo.CdCargo,
							Telefones = telefones
						};

						return pessoa;

					}).ToList());

					var endereco = new egestao.Negocio.clsEndereco
					{
						Codigo = e.CdEndereco ?? int.MinValue,
						TipoEndereco = e.Tipo.CdTipoEndereco,
						Endereco = e.Endereco,
						Numero = e.Numero,
						Bairro = e.Bairro,
						Complemento = e.Complemento,
						CEP = e.Cep,
						UF = e.UF.ToString(),
						Cidade = e.Cidade,
						Pessoas = pessoas
					};

					return endereco;

				}).ToList()
			);

			clienteNegocio.Endereco = enderecos;

			return clienteNegocio;
		}

		/// <summary>
		/// Maps address rows to full EnderecoModel objects through one Selecionar call each,
		/// returning null for a row whose result lacks exactly two tables. With apenasEnderecos
		/// true, Pessoas is set to null instead of loading persons and their phones.
		/// </summary>
		private List<EnderecoModel> BindEnderecos(DataTable tbEnderecos, bool apenasEnderecos = false) => tbEnderecos.AsEnumerable().Select(row =>
		{
			var id = row.GetValue<int>("cd_endereco");
			EnderecoModel endereco = null;
			var tbEndereco = new egestao.Negocio.clsEndereco { Codigo = id }.Selecionar();

			if (tbEndereco.Tables.Count == 2)
			{
				endereco = Methods.DataTableToSingleObject<EnderecoModel>(tbEndereco.Tables[0]);
				endereco.Pessoas = apenasEnderecos ? null : tbEndereco.Tables[1].AsEnumerable().Select(rowPessoa =>
				{
					var idPessoa = rowPessoa.GetValue<int>("cd_pessoa");
					var pessoa = new egestao.Negocio.clsPessoa { CodigoPessoa = idPessoa };
					pessoa.Carregar(idPessoa);

					return new Pessoa
					{
						CdPessoa = idPessoa,
						Cargo = new CargoModel { CdCargo = pessoa.Cargo, Cargo = pessoa.DescricaoCargo },
						Cpf = pessoa.CPF,
						Rg = pessoa.RG,
						Email = pessoa.email,
						Nome = pessoa.Nome,
						Contatos = pessoa.Telefones
										.Cast<egestao.Negocio.clsTelefone>()
										.Select(t => new Contato
										{
											CdContato = t.CodigoTelefone,
											Ddd = t.DDD,
											Ddi = t.DDI,
											Telefone = t.Telefone,
											Tipo = new TipoTelefoneModel
											{
												CdTipoTelefone = t.TipoTelefone,
												TipoTelefone = t.DescricaoTipoTelefone
											}
										}).ToList()
					};
				}).ToList();
			}

			return endereco;
		}).ToList();
	}
}
