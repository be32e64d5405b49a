/*
 * Request body naming the file to delete by its server-relative URL.
 */
namespace Beboerweb.Shared.RequestModels.Eltevia
{
    public class DeleteFileRequestModel
    {
        public string ServerRelativeUrl { get; set; }
    }
}
