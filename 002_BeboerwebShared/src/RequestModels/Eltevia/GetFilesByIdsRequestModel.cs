namespace Beboerweb.Shared.RequestModels.Eltevia
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a type used send post requests to get files api.
    /// </summary>
    public class GetFilesByIdsRequestModel
    {
        /// <summary>Gets or sets the ItemId.</summary>
        public int ItemId { get; set; }

        /// <summary>Gets or sets the ItemType.</summary>
        public string ItemType { get; set; }

        /// <summary>Gets or sets the Ids.</summary>
        public List<int> Ids { get; set; }

        /// <summary>Gets or sets the FileItemType.</summary>
        public string FileItemType { get; set; }
    }
}
