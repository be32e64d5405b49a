namespace Beboerweb.Shared.RequestModels.Eltevia
{
    /// <summary>
    /// Represents a type used send post requests to get form metadata api.
    /// </summary>
    public class GetFormMetaDataModel
    {
        /// <summary>Gets or sets the Title.</summary>
        public string title { get; set; }

        /// <summary>Gets or sets the Name.</summary>
        public string name { get; set; }

        /// <summary>Gets or sets a value indicating whether ExcludeHiddenFields.</summary>
        public bool ExcludeHiddenFields { get; set; }

        /// <summary>Gets or sets a value indicating whether IncludeLookupValues.</summary>
        public bool IncludeLookupValues { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Sort.
        /// </summary>
        public bool Sort { get; set; }

        /// <summary>Gets or sets the ContentTypeId.</summary>
        public string ContentTypeId { get; set; }
    }
}
