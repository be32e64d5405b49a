/*
 * Holds a Link string with the same ServerId, Session, Return and RetunTime header strings as
 * NortecBookings.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class NortecLink
    {
        public string ServerId { get; set; }
        public string Session { get; set; }
        public string Return { get; set; }
        public string Link { get; set; }
        public string RetunTime { get; set; }
    }
}
