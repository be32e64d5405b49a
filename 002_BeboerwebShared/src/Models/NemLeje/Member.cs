/*
 * Holds one member's personal, education, housing-certificate, rent-preference and
 * current-residence data as settable properties with no logic of their own. Every property is a
 * string or a nullable value type, so any field can be unset and reads back as null, and callers
 * must check before use. The member is keyed by MemberCompanyNo with MemberNo, the same pair that
 * Membership carries as non-nullable short and decimal.
 */
using System;

namespace Beboerweb.Shared.Models.NemLeje
{
    public class Member
    {
        public string PostalCodeCity { get; set; }
        public string Country { get; set; }
        public string CoAddress { get; set; }
        public string Address { get; set; }
        public short? Adults { get; set; }
        public string BillingType { get; set; }
        public DateTime? Birthday { get; set; }
        public int? Children { get; set; }
        public short? Cpr42 { get; set; }
        public int? Cpr62 { get; set; }
        public string CprNo { get; set; }
        public string CprSerialNo { get; set; }
        public string Criteria1 { get; set; }
        public string Criteria2 { get; set; }
        public string Criteria3 { get; set; }
        public string Criteria4 { get; set; }
        public string Criteria5 { get; set; }
        public bool? DigitalPostAccepted { get; set; }
        public short? Education { get; set; }
        public bool? EducationDocumentationReceived { get; set; }
        public DateTime? EducationEnd { get; set; }
        public DateTime? EducationExpectedEnd { get; set; }
        public DateTime? EducationStart { get; set; }
        public int? EducationalInstitution { get; set; }
        public int? EgdiNo1 { get; set; }
        public int? GroupNo { get; set; }
        public short? HousingCertificateCompanyNo { get; set; }
        public short? HousingCertificateDepartmentNo { get; set; }
        /// <summary>
        /// The housing-certificate fields form one group: company and department numbers, expiry,
        /// whole-company flag, room count, and paid amount and date. Nothing here checks that they
        /// are set together.
        /// </summary>
        public DateTime? HousingCertificateExpires { get; set; }
        public bool? HousingCertificateForEntireCompany { get; set; }
        public byte? HousingCertificateNoOfRooms { get; set; }
        public decimal? HousingCertificatePaidAmount { get; set; }
        public DateTime? HousingCertificatePaidDate { get; set; }
        /// <summary>
        /// MinimumRent and MaximumRent are short?, so each holds at most 32767, and nothing here
        /// checks that the minimum is not above the maximum.
        /// </summary>
        public short? MaximumRent { get; set; }
        public short? MemberCompanyNo { get; set; }
        public decimal? MemberNo { get; set; }
        public short? MinimumRent { get; set; }
        public byte? NoOfYears { get; set; }
        public byte? OfferByEmail { get; set; }
        public DateTime? PartnerBirthday { get; set; }
        public string PartnerCprSerialNo { get; set; }
        public string Pet { get; set; }
        public DateTime? PreferredMoveInDate { get; set; }
        /// <summary>
        /// The Residence fields name the member's current tenancy by company, department, tenancy
        /// and tenant number, the same four numbers MemberOffer holds as int.
        /// </summary>
        public short? ResidenceCompanyNo { get; set; }
        public short? ResidenceDepartmentNo { get; set; }
        public short? ResidenceTenancyNo { get; set; }
        public byte? ResidenceTenantNo { get; set; }
    }
}
