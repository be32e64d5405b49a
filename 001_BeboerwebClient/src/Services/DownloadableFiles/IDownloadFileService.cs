/*
 * Contract for saving a file from a URL under a given name, or opening it in a new window.
 */
using MatBlazor;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services.DownloadableFiles
{

    public interface IDownloadFileService
    {
        Task DownloadFileAsync(string absoluteUrl, string fileName);
        Task OpenDownloadableFileInNewWindowAsync(string absoluteUri, string contentType);
    }
}
