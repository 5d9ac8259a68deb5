using Microsoft.AspNetCore.Identity;

namespace TelvaNor.Api.Data
{
    /// <summary>
    /// The seed and the controllers keep normalized user names and emails in lower case.
    /// </summary>
    public class LowerCaseLookupNormalizer : ILookupNormalizer
    {
        public string NormalizeName(string name) => name?.Normalize().ToLowerInvariant();

        public string NormalizeEmail(string email) => NormalizeName(email);
    }
}
