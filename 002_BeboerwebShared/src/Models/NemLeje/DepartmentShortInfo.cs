/*
 * Short summary of a department: name, numbers, address, and a selected flag for lists.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class DepartmentShortInfo
    {
        public string Name { get; set; }

        public int DepartmentNo { get; set; }

        public int CompanyNo { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// LocalCity is typed as object, so its shape is open.
        /// </summary>
        public object LocalCity { get; set; }

        public string ZipCity { get; set; }

        public bool selected { get; set; }
    }
}
