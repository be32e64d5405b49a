/*
 * One address of a department, keyed by company and department numbers.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class DepartmentAddress
    {
        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// Location is typed as object, so its shape is not fixed here.
        /// </summary>
        public object Location { get; set; }

        public string ZipCity { get; set; }

        public string LocalCity { get; set; }
    }
}
