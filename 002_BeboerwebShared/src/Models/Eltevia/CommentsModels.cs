/*
 * Describes a page of comments. CommentsResult wraps an array of CommentItem with paging info and
 * a row limit. Each CommentItem carries its author and editor, text, timestamps, attachments and
 * image references, and can hold replies in Children, so comments form a tree.
 */
using System;
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class CommentsResult
    {
        public CommentItem[] Results { get; set; }
        public string PagingInfo { get; set; }
        public int RowLimit { get; set; }
    }

    public class CommentItem
    {
        public DocumentLibraryItem[] AttachmentFiles { get; set; }
        public bool Attachments { get; set; }
        public string AuthorEmail { get; set; }
        public int UserId { get; set; }
        public string AuthorTitle { get; set; }
        public UserOrGroup Author { get; set; }
        public string Text { get; set; }
        public DateTime CreateDateTime { get; set; }
        public string EditorEmail { get; set; }
        public int EditorId { get; set; }
        public string EditorTitle { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// The images appear twice, once as bare ids here and once as full items in
        /// ImageItemCollection, and nothing in this class keeps the two lists in step.
        /// </summary>
        public int[] ImagesIds { get; set; }
        public bool Internal { get; set; }
        public string ItemType { get; set; }
        public bool HasUserLiked { get; set; }
        public DateTime Modified { get; set; }
        public int ParentItemId { get; set; }
        public string Title { get; set; }
        public List<CommentItem> Children { get; set; }

        public IList<ImageItem> ImageItemCollection { get; set; }
}
}
