/*
 * Result of validating a function room booking: a list of suggested periods, each with start and
 * end, rule texts, a day count and flags for availability, conflict and changing its length.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System.Collections.Generic;

    public class FunctionRoomBookingValidateResponse
    {
        public List<FunctionRoomBookingSuggestion> validBookings { get; set; }
    }

    public class FunctionRoomBookingSuggestion
    {
        public System.DateTime start { get; set; }

        public System.DateTime end { get; set; }

        public string ruletext { get; set; }

        public string ruleHelpText { get; set; }

        public int numberofDays { get; set; }

        public bool isAvailable { get; set; }

        public bool canAddDays { get; set; }

        public bool canSubtract { get; set; }

        public bool conflict { get; set; }
    }
}
