/*
 * Describes forms and their fields. A Form holds its texts, its target list by name and by Guid, a
 * raw Json string, and its Fields array. It also holds the user groups for selection and for
 * entries, the assigned user and the author, and permission and display flags. FormField covers a
 * single input with its value, limits, choice Values and attached FormFiles. FormMetaDataField is
 * a separate shape for metadata columns, with string Options or LookupValues and typed value
 * slots.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.Eltevia
{
    public class Form
    {

        public string Title { get; set; }
        public string Description { get; set; }
        public string Introduction { get; set; }
        public string List { get; set; }
        public string Json { get; set; }
        public int Id { get; set; }
        public bool Editable { get; set; }
        public Guid ListGuid { get; set; }
        /// <summary>
        /// Fields and Json sit side by side, and nothing in this class derives one from the other.
        /// </summary>
        public FormField[] Fields { get; set; }
        public List<UserOrGroup> SelectedUserGroups { get; set; }
        public List<UserOrGroup> EntriesUserGroups { get; set; }
        public Beboerweb.Shared.Models.Eltevia.User AssignedTo { get; set; }
        public Beboerweb.Shared.Models.Eltevia.User Author { get; set; }
        public bool CurrentUserCanEdit { get; set; }
        public bool EditableEntries { get; set; }
        public bool Searchable { get; set; }
        public bool UseAsNavigation { get; set; }

    }

    public class FormField
    {
        public string SystemName { get; set; }
        public string Type { get; set; }
        public string InputType { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string Placeholder { get; set; }
        /// <summary>
        /// The answer can live in Value as text or in DateValue, and an unset DateValue reads as
        /// DateTime.MinValue.
        /// </summary>
        public string Value { get; set; }
        public DateTime DateValue { get; set; }
        public bool Required { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Maxlength is nullable, so an absent limit can be told apart from zero. Min and Max fall
        /// back to 0 when unset, so an unset range looks the same as the range 0 to 0.
        /// </summary>
        public int? Maxlength { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        /// <summary>
        /// Each choice has its own selected flag, so more than one entry can be marked at once.
        /// </summary>
        public FormFieldValue[] Values { get; set; }
        public FileItemCollection FormFiles { get; set; }

    }

    public class FormFieldValue
    {
        public string label { get; set; }
        public string value { get; set; }
        public bool selected { get; set; }
    }

    public class FormMetaDataField
    {
        public string SystemName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsRequired { get; set; }
        public string DefaultValue { get; set; }
        public string Type { get; set; }
        public string InputType { get; set; }
        /// <summary>
        /// Choices come either as plain strings in Options or as id/title pairs in LookupValues.
        /// </summary>
        public string[] Options { get; set; }
        public int Rows { get; set; }
        /// <summary>
        /// The current value has three slots (Value, DateValue and BoolValue), and the non-nullable
        /// ones default to DateTime.MinValue and false when unset.
        /// </summary>
        public string Value { get; set; }
        public DateTime DateValue { get; set; }
        public bool BoolValue { get; set; }
        public string TypeAsString { get; set; }

        public IList<LookupValue> LookupValues { get; set; }

    }
}
