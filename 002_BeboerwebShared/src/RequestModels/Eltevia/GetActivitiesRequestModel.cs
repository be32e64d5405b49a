namespace Beboerweb.Shared.RequestModels.Eltevia
{
    /// <summary>
    /// Flags default to false, so drafts and activities past their registration deadline are left
    /// out unless asked for.
    /// </summary>
    public class GetActivitiesRequestModel
    {
        /// <summary>
        /// Include drafts If true, drafts are included from search results
        /// </summary>
        public bool IncludeDrafts { get; set; }

        /// <summary>
        /// Only used when getting activities for external sites.
        /// </summary>
        public string[] externalGroups { get; set; }

        /// <summary>
        /// An unset authorId arrives as 0, so a receiver cannot tell "no author filter" from author
        /// 0.
        /// </summary>
        public int authorId { get; set; }

        public bool IncludeRegistrationDeadlinePassed { get; set; }
    }
}
