using System;

namespace Beboerweb.Shared.Models.NemLeje
{
    /// <summary>
    /// Shared file description used for department, tenancy and function room images and documents.
    /// </summary>
    public class File
    {
        public string TypeName { get; set; }
        public string FileName { get; set; }
        public string Path { get; set; }
        public bool RandomSelect { get; set; } // which config form in nemleje
        public bool TenancySelect { get; set; } // which config form in nemleje
        public bool DepartmentSelect { get; set; } // which config form in nemleje
        /// <summary>
        /// Nullable dates mean the date may be absent; sorting must handle null.
        /// </summary>
        public DateTime? FileNameDate { get; set; }  // which config form in nemleje
        public string AccessDepartment { get; set; } // which config form in nemleje
        public string AccessCompany { get; set; } // which config form in nemleje
        public bool WriteAccess { get; set; } // which config form in nemleje
        public DateTime? FileModifiedDate { get; set; }
        public string AbsUrl { get; set; }
        public string PdfFilename { get; set; }

    }
}
