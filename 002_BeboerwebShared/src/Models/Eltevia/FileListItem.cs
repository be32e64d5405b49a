/*
 * Describes one file in a list view using mostly camelCase properties: its active window, its
 * author and editor, its encoded URL and download URL, its size, extension and icon, a category,
 * tags, sharing groups, and its lookup metadata as FormMetaDataField entries.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class FileListItem
    {
        /// <summary>
        /// activeFrom and activeTo are non-nullable, so a file without an active window carries
        /// DateTime.MinValue.
        /// </summary>
        public DateTime activeFrom { get; set; }

        public DateTime activeTo { get; set; }
        public string authorEmail { get; set; }

        public int authorId { get; set; }

        public CategoryItem Category { get; set; }

        public DateTime createDateTime { get; set; }

        public String editor { get; set; }

        public String editorEmail { get; set; }

        public string encodedAbsUrl { get; set; }

        /// <summary>
        /// fileLength is kept as a string, so any sorting or arithmetic on sizes needs parsing
        /// first.
        /// </summary>
        public string fileLength { get; set; }

        public String fileExtension { get; set; }

        public bool hasParentContent { get; set; }

        public int id { get; set; }

        public string fileName { get; set; }

        public String shareWithGroupNames { get; set; }

        public Tag[] tags { get; set; }

        /// <summary>
        /// uniqueId is a Guid, unlike the string UniqueId on DocumentLibraryItem, so mapping
        /// between the two needs Guid parsing or formatting.
        /// </summary>
        public Guid uniqueId { get; set; }

        public DateTime updateDateTime { get; set; }

        public Boolean AllowEditing { get; set; }
        public string downloadUrl { get; set; }

        public string friendlyName { get; set; }

        public string fileIconName { get; set; }
        public IList<FormMetaDataField> lookupFields { get; set; }
    }
}
