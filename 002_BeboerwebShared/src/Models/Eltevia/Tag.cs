/*
 * Holds one tag as a string id and a tag name.
 */
namespace Beboerweb.Shared.Models.Eltevia
{
    public class Tag
    {
        public string id { get; set; }
        public string tagName { get; set; }
    }
}
