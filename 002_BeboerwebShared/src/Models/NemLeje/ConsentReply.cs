/*
 * Plain data holder for one reply to a consent, with a code, a numeric value and texts.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class ConsentReply
    {
        public string replycode { get; set; }

        public int reply { get; set; }

        public string replyText { get; set; }

        public string replyErrorText { get; set; }
    }
}
