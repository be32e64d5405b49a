/*
 * Response shape for an API key. A version, a status code and info text wrap a Result, which holds
 * the key, its expiry and the User it belongs to.
 */
namespace Beboerweb.Shared.Models.NemLeje.KeepFokusIntegration
{
    public class KeepFokusApiKeyInfo
    {
        public string ver { get; set; }
        public int status_code { get; set; }
        public string info { get; set; }
        public Result result { get; set; }
    }

    public class Result
    {
        public string apiKey { get; set; }
        /// <summary>
        /// keyExpiresAt is a string, so any expiry check must parse it first.
        /// </summary>
        public string keyExpiresAt { get; set; }
        public User user { get; set; }
    }

    public class User
    {
        public int id { get; set; }
        public int customer_id { get; set; }
        public string name { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string phone_no { get; set; }
    }
}
