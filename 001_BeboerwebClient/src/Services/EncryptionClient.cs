/*
 * Encrypts and decrypts values by posting them as JSON to the server's /encrypter/encrypt and
 * /encrypter/decrypt endpoints. Errors are logged and not rethrown, so callers get an empty string
 * from EncryptAsync or default(T) from DecryptAsync on failure.
 */
using Microsoft.Extensions.Options;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Beboerweb.Client.Services
{
    public class EncryptionClient : IEncryptionClient
    {
        private readonly HttpClient httpClient;
        private readonly ILogger<EncryptionClient> logger;

        public EncryptionClient(ILogger<EncryptionClient> logger, HttpClient httpClient)
        {
            this.logger = logger;
            this.httpClient = httpClient;
            
        }

        public async Task<string> EncryptAsync<T>(T toEncrypt)
        {
            string encrypted = "";
            try
            {
                // The value is serialized to JSON, and the reply body is read back as a single
                // JSON string holding the encrypted text.
                var response = await httpClient.PostAsJsonAsync("/encrypter/encrypt", toEncrypt);
                encrypted = await response.Content.ReadFromJsonAsync<string>();
            }
            catch(Exception ex)
            {
                logger.LogError(ex.Message);
            }
            return encrypted;
        }

        public async Task<T> DecryptAsync<T>(string toDecrypt)
        {
            T decrypted = default;
            try
            {
                // The encrypted string is sent as a JSON string body, and the reply is
                // deserialized directly into T.
                var response  = await httpClient.PostAsJsonAsync("/encrypter/decrypt", toDecrypt);
                decrypted = await response.Content.ReadFromJsonAsync<T>();
            }
            catch(Exception ex)
            {
                logger.LogError(ex.Message);
            }
            return decrypted;
           
        }

    }
}
