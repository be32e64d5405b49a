/*
 * Holds one membership of a member in a company, keyed by MemberCompanyNo and MemberNo, with its
 * status and lifecycle dates. The numbers, the fee exemption and the tenancy type are non-nullable
 * and read 0 or false when unset, while every date may be null.
 */
using System;
using System.Runtime.Serialization;

namespace Beboerweb.Shared.Models.NemLeje
{
    public class Membership
    {
        public ExtensionDataObject ExtensionData { get; set; }
        public DateTime? ActivationDate { get; set; }
        public short CompanyNo { get; set; }
        public bool ExcemptFromFees { get; set; }
        public DateTime? JoinDate { get; set; }
        public short MemberCompanyNo { get; set; }
        public decimal MemberNo { get; set; }
        public string NewStatus { get; set; }
        public DateTime? QuitDate { get; set; }
        public DateTime? RenewalDate { get; set; }
        public string Status { get; set; }
        public DateTime? SuspendedToDate { get; set; }
        public short TenancyType { get; set; }
        public string WaitListType { get; set; }
    }
}
