namespace Beboerweb.Shared.RequestModels.Eltevia
{
    using System;

    /// <summary>
    /// Value-type filters CasePriority and Category default to 0 when omitted, unlike the nullable
    /// dates and Amount.
    /// </summary>
    public class GetCasesRequestModel
    {
        /// <summary>Gets or sets the Amount. of Items to get</summary>
        public uint? Amount { get; set; }

        /// <summary>
        /// Gets or sets the NextUrl recieved from a previous call to get items
        /// Overrides Skip
        /// </summary>
        public string NextUrl { get; set; }

        /// <summary>Gets or sets the OrderBy.</summary>
        public string OrderBy { get; set; }

        /// <summary>
        /// Gets or sets the OrderDirection.
        /// "asc" or "desc"
        /// </summary>
        public string OrderDirection { get; set; }

        /// <summary>
        /// Gets or sets the QueryString.
        /// A KQL query
        /// If this property is set AND ANY OTHER METHOD PARAMETER IS SET,
        /// the method paramters of this method will be added to the querystring
        /// </summary>
        public string QueryString { get; set; }

        /// <summary>Gets or sets the UpdatedAfterDate.</summary>
        public DateTime? UpdatedAfterDate { get; set; }

        /// <summary>Gets or sets the UpdatedBeforeDate.</summary>
        public DateTime? UpdatedBeforeDate { get; set; }

        /// <summary>Gets or sets the CaseAssignedTo.</summary>
        public string CaseAssignedTo { get; set; }

        /// <summary>Gets or sets the CaseActive.</summary>
        public string CaseActive { get; set; }

        /// <summary>Gets or sets the CasePriority.</summary>
        public int CasePriority { get; set; }

        /// <summary>Gets or sets the Category.</summary>
        public int Category { get; set; }

        /// <summary>Gets or sets the ContentType.</summary>
        public string ContentType { get; set; }

        /// <summary>Gets or sets the InteressentNumber.</summary>
        public string InteressentNumber { get; set; }
    }
}
