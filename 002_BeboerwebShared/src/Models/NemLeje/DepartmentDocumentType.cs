/*
 * One document type in a file list, with its name, path, mask and display name.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class DepartmentDocumentType
    {
        public string name { get; set; }

        public string path { get; set; }

        public string mask { get; set; }

        public string create { get; set; } // can be ? or "true" or "Ja"

        public string prettyname { get; set; }

        /// <summary>
        /// createonly is a string like create, not a bool, so it must be compared as text.
        /// </summary>
        public string createonly { get; set; }

        public bool selected { get; set; }
    }
}
