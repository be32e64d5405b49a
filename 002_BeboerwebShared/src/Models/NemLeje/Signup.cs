/*
 * Action URL, button text, title and class, and info-panel text for a sign-up element, all plain
 * strings with no defaults.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class Signup
    {
        public string ActionUrl { get; set; }
        public string ButtonText { get; set; }
        public string ButtonTitle { get; set; }
        public string ButtonClass { get; set; }
        public string Infotext { get; set; }
        public string InfoButtonText { get; set; }
        public string InfoButtonTitle { get; set; }
        public string ButtonMoreInfo { get; set; }
    }
}
