/*
 * Describes entries of a document library. DocumentLibraryItems splits a listing into Files and
 * Folders, and both use the same DocumentLibraryItem type. That type carries path fields
 * (FileLeafRef, FileRef, FileDirRef), child counts, unique ids, download and preview URLs, author
 * and editor, an edit permission flag, an active window, a category and tags.
 */
using System;
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class DocumentLibraryItems
    {
        /// <summary>
        /// Folders reuse the file type, so file-only fields such as DownloadUrl or FileType may
        /// simply be left unset on a folder entry.
        /// </summary>
        public List<DocumentLibraryItem> Files { get; set; }
        public List<DocumentLibraryItem> Folders { get; set; }


    }

    public class DocumentLibraryItem
    {
        public string FileLeafRef { get; set; }
        public string Title { get; set; }
        public DateTime Modified { get; set; }
        public DateTime Created { get; set; }
        public string FileRef { get; set; }

        public string FileDirRef { get; set; }

        public int ItemChildCount { get; set; }
        public int FolderChildCount { get; set; }

        public string ParentUniqueId { get; set; }
        public string UniqueId { get; set; }
        public string FileSystemObjectType { get; set; }
        public string DownloadUrl { get; set; }
        public string FileType { get; set; }

        public string FriendlyName { get; set; }

        public string FileIconName { get; set; }

        public SPAuthorModel Author { get; set; }
        public SPAuthorModel Editor { get; set; }

        public bool CanCurrentUserEdit { get; set; }

        /// <summary>
        /// Both dates are non-nullable, so an item without an active window reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ActiveFrom { get; set; }
        public DateTime ActiveTo { get; set; }
        public CategoryItem Category { get; set; }

        public Tag[] Tags { get; set; }
        public int Id { get; set; }
        public string PreviewUrl { get; set; }
        public string EncodedPreviewUrl { get; set; }

    }
}
