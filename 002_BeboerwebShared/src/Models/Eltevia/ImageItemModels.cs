/*
 * Describes images. ImageItem holds an image's id, file name, download URL, created and modified
 * times, mode and type. ImageItemCollection groups a list of them with a next string, in the same
 * way FileItemCollection groups files.
 */
using System;
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class ImageItem
    {
        public DateTime created { get; set; }
        public string downloadUrl { get; set; }
        public int id { get; set; }
        public string linkFilename { get; set; }
        public DateTime modified { get; set; }
        public string mode { get; set; }
        public string type { get; set; }
    }
    public class ImageItemCollection
    {
        public List<ImageItem> imageItems { get; set; }
        public string next { get; set; }
    }
}
