namespace Beboerweb.Shared.Models.NemLeje
{
    /// <summary>
    /// Represents a container for Consent Info.
    /// </summary>
    public class ConsentInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether the tenant has mobile.
        /// </summary>
        public bool hasMobile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tenant has mail.
        /// </summary>
        public bool hasEmail { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tenant has unanswered consents.
        /// </summary>
        public bool hasUnansweredConsents { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tenant has Cpr.
        /// CPR is the leading key on all interresnter and tenants in generel in Denmark.
        /// That's why we also calls it Leading key in Nemleje.
        /// </summary>
        public bool hasCpr { get; set; }
    }
}
