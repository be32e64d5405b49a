/*
 * Two nested classes: DepartmentDocumentTypeListWrapper holds a Filelists, which holds the list of
 * DepartmentDocumentType entries.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System.Collections.Generic;

    public class Filelists
    {
        public List<DepartmentDocumentType> filelist { get; set; }
    }

    public class DepartmentDocumentTypeListWrapper
    {
        public Filelists filelists { get; set; }
    }
}
