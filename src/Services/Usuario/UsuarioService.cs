/*
 * Handles user login in two stages, plus password change and password-hint lookup. UserLoginAdmin
 * checks credentials against the admin database and reads several result tables by position:
 * status, IP filter, companies, admin user, MAC filter and app versions. It stores the first
 * company's connection string in the session and returns the company list and a login token.
 * LoginEmpresa then runs against whatever connection string the session holds, so it depends on
 * that earlier call or on an explicit company code. Every method catches its own exceptions, logs
 * them and reports them in Message.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Helpers.Extensions;
using WebApi.Models;
using WebApi.Models.Login;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Validations;
using static WebApi.Helpers.Methods;

namespace WebApi.Services.Usuario
{
    public class UsuarioService : IUsuarioService
    {
        private const string SERVICO = "Usuário";
        /// <summary>
        /// Status becomes true only on the full success path, which needs a return code of 0 or 3,
        /// a passing IP filter and an unblocked company. Each other branch sets only Message.
        /// </summary>
        public ResponseLoginAdmin UserLoginAdmin(string email, string senha)
        {
            var response = new ResponseLoginAdmin();
            var adminInfo = new LoginAdminInfo();
            try
            {
                var user = new egestao.Negocio.clsUsuario();

                user.Pessoa.email = email;
                user.Senha = senha;
                // Session id, client IP and host name are attached to the login attempt.
                user.Sessao = HttpContext.Current.Session.SessionID;
                user.IP = HttpContext.Current.Request.UserHostAddress;
                user.HostName = HttpContext.Current.Request.UserHostName;

                var ds = user.LoginAdmin();
                var sessao = HttpContext.Current.Session;
                if (ds.Tables.Count > 0)
                {
                    // The first row of table 0 holds cd_retorno. A null code matches no branch, so
                    // the response comes back with no message and Status false.
                    var numeroRetorno = ds.Tables[0].Rows[0].Field<int?>("cd_retorno");
                    if (numeroRetorno == 1)
                        response.Message = "Usuario não encontrado / não cadatrado no sistema.";
                    else if (numeroRetorno == 2)
                    {
                        response.Message = "Senha informada incorreta.";
                        // ind_bloqueado is read only for a wrong password, to add the notice that
                        // this attempt blocked the user.
                        if (Convert.ToInt32(ds.Tables[0].Rows[0]["ind_bloqueado"]) == 1)
                            response.Message += " Usuario foi bloquado por informar senha invalida.";

                        // The session is abandoned on a wrong password or a blocked login, so
                        // nothing stored in it survives.
                        sessao.Abandon();
                    }
                    else if (numeroRetorno == 4)
                    {
                        response.Message = "Login do usuario bloquado por tentativas invalidas.";
                        sessao.Abandon();
                    }
                    else if (numeroRetorno == 0 || numeroRetorno == 3)
                    {
                        // The filter passes if table 1 is empty or any nr_filtro_ip equals the
                        // client address. The loop breaks on the first match, so a later mismatch
                        // cannot reset it. With rows "A","B" and client "B" it passes; with only
                        // "A" it fails.
                        bool filtro = true;
                        foreach (System.Data.DataRow dr in ds.Tables[1].Rows)
                        {
                            if (dr["nr_filtro_ip"].ToString() == HttpContext.Current.Request.UserHostAddress.ToString())
                            {
                                filtro = true;
                                break;
                            }
                            else
                                filtro = false;
                        }

                        if (!filtro)
                        {
                            response.Message = "Usuario não encontrado / não cadatrado no sistema. Erro 500.";
                            return response;
                        }

                        // The MAC addresses from table 4 are joined with a trailing separator,
                        // e.g. rows X and Y give "X|Y|". With no rows the value stays empty.
                        adminInfo.Nr_filtro_mac = string.Empty;
                        foreach (System.Data.DataRow dr in ds.Tables[4].Rows)
                        {
                            adminInfo.Nr_filtro_mac += dr["nr_mac_address"].ToString() + "|";
                        }

                        var lstEmpresa = ds.Tables[2];

                        // The block check reads only the first company row, and only when the
                        // column exists; an empty table 2 would throw here.
                        if (lstEmpresa.Columns.Contains("fg_bloqueada"))
                        {
                            if (Convert.ToInt32(lstEmpresa.Rows[0]["fg_bloqueada"]) == 1)
                            {
                                response.Message = "Empresa com Bloqueio administrativo, por favor, entre em contato com o Depto Administrativo da e-Gestão.";
                                return response;
                            }
                        }

                        adminInfo.Lista_Empresas = lstEmpresa.AsEnumerable().Select(row =>
                        {
                            // Codes 116 and 20 are rewritten to 64 and 17 in the DataRow itself
                            // before the model is built, so the Codigo returned is the rewritten
                            // one.
                            if (row["cd_empresa_admin"].ToString() == "116")
                                row["cd_empresa_admin"] = "64";

                            if (row["cd_empresa_admin"].ToString() == "20")
                                row["cd_empresa_admin"] = "17";

                            // Read once because it also decides Ambiente_nfe, which is forced to
                            // false when NF-e is not used.
                            var utilizaNfe = row.GetValue<bool>("fg_utiliza_nfe");

                            return new EmpresaInfo
                            {
                                Codigo = row["cd_empresa_admin"].ToString(),
                                Nome = row["ds_nome_empresa"].ToString(),
                                Pasta = row["ds_pasta_empresa_matriz"].ToString() == string.Empty ? row["ds_pasta"].ToString() : row["ds_pasta_empresa_matriz"].ToString(),
                                Segmento_pasta = row["ds_segmento_pasta"].ToString(),
                                Logotipo = row["ds_caminho_logotipo"].ToString(),
                                Logotipo_etiqueta = row["ds_caminho_logotipo_etiqueta"].ToString(),
                                Utiliza_indexacao_cambial = row.GetValue<bool>("fg_utiliza_indexacao_cambial"),
                                Atividade = Convert.ToInt32(row["ind_atividade"]),
                                Beneficiadora = Convert.ToBoolean(row.GetValue<int>("fg_beneficiadora")),
                                Beneficiada = Convert.ToBoolean(row.GetValue<int>("fg_beneficiada")),
                                Gnre_producao = row.GetValue<bool>("fg_gnre_producao"),
                                Utiliza_gnre = row.GetValue<bool>("fg_utiliza_gnre"),
                                Utiliza_procob = row.GetValue<bool>("fg_utiliza_procob"),
                                Utiliza_sintegra_procob = row.GetValue<bool>("fg_utiliza_sintegra_procob"),
                                Utiliza_nfe = utilizaNfe,
                                Utiliza_remessa_pagamento = row.GetValue<bool>("fg_utiliza_remessa_pagamento"),
                                Tipo_faturamento = row["ind_tipo_faturamento"].ToString(),
                                Utiliza_aplicativo = row.GetValue<bool>("fg_utiliza_aplicativo"),
                                Utiliza_bi = row.GetValue<bool>("fg_utiliza_bi"),
                                Utiliza_systax = row.GetValue<bool>("fg_utiliza_systax"),
                                Ambiente_nfe = utilizaNfe ? row.GetValue<bool>("fg_ambiente_nfe") : false,
                                Connection_string = row["ds_banco"].ToString(),
                                Codigo_cliente_selecionado = null
                            };
                        }).ToList();

                        // Table 5 is optional; when it has a row, each version field that is empty
                        // becomes int.MinValue instead of being parsed.
                        var lstControleAplicativo = ds.Tables[5];
                        if (lstControleAplicativo.Rows.Count > 0)
                        {
                            var itemControle = lstControleAplicativo.Rows[0];
                            adminInfo.Controle_Versao_APP = new ControleVersaoApp
                            {
                                ForcaVenda = (string.IsNullOrEmpty(itemControle["nr_forca_venda"].ToString()) ? int.MinValue : int.Parse(itemControle["nr_forca_venda"].ToString())),
                                Fair = (string.IsNullOrEmpty(itemControle["nr_fair"].ToString()) ? int.MinValue : int.Parse(itemControle["nr_fair"].ToString())),
                                DashBoard = (string.IsNullOrEmpty(itemControle["nr_dashboard"].ToString()) ? int.MinValue : int.Parse(itemControle["nr_dashboard"].ToString())),
                                Wms = (string.IsNullOrEmpty(itemControle["nr_wms"].ToString()) ? int.MinValue : int.Parse(itemControle["nr_wms"].ToString()))
                            };
                        }

                        // Only the first row of table 3 supplies the admin user code, which the
                        // login token below also uses.
                        adminInfo.Admin_usuario_codigo = Convert.ToInt32(ds.Tables[3].Rows[0]["cd_usuario_admin"]);
                        // The session now points at the first company's database. A later
                        // LoginEmpresa without a company code will use it.
                        sessao["v_connectionstring"] = adminInfo.Lista_Empresas.FirstOrDefault().Connection_string;

                        // When ind_troca_senha is 0 the system loads normally; any other value
                        // flags a required password change instead.
                        if (Convert.ToInt32(ds.Tables[0].Rows[0]["ind_troca_senha"]) == 0)
                            adminInfo.Carrega_sistema = true;
                        else
                            adminInfo.Troca_senha = true;

                        var loginToken = egestao.Negocio.clsBase.GenerateLoginToken(adminInfo.Admin_usuario_codigo, egestao.Negocio.clsBase.GetIp());
                        // A token is accepted only when the call returns HTTP 200 and the response
                        // reports success. Otherwise the throw leads to the catch, and the admin
                        // info is never attached.
                        if (loginToken.DeserializedClass.ResponseStatus && loginToken.ResponseCode == HttpStatusCode.OK)
                            adminInfo.Admin_usuario_token = loginToken.DeserializedClass.UserToken;
                        else
                            throw new UnauthorizedAccessException($"Autenticação inválida{ ":" + loginToken.DeserializedClass.ResponseMessage }");

                        response.AdminInfo = adminInfo;
                        response.Message = "Login Admin realizado com sucesso";
                        response.Status = true;
                    }
                }
                else
                    response.Message = "Algo deu errado durante o login de admin";
            }
            catch (Exception ex)
            {
                var mensagem = $"Erro durante o login Admin";
                RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, null, email);
                response.Message = $"{mensagem} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Loads the user's profile and permissions in one company's database. When cdEmpresa is
        /// given, its connection string replaces the session's value. When omitted, the value
        /// stored by UserLoginAdmin is used, and an empty session fails with "Empresa não
        /// encontrada".
        /// </summary>
        public ResponseLoginEmpresa LoginEmpresa(string email, int? cdEmpresa = null)
        {
            var response = new ResponseLoginEmpresa();
            var empInfo = new LoginEmpresaInfo();
            try
            {
                if (cdEmpresa != null)
                    HttpContext.Current.Session["v_connectionstring"] = GetConnectionStringEmpresa((int)cdEmpresa);

                if (HttpContext.Current.Session["v_connectionstring"] == null)
                    throw new ArgumentNullException(null, "Empresa não encontrada");

                // The system configuration is loaded from the same database and returned whole as
                // Configuracao_Empresa.
                var configuracaoSistema = new egestao.Negocio.clsConfiguracaoSistema();
                configuracaoSistema.Carregar();
                var user = new egestao.Negocio.clsUsuario();

                user.Pessoa.email = email;

                var ds = user.Login();

                System.Collections.Specialized.HybridDictionary hybridDictionary = new System.Collections.Specialized.HybridDictionary();
                // Table 1 maps permissions: column 0 is the key and column 1 the value, both as
                // ints. On a duplicate key the first row wins, so rows (5,1),(5,0) keep 5→1.
                for (int i = 0; i <= ds.Tables[1].Rows.Count - 1; i++)
                {
                    if (!hybridDictionary.Contains(Convert.ToInt32(ds.Tables[1].Rows[i][0])))
                        hybridDictionary.Add(Convert.ToInt32(ds.Tables[1].Rows[i][0]), Convert.ToInt32(ds.Tables[1].Rows[i][1]));
                }
                // The profile comes from the first row of table 0; nullable columns are read with
                // Field<T?> so a DB null becomes null rather than throwing.
                empInfo.PerfilUsuario = new PerfilUsuario
                {
                    Codigo_usuario = Convert.ToInt32(ds.Tables[0].Rows[0]["cd_usuario"]),
                    Nome_usuario = ds.Tables[0].Rows[0]["ds_usuario"].ToString(),
                    Codigo_perfil = Convert.ToInt32(ds.Tables[0].Rows[0]["cd_perfil"]),
                    Codigo_executivo_conta = ds.Tables[0].Rows[0].Field<int?>("cd_executivo_conta"),
                    Codigo_representante_chefe = ds.Tables[0].Rows[0].Field<int?>("cd_usuario_chefe"),
                    Comissao_executivo_conta = ds.Tables[0].Rows[0].Field<decimal?>("vlr_comissao"),
                    Perfil_funcoes = hybridDictionary
                };

                empInfo.Configuracao_Empresa = configuracaoSistema;

                response.EmpresaInfo = empInfo;
                response.Message = "Login na empresa realizado!";
                response.Status = true;
            }
            catch (Exception ex)
            {
                var mensagem = $"Erro durante o login na Empresa";
                RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa, email);
                response.Message = $"{mensagem} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Handles two modes. In a normal change the old password and hint are sent with the new
        /// password. In temporary mode a password is generated, saved and e-mailed to the user.
        /// </summary>
        public Models.ResponseAPI.Response TrocarSenha(UsuarioValidationModel model)
        {
            var response = new Models.ResponseAPI.Response();
            try
            {
                var objUsuario = new egestao.Negocio.clsUsuario();

                if (!model.SenhaTemporaria)
                {
                    objUsuario.LembreteSenha = model.LembreteSenha;
                    objUsuario.SenhaAntiga = model.SenhaAntiga;
                }
                objUsuario.Pessoa.email = model.Email;

                // In temporary mode the generated password replaces model.Senha, and
                // model.SenhaAntiga and the hint are not set.
                var senhaTemporaria = model.SenhaTemporaria ? objUsuario.GeraSenha() : null;
                objUsuario.Senha = model.SenhaTemporaria ? senhaTemporaria : model.Senha;
                var changedPassword = objUsuario.TrocaSenha(model.SenhaTemporaria);
                if (changedPassword && model.SenhaTemporaria)
                {
                    var mensagemEmail = string.Empty;

                    var email = new egestao.Ipadraopagina();
                    // The company code defaults to 1 when the model has none.
                    HttpContext.Current.Session["v_admin_empresa_codigo"] = model.CdEmpresa ?? 1;
                    mensagemEmail = "Olá ";
                    // Greeting by server hour: 19–23 is evening, 14–18 afternoon, 0–13 morning. At
                    // 18:30 the hour is 18, which fails the first test and passes > 13, so it
                    // gives "Boa Tarde!".
                    if (DateTime.Now.Hour > 18 && DateTime.Now.Hour <= 23)
                    {
                        mensagemEmail += "Boa Noite!";
                    }
                    else
                    {
                        if (DateTime.Now.Hour > 13)
                        {
                            mensagemEmail += "Boa Tarde!";
                        }
                        else
                        {
                            mensagemEmail += "Bom dia!";
                        }
                    }
                    mensagemEmail += " ";
                    mensagemEmail += "Segue senha temporária de acesso:" + senhaTemporaria.ToString();
                    try
                    {
                        // A failure sending the e-mail is caught here on its own. The method then
                        // returns Status false even though TrocaSenha has already saved the new
                        // password.
                        email.EnvioEmail("aviso@empresa.example", "Solicitação de nova senha", mensagemEmail, model.Email);
                    }
                    catch (Exception)
                    {
                        response.Status = false;
                        response.Message = "Falha enviando e-mail para troca de senha.";
                        return response;
                    }
                }

                response.Status = changedPassword;
                // On failure the message depends on the mode: generation error for temporary mode,
                // wrong current password otherwise.
                response.Message = changedPassword ? "Senha alterada com sucesso!" : (model.SenhaTemporaria ? "Erro ao gerar nova senha temporária." : "Senha informada incorreta.");
            }
            catch (Exception ex)
            {
                var mensagem = $"Erro durante a troca de senha";
                RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, null, model.Email);
                response.Message = $"{mensagem} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Returns the stored password hint for an e-mail. Only a non-blank hint counts as found.
        /// </summary>
        public object ConsultarLembreteSenha(EsqueciSenhaValidation model)
        {
            var response = new Models.ResponseAPI.Response();
            try
            {
                var objUsuario = new egestao.Negocio.clsUsuario();

                objUsuario.Pessoa.email = model.Email;

                var lembrete = objUsuario.EsqueciSenha();
                response.Status = !string.IsNullOrWhiteSpace(lembrete);
                response.Message = response.Status ? "Usuário encontrado!" : "Usuário não encontrado.";

                // Only the found case returns the richer object with LembreteSenha; a missing user
                // or an error returns the plain Response.
                if (response.Status) return new { response.Status, response.Message, LembreteSenha = lembrete };
            }
            catch (Exception ex)
            {
                var mensagem = $"Erro durante a busca do lembrete de senha";
                RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, null, model.Email);
                response.Message = $"{mensagem} - {ex.Message}";
            }

            return response;
        }
    }
}
