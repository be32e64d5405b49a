/*
 * Fetches a file from an absolute URL over HTTP and hands its bytes to browser JavaScript, which
 * either saves them under a given file name or opens them in a new window with a given content
 * type. Both public methods use one private fetch step, and the bytes cross the JS interop
 * boundary as a Base64 string.
 */
using Microsoft.JSInterop;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services.DownloadableFiles
{
    public class DownloadFileService : IDownloadFileService
    {
        private readonly IJSRuntime js;
        private readonly HttpClient client;

        public DownloadFileService(IJSRuntime js)
        {
            this.js = js;
            // The client is created here rather than injected, so it has no base address and each
            // call must pass a full absolute URL.
            this.client = new HttpClient();
        }

        public async Task DownloadFileAsync(string absoluteUrl, string fileName)
        {
            var bytes = await GetFileBytesAsync(absoluteUrl);
            await js.InvokeAsync<object>("DownloadFile", Convert.ToBase64String(bytes), fileName);
        }


        public async Task OpenDownloadableFileInNewWindowAsync(string absoluteUri, string contentType)
        {
            byte[] bytes = await GetFileBytesAsync(absoluteUri);
            await js.InvokeAsync<object>("OpenFileInNewWindow", Convert.ToBase64String(bytes), contentType);
        }


        private async Task<byte[]> GetFileBytesAsync(string absoluteUri)
        {
            var response = await client.GetAsync(absoluteUri);
            // A non-success status throws HttpRequestException here, so neither JavaScript
            // function runs for a failed fetch.
            response.EnsureSuccessStatusCode();
            var bytes = await response.Content.ReadAsByteArrayAsync();
            return bytes;
        }
    }
}
