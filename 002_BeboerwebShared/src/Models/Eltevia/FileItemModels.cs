/*
 * Describes files attached to content. FileItem holds one file's id, URLs, name, extension and
 * friendly name. FileItemCollection groups a list of them with a next string and a totalrows
 * count, and Item and FormField use it to carry their files.
 */
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class FileItem
    {
        public int Id { get; set; }
        public string DownloadUrl { get; set; }
        public string ServerRelativeUrl { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public string FriendlyName { get; set; }
        public string FileRef { get; set; }
    }
    public class FileItemCollection
    {
        public List<FileItem> fileitems { get; set; }
        public string next { get; set; }
        public int totalrows { get; set; }
    }

}
