/*
 * Points to one floor-plan file by id and path. TenancyNo is a string while the company and
 * department numbers are ints.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class TenancyFloorPlan
    {
        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }

        public int FileId { get; set; }

        public string Path { get; set; }

        public string TenancyNo { get; set; }
    }
}
