/*
 * Holds one staff member's contact details and role for a company department, with start and end
 * dates that may each be null.
 */
using System;

namespace Beboerweb.Shared.Models.NemLeje
{
    public class Personnel
    {
        public int CompanyNo { get; set; }
        public int DepartmentNo { get; set; }
        public string Name { get; set; }
        public string RoleType { get; set; }
        public string Occupation { get; set; }
        public string WorkPhone { get; set; }
        public string MobilePhone { get; set; }
        public DateTime? Started { get; set; }
        public DateTime? Ended { get; set; }
        /// <summary>
        /// Office hours come as five separate free-text slots rather than a list, so adding a sixth
        /// needs a new property.
        /// </summary>
        public string OfficeHours1 { get; set; }
        public string OfficeHours2 { get; set; }
        public string OfficeHours3 { get; set; }
        public string OfficeHours4 { get; set; }
        public string OfficeHours5 { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string HomePhone { get; set; }
        public string PostalCodeCity { get; set; }
        /// <summary>
        /// Email, SecondEmail and ThirdEmail are independent strings, and any of them may be null.
        /// </summary>
        public string SecondEmail { get; set; }
        public string ThirdEmail { get; set; }
        public int InternetNo { get; set; }
        public string Pic { get; set; }
    }
}
