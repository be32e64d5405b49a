/*
 * Pairs a set of bookings with a link. NortecBookings shares ServerId, Session, Return and
 * RetunTime with NortecLink and adds Rate, all as strings.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class NortecBookingsAndLinksWrapper
    {
        public NortecBookings Bookings { get; set; }
        public NortecLink link { get; set; }
    }

    public class NortecBookings
    {
        public string ServerId { get; set; }
        public string Rate { get; set; }
        public string Session { get; set; }
        public string Return { get; set; }
        public string RetunTime { get; set; }
    }
}
