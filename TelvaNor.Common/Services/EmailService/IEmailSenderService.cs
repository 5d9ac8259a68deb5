/*
 * Sends one email. The body is treated as plain text unless isMessageHtml is true.
 */
using System.Threading.Tasks;

namespace TelvaNor.Common.Services.EmailService
{
    public interface IEmailSenderService
    {
        Task SendEmailAsync(string toEmail, string subject, string message, bool isMessageHtml = false);
    }
}
