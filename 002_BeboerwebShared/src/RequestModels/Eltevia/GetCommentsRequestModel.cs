namespace Beboerweb.Shared.RequestModels.Eltevia
{
    /// <summary>
    /// Represents a type used send post requests to the comments API.
    /// </summary>
    public class GetCommentsRequestModel
    {
        /// <summary>
        /// Gets or sets the ParentItemId Get comments to a specific item from the Items list.
        /// </summary>
        public int? ParentItemId { get; set; }

        /// <summary>Gets or sets a value indicating whether DisplayInternal.</summary>
        public bool? DisplayInternal { get; set; }

        /// <summary>Gets or sets the RowLimit.</summary>
        public uint RowLimit { get; set; }

        /// <summary>Gets or sets the PagingInfo.</summary>
        public string PagingInfo { get; set; } // SharePoint returns next and previous links on the Json

        /// <summary>Gets or sets the CurrentUserId.</summary>
        public int CurrentUserId { get; set; }
    }
}
