namespace Beboerweb.Shared.RequestModels.Eltevia
{
    /// <summary>
    /// Represents a type used send post requests to get item by id api.
    /// </summary>
    public class GetItemByIdRequestModel
    {
        /// <summary>
        /// Gets or sets the Id of the item to request.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Type of item to request.
        /// Knows values:
        /// evt,artikkel,enkelt,avanceretGruppeDebat,avanceretDebat,sag,sagsbehandling,contentpages.
        /// </summary>
        public string ItemType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsEditMode. If true,
        /// UseLiveSharePointData to true to get unpublished data.
        /// </summary>
        public bool IsEditMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ShouldConvertTextImagesToMiddlewareFriendlyLinks.
        /// </summary>
        public bool ShouldConvertTextImagesToMiddlewareFriendlyLinks { get; set; }

        /// <summary>
        /// Gets or sets the ExternalGroups.
        /// Only used when requesting items from an external middleware.
        /// </summary>
        public string[] ExternalGroups { get; set; }
    }
}
