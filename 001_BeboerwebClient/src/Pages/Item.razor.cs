/*
 * A Blazor page loads one item, chosen by the route's type and numeric id, using the current
 * user's groups. If the item lists any file ids, it also fetches those files. The page lets the
 * user download any of those files. DownloadFile relies on the FileItem objects produced during
 * OnInitializedAsync.
 */
using Beboerweb.Shared.Models.NemLeje;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Text.Json;
using Beboerweb.Client.Services.DownloadableFiles;

namespace Beboerweb.Client.Pages
{
    [Route("/Item/{ItemType}/{id}")]
    public partial class Item
    {

        [Parameter]
        public string id { get; set; }

        [Parameter]
        public string ItemType { get; set; }

        [Inject]
        private IDownloadFileService fileService { get; set; }

        [Inject]
        private TenantClient tenantClient { get; set; }
        [Inject]
        private FileClient fileClient { get; set; }
        [Inject]
        private NavigationManager navManager { get; set; }
        [Inject]
        private ItemClient client { get; set; }
        public async Task DownloadFile(FileItem file)
        {
            var filesStr = file.FileRef;
            // The download address is the app's base URI, then the letter "m", then the file's
            // FileRef.
            var url = navManager.BaseUri + "m" + filesStr;
            var filename = file.FriendlyName;
            // With no friendly name, the file extension forms a fallback, so "pdf" gives
            // "attachment.pdf".
            if (String.IsNullOrEmpty(filename)) {
                filename = "attachment." + file.FileExtension;
            }
            
            await fileService.DownloadFileAsync(url, filename);
        }

        private Beboerweb.Shared.Models.Eltevia.Item ItemDetail;

        protected override async Task OnInitializedAsync()
        {
            var egUser = await tenantClient.GetCurrentEGUserAsync(false);
            // Int32.Parse throws if the route id is not an integer.
            ItemDetail = await client.GetItemByIdAsync(Int32.Parse(id), ItemType, egUser.UserGroups.ToArray());
            // Files are requested only when FilesId is non-null and non-empty.
            if (ItemDetail.FilesId != null && ItemDetail.FilesId.Count > 0)
            {
                ItemDetail.FileItemCollection = await fileClient.GetFilesByIdsAsync(ItemDetail.Id, ItemType, ItemDetail.FilesId, "File").ConfigureAwait(false);
            }
        }
    }
}
