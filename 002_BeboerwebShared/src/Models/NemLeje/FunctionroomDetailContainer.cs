namespace Beboerweb.Shared.Models.NemLeje
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a container used by the booking frontend.
    /// contains the function room itself as well as the dates that are booked.
    /// </summary>
    public class FunctionRoomDetailContainer
    {
        /// <summary>
        /// bookeddates lets the frontend grey out taken days without another request.
        /// </summary>
        public FunctionRoomSearchObject functionroom { get; set; }

        public List<DateTime> bookeddates { get; set; }
    }
}
