/*
 * Tenant holds two parallel sets of the same data, one with a Field suffix and one without, plus
 * contact fields. Nothing in the class copies between the two sets, so each is filled and read on
 * its own. Several members differ in nullability between the sets, so code moving values across
 * must decide what a null becomes.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class Tenant
    {
        /// <summary>
        /// InteressentNo, Address, PostalCodeCity, Email and the phone numbers have no Field
        /// counterpart.
        /// </summary>
        public int InteressentNo { get; set; }
        public string Address { get; set; }
        public string PostalCodeCity { get; set; }
        public string Email { get; set; }
        public string HomePhone { get; set; }
        public string MobilePhone { get; set; }
        public System.DateTime? AvailableDateField { get; set; }
        public string BillingTypeField { get; set; }
        public System.DateTime? BirthdayField { get; set; }
        /// <summary>
        /// CompanyNoField is short while CompanyNo is short?, so a null CompanyNo has no Field
        /// value. The reverse holds for TenancyNoField (short?) and TenancyNo (short), and for
        /// TenantLevelField and TenantNoField (byte?) against TenantLevel and TenantNo (byte).
        /// </summary>
        public short CompanyNoField { get; set; }
        public string CprNoField { get; set; }
        public string CprSerialNoField { get; set; }
        public string Criteria1Field { get; set; }
        public string Criteria2Field { get; set; }
        public string Criteria3Field { get; set; }
        public string Criteria4Field { get; set; }
        public string Criteria5Field { get; set; }
        public System.DateTime? DateOfNextStudyCheckField { get; set; }
        public System.DateTime? DateOfStudyCheckField { get; set; }
        public short DepartmentNoField { get; set; }
        public bool? DigitalPostAcceptedField { get; set; }
        public System.DateTime? EducationDocumentationDateField { get; set; }
        public System.DateTime? EducationExpectedEndField { get; set; }
        public System.DateTime? EducationStartField { get; set; }
        public System.DateTime? ExpirationForTenancyField { get; set; }
        public int? InteressentNo2Field { get; set; }
        /// <summary>
        /// IsBiTenancyField and IsCurrentTenantField are bool? while IsBiTenancy and
        /// IsCurrentTenant are bool. Copying a null across needs a choice such as
        /// GetValueOrDefault(), which yields false.
        /// </summary>
        public bool? IsBiTenancyField { get; set; }
        public bool? IsCurrentTenantField { get; set; }
        public string NetsNumberField { get; set; }
        public System.DateTime? OccupationDateField { get; set; }
        public byte? OfferByEmailField { get; set; }
        public string ParagraphForTenancyField { get; set; }
        public bool SecondaryTenantOnTheContractField { get; set; }
        public short? TenancyNoField { get; set; }
        public byte? TenantLevelField { get; set; }
        public byte? TenantNoField { get; set; }
        public System.DateTime? VacateDateField { get; set; }
        public string VacateFromField { get; set; }

        /// <summary>
        /// These mirror the Field set by name without the suffix. DepartmentNo,
        /// SecondaryTenantOnTheContract, InteressentNo2, OfferByEmail and the dates keep the same
        /// type in both sets.
        /// </summary>
        public System.DateTime? AvailableDate { get; set; }
        public string BillingType { get; set; }
        public System.DateTime? Birthday { get; set; }
        public short? CompanyNo { get; set; }
        public string CprNo { get; set; }
        public string CprSerialNo { get; set; }
        public string Criteria1 { get; set; }
        public string Criteria2 { get; set; }
        public string Criteria3 { get; set; }
        public string Criteria4 { get; set; }
        public string Criteria5 { get; set; }
        public System.DateTime? DateOfNextStudyCheck { get; set; }
        public System.DateTime? DateOfStudyCheck { get; set; }
        public short DepartmentNo { get; set; }
        public bool? DigitalPostAccepted { get; set; }
        public System.DateTime? EducationDocumentationDate { get; set; }
        public System.DateTime? EducationExpectedEnd { get; set; }
        public System.DateTime? EducationStart { get; set; }
        public System.DateTime? ExpirationForTenancy { get; set; }
        public int? InteressentNo2 { get; set; }
        public bool IsBiTenancy { get; set; }
        public bool IsCurrentTenant { get; set; }
        public string NetsNumber { get; set; }
        public System.DateTime? OccupationDate { get; set; }
        public byte? OfferByEmail { get; set; }
        public string ParagraphForTenancy { get; set; }
        public bool SecondaryTenantOnTheContract { get; set; }
        public short TenancyNo { get; set; }
        public byte TenantLevel { get; set; }
        public byte TenantNo { get; set; }
        public System.DateTime? VacateDate { get; set; }
        public string VacateFrom { get; set; }
    }
}
