/*
 * Uploads files and attachments to the document library service and deletes files, using the
 * ElteviaHttpClient base with the "documentlibrary" address extension. Both upload methods build
 * the body with GetContentByFileTypeAsync, add metadata as content headers, post the request and
 * deserialize the reply into a FileItem. Any exception is logged, and the empty FileItem created
 * at the start is returned instead. DeleteFile sends only the item's ServerRelativeUrl and ignores
 * the reply.
 */
using BlazorInputFile;
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Beboerweb.Shared.RequestModels.Eltevia;
using System.Net.Http.Json;

namespace Beboerweb.Client.Services
{
    public class DocumentLibraryClient : ElteviaHttpClient
    {
        private readonly ILogger<DocumentLibraryClient> _logger;
        /// <summary>
        /// Handed to the base class by OnHttpMethodEnter.
        /// </summary>
        private readonly string baseAdressExtension = "documentlibrary";

        public DocumentLibraryClient(HttpClient client, ILogger<DocumentLibraryClient> logger) : base(client)
        {
            _logger = logger;
        }

        public async Task<FileItem> PutFile(IFileListEntry file, string listName)
        {
            FileItem fileItem = new FileItem();

            try
            {
                HttpContent content = await GetContentByFileTypeAsync(file);
                // The list name, the file name and an empty path are sent as content headers
                // rather than in the body, and the "owerwriteifexists" header set to false keeps
                // an existing file from being replaced.
                content.Headers.Add("owerwriteifexists", "false");
                content.Headers.Add("listname", listName);
                content.Headers.Add("filename", file.Name);
                content.Headers.Add("path", "");

                HttpResponseMessage response = await PostAsync("putFile", content);

                // When the response has no content, the empty FileItem created above is what the
                // caller gets.
                if (response.Content != null)
                {
                    string responseBodyasString = await response.Content.ReadAsStringAsync();
                    fileItem = JsonConvert.DeserializeObject<FileItem>(responseBodyasString);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e.Message.ToString());
            }

            return fileItem;
        }

        /// <summary>
        /// Same flow as PutFile, but it posts to putAttachmentFile and identifies the target item
        /// by itemId instead of sending path and overwrite headers.
        /// </summary>
        public async Task<FileItem> PutAttachmentFile(IFileListEntry file, string listName, int itemId)
        {
            FileItem fileItem = new FileItem();


            try
            {
                HttpContent content = await GetContentByFileTypeAsync(file);
                content.Headers.Add("listname", listName);
                content.Headers.Add("filename", file.Name);
                content.Headers.Add("itemId", itemId.ToString());

                HttpResponseMessage response = await PostAsync("putAttachmentFile", content);

                if (response.Content != null)
                {
                    String responseBodyasString = await response.Content.ReadAsStringAsync();
                    fileItem = JsonConvert.DeserializeObject<FileItem>(responseBodyasString);
                }


            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message.ToString());
            }
            return fileItem;
        }

        /// <summary>
        /// Reads the whole file into memory and then chooses the body by MIME type. A Type
        /// containing "image", such as "image/png", is sent as raw bytes. Anything else, such as
        /// "application/pdf", is wrapped as multipart form data in one part named "upload", with
        /// the quotes included, that carries the file name.
        /// </summary>
        private async Task<HttpContent> GetContentByFileTypeAsync(IFileListEntry file)
        {
            var stream = new MemoryStream();
            await file.Data.CopyToAsync(stream);
            var bytes = stream.ToArray();
            if (file.Type.Contains("image"))
            {
                return new ByteArrayContent(bytes);

            }
            else
            {
                return new MultipartFormDataContent()
                {
                    { new ByteArrayContent(bytes), "\"upload\"", file.Name }
                };
            }
        }

        public async Task DeleteFile(FileItem fileItem)
        {
            // A null item is ignored, and no request is sent for it.
            if (fileItem == null) return;

            DeleteFileRequestModel deleteFile = new DeleteFileRequestModel
            {
                ServerRelativeUrl = fileItem.ServerRelativeUrl
            };

            // The response is discarded, so the caller is not told whether the delete succeeded.
            _ = await PostAsJsonAsync("DeleteFileExternal", deleteFile);
        }
        /// <summary>
        /// Base-class hook; it sets this client's address extension through SetBaseAdressExtension.
        /// </summary>
        protected override void OnHttpMethodEnter()
        {
            SetBaseAdressExtension(baseAdressExtension);
        }
    }
}
