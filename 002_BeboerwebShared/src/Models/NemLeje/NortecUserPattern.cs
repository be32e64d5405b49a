/*
 * Holds default formats for a user id and its four parts. The id pattern's digit groups (1, 2, 4,
 * 2) match the lengths of the company, department, tenancy and tenant formats.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class NortecUserPattern
    {
        public string NortecUserIdFormat { get; set; } = "0-00-0000-00";
        public string CompanyNumberFormat { get; set; } = "0";
        public string DepartmentNumberFormat { get; set; } = "00";
        public string TenancyNumberFormat { get; set; } = "0000";
        public string TenantNumberFormat { get; set; } = "00";
    }
}
