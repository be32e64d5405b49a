/*
 * Implements IEncryptionClient without encrypting: EncryptAsync is plain JSON serialization and
 * DecryptAsync is plain JSON deserialization, so a value passed through both comes back with the
 * same content.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public class TestEncryptionClientWithoutEncryption : IEncryptionClient
    {
        /// <summary>
        /// The HttpClient is accepted but is neither stored nor used.
        /// </summary>
        public TestEncryptionClientWithoutEncryption(HttpClient client)
        {
        }

        public async Task<T> DecryptAsync<T>(string toDecrypt)
        {
            // The work is created as a task, started on the current task scheduler and then
            // awaited.
            Task<T> decryptTask = new Task<T>(() =>
            {
                return JsonConvert.DeserializeObject<T>(toDecrypt);
            });
            decryptTask.Start();
            return await decryptTask;
        }

        public async Task<string> EncryptAsync<T>(T toEncrypt)
        {
            Task<string> encryptTask = new Task<string>(() =>
            {
                return JsonConvert.SerializeObject(toEncrypt);
            });
            encryptTask.Start();
            return await encryptTask;
        }

    }
}
