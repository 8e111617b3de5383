/*
 * Sends e-mail on behalf of the system's pages. Both public overloads build a MailMessage: one for
 * a single recipient, the other for a ';'-separated list plus an attachment. Both hand the message
 * to Enviar, which reads the smtp section of the configuration on every call and sets up a new
 * SmtpClient from it. Either it drops the message as a file in a pickup folder, or it sends it to
 * a network host and port.
 */
using System.Configuration;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;

namespace egestao
{
    /// <summary>Base das páginas do sistema: envio de e-mail pelo SMTP do Web.config.</summary>
    public class Ipadraopagina
    {
        public void EnvioEmail(string remetente, string assunto, string corpo, string destinatario)
        {
            // Unlike the attachment overload, this one does not split destinatario on ';'.
            using (var mensagem = new MailMessage(remetente, destinatario, assunto, corpo))
                Enviar(mensagem);
        }

        /// <summary>Envia com um anexo; o destinatário pode ser uma lista separada por ';'.</summary>
        public void EnvioEmail(string remetente, string assunto, string corpo, string destinatario, Attachment anexo)
        {
            using (var mensagem = new MailMessage { From = new MailAddress(remetente), Subject = assunto, Body = corpo })
            {
                // RemoveEmptyEntries together with Trim turns "a@x; b@y;" into two recipients, and
                // the trailing ';' adds nothing.
                foreach (string para in destinatario.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
                    mensagem.To.Add(para.Trim());
                // Disposing the message at the end of the using block also disposes this
                // attachment, so the caller cannot reuse it after the call.
                mensagem.Attachments.Add(anexo);
                Enviar(mensagem);
            }
        }

        /// <summary>Envia pela configuração system.net/mailSettings/smtp (o Mono não a aplica sozinho ao SmtpClient).</summary>
        protected static void Enviar(MailMessage mensagem)
        {
            var config = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            using (var smtp = new SmtpClient())
            {
                smtp.DeliveryMethod = config.DeliveryMethod;
                // In pickup mode the folder is created first, since Send writes the message there
                // as a file. CreateDirectory does nothing if the folder already exists.
                if (config.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                {
                    smtp.PickupDirectoryLocation = config.SpecifiedPickupDirectory.PickupDirectoryLocation;
                    Directory.CreateDirectory(smtp.PickupDirectoryLocation);
                }
                else
                {
                    // Only host and port are copied from the network settings of the section.
                    smtp.Host = config.Network.Host;
                    smtp.Port = config.Network.Port;
                }
                smtp.Send(mensagem);
            }
        }
    }
}
