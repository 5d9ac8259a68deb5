/*
 * Sends one email per call over SMTP, using the host and port from configuration and a fixed
 * sender account. The method returns a Task, but the work is synchronous: Send blocks the caller,
 * and only afterwards is a completed task returned.
 */
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;

namespace TelvaNor.Common.Services.EmailService
{
    public class EmailSenderService : IEmailSenderService
    {
        private readonly IConfiguration _config;

        public EmailSenderService(IConfiguration config)
        {
            _config = config;
        }

        public Task SendEmailAsync(string toEmail, string subject, string message, bool isMessageHtml = false)
        {
            // The client and the message are both disposed when their using blocks end, so nothing
            // is reused between calls.
            using (SmtpClient client = new SmtpClient(_config["Smtp:Host"]))
            {
                client.UseDefaultCredentials = false;
                client.Credentials = new NetworkCredential("support@mail.example", "YOUR_SMTP_PASSWORD");
                // A plain SMTP port (25 in the settings) with EnableSsl means SmtpClient upgrades
                // through STARTTLS, so the server must offer it.
                client.Port = int.Parse(_config["Smtp:Port"]);

                client.EnableSsl = true;
                client.DeliveryMethod = SmtpDeliveryMethod.Network;

                using (MailMessage message_ = new MailMessage())
                {
                    // MailAddress throws for a null, empty or malformed toEmail, and it does so
                    // before any connection is made.
                    message_.To.Add(new MailAddress(toEmail));
                    message_.From = new MailAddress("support@mail.example");
                    message_.Subject = subject;
                    message_.Body = message;
                    message_.IsBodyHtml = isMessageHtml;
                    // Send blocks until the server replies. Any SmtpException is thrown directly
                    // to the caller rather than stored in the returned task.
                    client.Send(message_);
                }
            }
            return Task.CompletedTask;
        }
    }

}
