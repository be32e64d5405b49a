/*
 * Stores a value in browser session storage as the output of an IEncryptionClient, and reads it
 * back as a string to decrypt. Reading only works with a client able to decrypt what was written.
 */
using System.Threading.Tasks;
using Blazored.SessionStorage;
using Beboerweb.Client.Services;
using Newtonsoft.Json;
using System;

namespace Beboerweb.Client.Custom_Extensions
{
    public static class SessionStorageServiceExtensions
    {
        public static async Task SetItemEncryptedAsync<T>(this ISessionStorageService service, string key, T data, IEncryptionClient encryptionClient)
        {
            var encrypted = await encryptionClient.EncryptAsync(data);
            await service.SetItemAsync(key, encrypted);
        }
        
        public static async Task<T> GetItemDecryptedAsync<T>(this ISessionStorageService service, string key, IEncryptionClient encryptionClient)
        {
            var encrypted = await service.GetItemAsync<string>(key);

            if (encrypted != null)
            {
                var decrypted = await encryptionClient.DecryptAsync<T>(encrypted);
                return decrypted;
            }

            // A missing key returns default(T), for example null or 0, without calling the
            // decryptor.
            return default;
        }
    }
}
