namespace Beboerweb.Shared.Models.Eltevia
{
    /// <summary>
    /// One named setting of the customer, read from api/getsettings.
    /// </summary>
    public class Setting
    {
        public string Title { get; set; }
        public string Value { get; set; }
    }
}
