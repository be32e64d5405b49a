using System;

namespace Beboerweb.Shared.Models.NemLeje
{
    // used as response in both /GetDepartmentDocuments and /GetTenancyDocuments
    public class DepartmentDocumentNiceFile
    {
        /// <summary>
        /// FileDate sorts the list with the newest document first.
        /// </summary>
        public string Filename { get; set; }
        public string Path { get; set; }
        public string TypeName { get; set; }
        public string PrettyTypeName { get; set; }
        public DateTime FileDate { get; set; } // for sortering rul , most recent at the top
    }
}
