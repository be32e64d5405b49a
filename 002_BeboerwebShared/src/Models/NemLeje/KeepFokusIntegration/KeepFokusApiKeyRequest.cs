/*
 * Username, password and locale for an API key request, with the lower-case property names kept as
 * written.
 */
namespace Beboerweb.Shared.Models.NemLeje.KeepFokusIntegration
{
    public class KeepFokusApiKeyRequest
    {
        public string username { get; set; }
        public string password { get; set; }
        public string locale { get; set; }
    }
}
