/*
 * A company and department number pair naming one department.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class FunctionRoomDepartment
    {
        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }
    }
}
