/*
 * Sends a plain-text email to every address in toEmail over SSL. Host, port, login and password
 * come from system parameters, and the login doubles as the sender address. Any exception is
 * caught and written to the Windows Application event log, so callers get no sign of failure.
 */
using System;
using PrilaDex.Manufacturing.Common;
using Common = PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Module;
using System.Net;
using System.Net.Mail;

namespace PrilaDex.Manufacturing.Core.Helpers
{
    public class smtp
    {
        public static void SendEmail(string subject, string body, string[] toEmail)
        {
            try
            {
                // Convert.ToInt32 returns 0 for a null parameter. A null host, login or password
                // instead throws on ToString, and that exception is logged by the catch block.
                int port = Convert.ToInt32(Core.Globals.GetSystemParameters(Module.Defs.ParametersSMTPPort));
                string host = Core.Globals.GetSystemParameters(Module.Defs.ParametersSMTPHost).ToString();
                string smtpPassword = Core.Globals.GetSystemParameters(Module.Defs.ParametersSMTPPassword).ToString();
                string smtpLogin = Core.Globals.GetSystemParameters(Module.Defs.ParametersSMTPUser).ToString();

                using (var smtp = new SmtpClient(host, port))
                {
                    smtp.UseDefaultCredentials = false;
                    smtp.Credentials = new NetworkCredential(smtpLogin, smtpPassword);
                    smtp.EnableSsl = true;

                    MailMessage mail = new MailMessage();
                    mail.From = new MailAddress(smtpLogin);
                    // Each address is added separately. An invalid address throws FormatException,
                    // so nothing is sent and the error is logged.
                    for (int i = 0; i < toEmail.Length; i++)
                    {
                        mail.To.Add(toEmail[i]);
                    }
                    mail.Subject = subject;
                    mail.Body = body;
                    smtp.Send(mail);
                }

            }
            catch (Exception ex)
            {
                // The log entry holds the exception message plus, when present, the inner
                // exception's message on a new line. It is written as an Error under source
                // "Produkcja".
                EventLogHelper.WriteToEventLog(ex.Message + Environment.NewLine + ((ex.InnerException != null) ? ex.InnerException.Message : ""), "Produkcja", System.Diagnostics.EventLogEntryType.Error, "Application");
            }
        }
    }
}
