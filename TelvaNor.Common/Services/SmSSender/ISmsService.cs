using System.Threading.Tasks;

namespace TelvaNor.Common.Services.SmSSender
{
    /// <summary>
    /// SMS sending. Every method completes without signalling gateway failure to the caller.
    /// </summary>
    public  interface ISmsService
    {
        public Task SendMessage(string phone, string text);
        public Task SendPattern(string phone, string text);
        public Task SendDiscountCode(string phone, string text);
        /// <summary>
        /// pattern is the gateway pattern code to send with, supplied by the caller.
        /// </summary>
        public Task SendPatternWelcome(string phone, string text, string pattern);
    }
}
