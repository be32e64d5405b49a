/*
 * Rent setup for a function room: one rent per weekday, a rent for subsequent days and a weekend
 * rent.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System.Collections.Generic;

    public class FunctionRoomRentss
    {
        public List<FunctionRoomDailyRent> DailyRent { get; set; }

        public FunctionRoomRent SubsequentDayRent { get; set; }

        public FunctionRoomRent WeekendRent { get; set; }
    }
}
