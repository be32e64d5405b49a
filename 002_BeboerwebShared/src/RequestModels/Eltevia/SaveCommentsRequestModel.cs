namespace Beboerweb.Shared.RequestModels.Eltevia
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a type used send post requests to save comments api.
    /// </summary>
    public class SaveCommentsRequestModel
    {
        /// <summary>Gets or sets the Id.</summary>
        public int Id { get; set; }

        /// <summary>Gets or sets the Title.</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets the Text.</summary>
        [Required]
        public string Text { get; set; }

        /// <summary>Gets or sets the ParentItemId.</summary>
        public int ParentItemId { get; set; }

        /// <summary>Gets or sets the SystemName.</summary>
        public string SystemName { get; set; }

        /// <summary>Gets or sets a value indicating whether Internal.</summary>
        public bool Internal { get; set; }

        /// <summary>Gets or sets the ImagesId.</summary>
        public IList<int> ImagesId { get; set; }

        /// <summary>Gets or sets the SuperUserGroupId.</summary>
        public int? SuperUserGroupId { get; set; }
    }
}
