/*
 * Describes a page of list results. ItemsResult wraps an ItemForList array with paging info and a
 * row limit, in the same shape as CommentsResult. ItemForList is a lighter, mostly camelCase view
 * of a content item. It carries category, dates, author and editor, teaser, title, file metadata
 * and id lists, plus a month name, a metadata string, an optional parent meeting id and a user
 * language number.
 */
using System;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class ItemsResult
    {
        public ItemForList[] Results { get; set; }
        public string PagingInfo { get; set; }
        public int RowLimit { get; set; }
    }

    public class ItemForList
    {
        public int? category { get; set; }
        public string categoryName { get; set; }

        public DateTime createDateTime { get; set; }
        /// <summary>
        /// activeFrom is nullable here, unlike Item.ActiveFrom, so mapping from this list view to
        /// Item must choose a value for null.
        /// </summary>
        public DateTime? activeFrom { get; set; }
        public string createdBy { get; set; }
        public int createdByUserId { get; set; }
        public DateTime date { get; set; }
        public DateTime endDate { get; set; }
        public string MonthName { get; set; }
        public int id { get; set; }
        /// <summary>
        /// The image is an ImageItem here, while Item uses FileItem and DocumentLibraryItem for its
        /// images.
        /// </summary>
        public ImageItem image { get; set; }
        public string itemType { get; set; }
        public string metadata { get; set; }
        public string teaser { get; set; }
        public string title { get; set; }

        public DateTime updateDateTime { get; set; }
        public string updatedBy { get; set; }
        public int updatedByUserId { get; set; }

        public string editorEmail { get; set; }
        public string authorEmail { get; set; }
        public bool hasParentContent { get; set; }
        public string serverUrl { get; set; }
        public string docIcon { get; set; }
        public string fileLeafRef { get; set; }
        public string fileType { get; set; }
        public string fileSize { get; set; }
        public string fileRef { get; set; }
        public System.Collections.Generic.List<int> filesId { get; set; }
        public System.Collections.Generic.List<int> imagesId { get; set; }
        /// <summary>
        /// Nullable, so an item with no parent meeting holds null instead of 0.
        /// </summary>
        public int? ParentMeetingId { get; set; }
        public int UserLanguage { get; set; }
        public string TrustedText { get; set; }

    }
}
