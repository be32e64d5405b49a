/*
 * Holds a user's profile, contact details, role flags and stored login data, plus a small result
 * struct for sending a login by email.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;
    using System.Collections.Generic;

    public class EgUserContainer
    {
        public DateTime fetchTime { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string ZipCity { get; set; }

        public string Phone { get; set; }

        public string MobilePhone { get; set; }

        public string Email { get; set; }

        public string InternetNo { get; set; }

        /// <summary>
        /// MemberNo is a decimal here, while MemberCompany is an int; keep the types apart when
        /// comparing with other models.
        /// </summary>
        public decimal MemberNo { get; set; }

        public List<string> UserGroups { get; set; }

        public bool IsTenant { get; set; }

        public bool IsPrimaryTenant { get; set; }

        public bool IsFormerTenant { get; set; }

        public bool IsCommingTenant { get; set; }

        public bool IsMember { get; set; }

        public bool IsCompanyBoardMember { get; set; }

        public bool IsDepartmentBoardMember { get; set; }

        public bool IsLoggedIn { get; set; }

        public string PasswordHash { get; set; }

        public string PasswordEnc { get; set; }

        /// <summary>
        /// AcceptEmail is a nullable byte rather than a bool, so null means no value is stored and
        /// other values must be read as numbers.
        /// </summary>
        public byte? AcceptEmail { get; set; }

        public string mToken { get; set; }

        public string mUser { get; set; }

        /// <summary>
        /// Tenant is a nested object and may be null when no tenant data was set.
        /// </summary>
        public Tenant Tenant { get; set; }

        public int MemberCompany { get; set; }
    }

    /// <summary>
    /// SendEGLoginResult is a struct, so each assignment copies it and changes to a copy do not
    /// reach the original.
    /// </summary>
    public struct SendEGLoginResult
    {
        public bool emailSent { get; set; }

        public string error { get; set; }
    }
}
