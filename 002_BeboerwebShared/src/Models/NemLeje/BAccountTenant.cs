/*
 * Plain data holder naming one tenant within a tenancy by company, department, tenancy and tenant
 * numbers, with a level and two status flags.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class BAccountTenant
    {
        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }

        public int TenancyNo { get; set; }

        public int TenantLevel { get; set; }

        public int TenantNo { get; set; }

        public bool IsBiTenancy { get; set; }

        public bool IsCurrentTenant { get; set; }
    }
}
