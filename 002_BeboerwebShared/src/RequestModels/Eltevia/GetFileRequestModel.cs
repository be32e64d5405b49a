/*
 * Request body naming a file by server-relative URL and file name.
 */
namespace Beboerweb.Shared.RequestModels.Eltevia
{
    public class GetFileRequestModel
    {
        public string ServerRelativeUrl { get; set; }

        public string FileName { get; set; }
    }
}
