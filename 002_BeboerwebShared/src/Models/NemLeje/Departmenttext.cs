/*
 * One headline and text block for a department, keyed by company and department numbers.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class Departmenttext
    {
        public int DepartmentNo { get; set; }

        public int CompanyNo { get; set; }

        public string Text { get; set; }

        public string Headline { get; set; }
    }
}
