/*
 * Plain data holder for one consent question shown to a tenant, with its answer state, its
 * possible replies and the raw definition behind it.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System.Collections.Generic;

    public class Consent
    {
        public bool isAnswered { get; set; }

        public string guid { get; set; }

        public string title { get; set; }

        public int number { get; set; }

        public string help { get; set; }

        public string answering { get; set; }

        public bool hasPossibilities { get; set; }

        public bool definitionNotExpired { get; set; }

        public bool definitionStarted { get; set; }

        public List<ConsentReply> replies { get; set; }

        /// <summary>
        /// consentDefRaw also has a title and number of its own; this class does not keep them in
        /// step with title and number above.
        /// </summary>
        public ConsentDefinition consentDefRaw { get; set; }

        public int sorting { get; set; }

        public bool AllYesOrNotApplicable { get; set; }

        public bool Expanded { get; set; }
    }
}
