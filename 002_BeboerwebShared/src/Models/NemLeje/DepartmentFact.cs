/*
 * One fact shown for a department: a header, two icons, info text and a yes/no value held as a
 * string.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class DepartmentFact
    {
        public string Header { get; set; }

        public string Icon { get; set; }

        public string BeboerwebIcon { get; set; }

        public string InfoText { get; set; }

        public string YesNo { get; set; }
    }
}
