using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    /// <summary>
    /// Turns objects into encrypted strings and back.
    /// </summary>
    public interface IEncryptionClient
    {
        /// <summary>
        /// Decrypts a string to an object of type T.
        /// </summary>
        /// <typeparam name="T">Type of object to decrypt</typeparam>
        /// <param name="toDecrypt">Encrypted string</param>
        /// <returns>Object of type T</returns>
        Task<T> DecryptAsync<T>(string toDecrypt);

        /// <summary>
        /// Encrypts an object of type T.
        /// </summary>
        /// <typeparam name="T">Type to encrypt</typeparam>
        /// <param name="toEncrypt">Object to encrypt</param>
        /// <returns>Returns an encrypted string of type T</returns>
        Task<string> EncryptAsync<T>(T toEncrypt);
    }
}
