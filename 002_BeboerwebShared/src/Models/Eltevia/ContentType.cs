namespace Beboerweb.Shared.Models.Eltevia
{
    /// <summary>
    /// Kind of case a tenant can create; ShortSystemName keys its texts and translations.
    /// </summary>
    public class ContentType
    {
        public string ContentTypeId { get; set; }
        public string ShortSystemName { get; set; }
        public string SystemName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
