/*
 * Result of saving a consent: the method name, a message and a success flag.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class ConsentSaveReply
    {
        public string method { get; set; }

        public string msg { get; set; }

        public bool success { get; set; }
    }
}
