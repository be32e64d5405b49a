/*
 * Board member record with its own ID, company and department numbers, role, contact details,
 * election data and period.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;

    public class Ixvitra_BoardMembers
    {
        public int ID { get; set; }

        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }

        public string Name { get; set; }

        public string RoleType { get; set; }

        public int InteressentNo { get; set; }

        public string GroupName { get; set; }

        /// <summary>
        /// Elected is a string here, while BoardMember keeps it as a nullable DateTime, so mapping
        /// between them needs a conversion.
        /// </summary>
        public string Elected { get; set; }

        /// <summary>
        /// FromDate is required while ToDate is nullable, so ToDate may be null.
        /// </summary>
        public DateTime FromDate { get; set; }

        public DateTime? ToDate { get; set; }

        public string Email { get; set; } // Mail 1

        /// <summary>
        /// Both elected-by numbers are nullable ints; ElectedByDepartmentName is a separate text
        /// field.
        /// </summary>
        public int? ElectedByCompany { get; set; }

        public int? ElectedByDepartment { get; set; }

        public string WorkPhone { get; set; }

        public string HomePhone { get; set; }

        public string MobilePhone { get; set; }

        public string ElectedByDepartmentName { get; set; }

        public string CompanyName { get; set; }

        public string DepartmentName { get; set; }

        public string Address { get; set; }

        public string ZipCity { get; set; }

        public int RoleID { get; set; }

        public string ThirdEmail { get; set; } // Mail 3

        public string SecondEmail { get; set; } // Mail 2
    }
}
