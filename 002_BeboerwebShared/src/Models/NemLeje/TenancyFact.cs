/*
 * One tenancy fact: a header, two icon names, info text, and a YesNo value held as a string.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class TenancyFact
    {
        public string Header { get; set; }
        public string Icon { get; set; }
        public string BeboerwebIcon { get; set; }
        public string InfoText { get; set; }
        public string YesNo { get; set; }
    }
}
