namespace Beboerweb.Shared.Models.NemLeje
{
    /// <summary>
    /// Weekday is an int whose numbering is set by the source, not by DayOfWeek here.
    /// </summary>
    public class FunctionRoomDailyRent
    {
        public bool IsPartOfWeekend { get; set; }

        public FunctionRoomRent Rent { get; set; }

        public int Weekday { get; set; }
    }
}
