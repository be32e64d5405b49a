/*
 * Sorts a member's offers into unanswered, in-progress and answered lists. Each list is null until
 * set.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System.Collections.Generic;

    public class OfferList
    {
        public List<MemberOffer> UnAnswered { get; set; }

        public List<MemberOffer> InProgress { get; set; }

        public List<MemberOffer> Answered { get; set; }
    }
}
