/*
 * Handles user sign-in and passwords. LoginAdmin checks the e-mail and password against
 * usuario_admin in the central database. It counts failures, locks the account at
 * MAXIMO_TENTATIVAS and on success returns several result sets. Login reads the user and the
 * profile functions from the company database. Passwords are never compared in clear: Hash turns
 * each one into lowercase SHA-256 hex, and that is what the UPDATEs store and compare. The caller
 * must first set Pessoa.email and, as needed, Senha, SenhaAntiga, LembreteSenha, Sessao, IP and
 * HostName.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace egestao.Negocio
{
    /// <summary>Usuário: login admin (banco central), login na empresa e troca de senha.</summary>
    public class clsUsuario : clsBase
    {
        /// <summary>
        /// Failed attempts at which the account is locked, checked in LoginAdmin as the count after
        /// the increment.
        /// </summary>
        private const int MAXIMO_TENTATIVAS = 5;

        public clsPessoa Pessoa { get; } = new clsPessoa();
        public string Senha { get; set; }
        public string SenhaAntiga { get; set; }
        public string LembreteSenha { get; set; }
        public string Sessao { get; set; }
        public string IP { get; set; }
        public string HostName { get; set; }

        /// <summary>
        /// Gives 64 lowercase hex characters. A null password is hashed the same as an empty one.
        /// </summary>
        public static string Hash(string senha)
        {
            using (var sha = SHA256.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(senha ?? string.Empty)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Tabelas: [0] cd_retorno (0 ok, 1 não encontrado, 2 senha incorreta, 4 bloqueado), ind_bloqueado, ind_troca_senha;
        /// [1] filtros de IP; [2] empresas; [3] cd_usuario_admin; [4] MAC; [5] controle de versão do aplicativo.
        /// </summary>
        public DataSet LoginAdmin()
        {
            // The e-mail is matched without regard to case. If several rows match, only the first
            // one is used.
            DataTable usuario = ConsultarCentral("SELECT cd_usuario_admin, ds_senha, ind_bloqueado, ind_troca_senha, nr_tentativas FROM usuario_admin WHERE lower(ds_email) = lower(@p0)", Pessoa.email).Tables[0];
            if (usuario.Rows.Count == 0)
                return ConsultarCentral("SELECT 1 AS cd_retorno, 0 AS ind_bloqueado, 0 AS ind_troca_senha");

            DataRow dr = usuario.Rows[0];
            int codigo = dr.Field<int>("cd_usuario_admin");
            // The lock is checked before the password, so a locked account returns 4 even with the
            // right password, and its count does not grow.
            if (dr.Field<int>("ind_bloqueado") == 1)
                return ConsultarCentral("SELECT 4 AS cd_retorno, 1 AS ind_bloqueado, 0 AS ind_troca_senha");

            // The comparison is ordinal, so the stored hash must be lowercase hex. In the SET
            // clause, nr_tentativas refers to the old value. With 4 earlier failures, the count
            // becomes 5, the CASE computes 4 + 1 >= 5 and locks the account, and RETURNING reports
            // cd_retorno 2 with ind_bloqueado 1.
            if (dr.Field<string>("ds_senha") != Hash(Senha))
                return ConsultarCentral(@"UPDATE usuario_admin SET nr_tentativas = nr_tentativas + 1, ind_bloqueado = CASE WHEN nr_tentativas + 1 >= @p1 THEN 1 ELSE 0 END
                    WHERE cd_usuario_admin = @p0 RETURNING 2 AS cd_retorno, ind_bloqueado, ind_troca_senha", codigo, MAXIMO_TENTATIVAS);

            // A success resets the failure count and records session, IP, host and time. The
            // UPDATE has no RETURNING, so the first table is the status SELECT, in the order the
            // summary lists.
            return ConsultarCentral(@"UPDATE usuario_admin SET nr_tentativas = 0, ds_sessao = @p1, ds_ip = @p2, ds_host = @p3, dt_ultimo_acesso = now() WHERE cd_usuario_admin = @p0;
                SELECT 0 AS cd_retorno, ind_bloqueado, ind_troca_senha FROM usuario_admin WHERE cd_usuario_admin = @p0;
                SELECT nr_filtro_ip FROM usuario_admin_filtro_ip WHERE cd_usuario_admin = @p0;
                SELECT e.* FROM empresa_admin e JOIN usuario_admin_empresa u ON u.cd_empresa_admin = e.cd_empresa_admin WHERE u.cd_usuario_admin = @p0 ORDER BY e.cd_empresa_admin;
                SELECT cd_usuario_admin FROM usuario_admin WHERE cd_usuario_admin = @p0;
                SELECT nr_mac_address FROM usuario_admin_mac WHERE cd_usuario_admin = @p0;
                SELECT nr_forca_venda, nr_fair, nr_dashboard, nr_wms FROM controle_versao_app",
                codigo, Sessao, IP, HostName);
        }

        /// <summary>Login na empresa da sessão: [0] o usuário, [1] funções do perfil (cd_funcao, ind_permissao).</summary>
        public DataSet Login()
        {
            // Runs against the company database, not the central one. A user whose cd_perfil
            // matches no perfil_funcao row gets an empty second table.
            return Consultar(@"SELECT cd_usuario, ds_usuario, cd_perfil, cd_executivo_conta, cd_usuario_chefe, vlr_comissao FROM usuario WHERE lower(ds_email) = lower(@p0);
                SELECT f.cd_funcao, f.ind_permissao FROM perfil_funcao f JOIN usuario u ON u.cd_perfil = f.cd_perfil WHERE lower(u.ds_email) = lower(@p0) ORDER BY f.cd_funcao", Pessoa.email);
        }

        public string GeraSenha()
        {
            // Lookalike characters (I, O, l, o, 0 and 1) are left out, which leaves 56 symbols.
            const string caracteres = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
            var bytes = new byte[8];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            var sb = new StringBuilder();
            // Each of the 8 random bytes picks one symbol by remainder: byte 200 gives 200 % 56 =
            // 32, which is the letter i.
            foreach (byte b in bytes)
                sb.Append(caracteres[b % caracteres.Length]);
            return sb.ToString();
        }

        /// <summary>Troca a senha. A senha temporária obriga nova troca no próximo login; a comum confere a senha antiga.</summary>
        public bool TrocaSenha(bool senhaTemporaria)
        {
            // A temporary password skips the old-password check, unlocks the account, clears the
            // failure count and forces a change at next login. It returns false only when no row
            // has that e-mail.
            if (senhaTemporaria)
                return ExecutarCentral("UPDATE usuario_admin SET ds_senha = @p1, ind_troca_senha = 1, ind_bloqueado = 0, nr_tentativas = 0 WHERE lower(ds_email) = lower(@p0)",
                    Pessoa.email, Hash(Senha)) > 0;

            // The row changes only if the stored hash equals the hash of SenhaAntiga, so a wrong
            // old password or an unknown e-mail gives false. The placeholders are bound by number:
            // LembreteSenha is @p3 even though it appears before @p2.
            return ExecutarCentral("UPDATE usuario_admin SET ds_senha = @p1, ds_lembrete_senha = @p3, ind_troca_senha = 0 WHERE lower(ds_email) = lower(@p0) AND ds_senha = @p2",
                Pessoa.email, Hash(Senha), Hash(SenhaAntiga), LembreteSenha) > 0;
        }

        public string EsqueciSenha()
        {
            // Gives null both for an unknown e-mail and for an empty reminder.
            return EscalarCentral("SELECT ds_lembrete_senha FROM usuario_admin WHERE lower(ds_email) = lower(@p0)", Pessoa.email) as string;
        }
    }
}
