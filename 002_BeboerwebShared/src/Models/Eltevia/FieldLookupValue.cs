/*
 * Defines three small shapes for lookup values. FieldLookupValue and LookupValue both pair an id
 * with a title and lookup field, under different id names. FieldUserValue pairs a user's lookup id
 * and value with an email.
 */
namespace Beboerweb.Shared.Models.Eltevia
{
    public class FieldLookupValue
    {
        public int LookupId { get; set; }
        public string Title { get; set; }
        public string LookupField { get; set; }

    }

    public class FieldUserValue
    {
        public string Email { get; set; }
        public int LookupId { get; set; }
        public string LookupValue { get; set; }

    }

    public class LookupValue
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string LookupField { get; set; }
    }
}
