/*
 * Describes offers made to a member and a success flag for a reply. MemberOffer holds the offer's
 * company, department, tenancy and tenant numbers, its answer fields, dates and documents. It
 * nests an OfferTenancy with the dwelling's size, rent lines and deposit, and OfferTenancyRent
 * gives one named rent line. MemberOfferResponse carries only IsSuccess.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;
    using System.Collections.Generic;

    public class MemberOfferResponse
    {
        public bool IsSuccess { get; set; }
    }

    public class MemberOffer
    {
        public string offerDoc { get; set; }
        public File departmentPicture { get; set; }
        public string TenancyTypeName { get; set; }
        public string ApartmentTypeName { get; set; }
        public int? SameDepartmentRecentRejects { get; set; }
        public string Answer { get; set; }
        public string AnswerCode { get; set; }
        public DateTime? AnswerDate { get; set; }
        public DateTime? Approved { get; set; }
        public string Comment { get; set; }
        public string CompanyName { get; set; }
        public int CompanyNo { get; set; }
        public DateTime? Created { get; set; }
        public DateTime? Deadline { get; set; }
        public string DepartmentName { get; set; }
        public int DepartmentNo { get; set; }
        public bool DocumentAvailable { get; set; }
        public int MemberCompanyNo { get; set; }
        /// <summary>
        /// MemberNo is double here but decimal in Membership and decimal? in Member, so converting
        /// from those needs an explicit cast.
        /// </summary>
        public double MemberNo { get; set; }
        public DateTime? MoveInDate { get; set; }
        public string OfferId { get; set; }
        public int? Placement { get; set; }
        public string PriorityCode { get; set; }
        public string PriorityCodeX { get; set; }
        /// <summary>
        /// Tenancy repeats CompanyNo, DepartmentNo and TenancyNo, and nothing here keeps them equal
        /// to the offer's own numbers.
        /// </summary>
        public OfferTenancy Tenancy { get; set; }
        /// <summary>
        /// TenancyFloorPlan.TenancyNo is a string while TenancyNo here is an int, so matching plans
        /// to this offer needs a conversion.
        /// </summary>
        public List<TenancyFloorPlan> TenancyFloorPlan { get; set; }
        public int TenancyNo { get; set; }
        public int TenantNo { get; set; }
        public string depositCustomText { get; set; }
    }

    public class OfferTenancy
    {
        public string Address { get; set; }
        public int ApartmentType { get; set; }
        public string BBRNo { get; set; }
        public double? BBRSqm { get; set; }
        public int CompanyNo { get; set; }
        public int DepartmentNo { get; set; }
        public double? Deposit { get; set; }
        public int? FictiveDepartmentNo { get; set; }
        public string HousingType { get; set; }
        public bool InternetAvailable { get; set; }
        public bool InternetStandard { get; set; }
        public string LocalCity { get; set; }
        public string Location { get; set; }
        public DateTime? MoveInDate { get; set; }
        public int? MunicipalityNo { get; set; }
        public int Pets { get; set; }
        /// <summary>
        /// RentGross is required but RentNet is nullable. Both are double, unlike the decimal rents
        /// in Tenancy.
        /// </summary>
        public double RentGross { get; set; }
        public double? RentNet { get; set; }
        public List<OfferTenancyRent> Rents { get; set; }
        public int Rooms { get; set; }
        public int TenancyNo { get; set; }
        public double TenancySqm { get; set; }
        public int TenancyType { get; set; }
        public string TerminationPeriod { get; set; }
        public string ZipCity { get; set; }
    }

    public class OfferTenancyRent
    {
        /// <summary>
        /// Amount may be null; FieldNo and Name identify the rent line.
        /// </summary>
        public double? Amount { get; set; }
        public int FieldNo { get; set; }
        public string Name { get; set; }
    }
}
