/*
 * Identifies a .cshtml view by customer directory, item directory and file name. ViewRequest pairs
 * such an identifier with a JSON string.
 */
namespace Beboerweb.Shared.Models.externalview
{

    public class ViewIdentifier
    {
        public string CustomerDirectory { get; set; }
        public string ItemDirectory { get; set; }
        public string CsHtmlFileName { get; set; }
    }

    public class ViewRequest
    {
        public ViewIdentifier ViewId { get; set; }
        public string Json { get; set; }
    }

}
