using System.Collections.Generic;

namespace Beboerweb.Shared.Models.Eltevia
{
    /// <summary>
    /// The fields of a content type's form, with the values of one case where it belongs to a case.
    /// </summary>
    public class FormMetaData
    {
        public string SystemName { get; set; }
        public string Description { get; set; }
        public List<FormMetaDataField> Fields { get; set; }
    }
}
