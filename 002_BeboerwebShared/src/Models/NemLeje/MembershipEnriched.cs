/*
 * Carries a membership's status and dates together with the company's name and zip/city and the
 * tenancy type's display name.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;


    public class MembershipEnriched {
        public string CompanyName { get; set; }
        /// <summary>
        /// CompanyNo and TenancyType are int here but short in Membership, so copying from a
        /// Membership widens implicitly; MemberNo, ExcemptFromFees and ExtensionData have no
        /// counterpart here.
        /// </summary>
        public int CompanyNo { get; set; }
        public string CompanyZipCity { get; set; }
        public string TenancyTypeName { get; set; }
        public int TenancyType { get; set; }

        public DateTime? ActivationDate { get; set; }
        public DateTime? JoinDate { get; set; }
        public short MemberCompanyNo { get; set; }
        public string NewStatus { get; set; }
        public DateTime? QuitDate  { get; set; }
        public DateTime? RenewalDate { get; set; }
        public string Status { get; set; }
        public DateTime? SuspendedToDate { get; set; }
        public string WaitListType { get; set; }
    }
}
