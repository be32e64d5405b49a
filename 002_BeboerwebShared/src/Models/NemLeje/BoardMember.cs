/*
 * Plain data holder for one board member: company and department numbers, role, contact details
 * and election period.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;

    public class BoardMember
    {
        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }

        public string Name { get; set; }

        public string RoleType { get; set; }

        public int InteressentNo { get; set; }

        public string GroupName { get; set; }

        public string Email { get; set; } // Mail 1

        public string WorkPhone { get; set; }

        public string HomePhone { get; set; }

        public string MobilePhone { get; set; }

        public string CompanyName { get; set; }

        public string DepartmentName { get; set; }

        public string Address { get; set; }

        public string ZipCity { get; set; }

        /// <summary>
        /// RoleID sits beside the text RoleType; nothing in this class keeps the two in step.
        /// </summary>
        public int RoleID { get; set; }

        public string ThirdEmail { get; set; } // Mail 3

        public string SecondEmail { get; set; } // Mail 2

        /// <summary>
        /// Elected, FromDate and ToDate are all nullable, so any of them may be absent and must be
        /// checked before use.
        /// </summary>
        public DateTime? Elected { get; set; }

        public DateTime? FromDate { get; set; }

        public DateTime? ToDate { get; set; }
    }
}
