/*
 * Holds Pbs, PbsCheck and Dbgr strings for a company and, when Departmentno is non-null, for one
 * department.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class PBSInfo
    {
        public int Companyno { get; set; }
        public int? Departmentno { get; set; }
        public string Pbs { get; set; }
        public string PbsCheck { get; set; }
        public string Dbgr { get; set; }
    }
}
