/*
 * Data shapes for tenancy search and member handling. TenancySearchFormObject carries the chosen
 * filters and paging values, and TenancySearchOptions lists the choices offered for those filters.
 * TenancySearchResult returns a list of TenancyNemlejeBase summaries, each able to carry its own
 * coordinate, selected file and details. TenancyNemlejeDetails is a fuller record of one tenancy
 * with its rents, files and premises. MemberContainer and UserHandlerWrapper group a member with
 * tenants, tenancies, memberships and wishes, and Wish holds one set of criteria as small numeric
 * fields.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    /// <summary>
    /// Rent and deposit appear here only as preformatted Nice strings. TenancyNemlejeDetails holds
    /// both the numbers and these strings, and nothing in these classes derives one from the other.
    /// </summary>
    public class TenancyNemlejeBase
    {
        public int CompanyNo { get; set; }
        public int DepartmentNo { get; set; }
        /// <summary>
        /// FictiveDepartmentNo is typed object here but int? in TenancyNemlejeDetails, so copying
        /// between the two needs a conversion that handles null and non-integer values.
        /// </summary>
        public object FictiveDepartmentNo { get; set; }
        public int TenancyNo { get; set; }
        public string DepartmentName { get; set; }
        public bool InternetAvailable { get; set; }
        public bool InternetStandard { get; set; }
        /// <summary>
        /// TenancySqm is double here but double? in TenancyNemlejeDetails, so copying from details
        /// needs a fallback when the value is null.
        /// </summary>
        public double TenancySqm { get; set; }
        public int Rooms { get; set; }

        public string ZipCity { get; set; }
        public int TenancyType { get; set; }
        public string TenancyTypeName { get; set; }
        public int ApartmentType { get; set; }
        public string ApartmentTypeName { get; set; }
        public string RentGrossNice { get; set; }
        public string RentNetNice { get; set; }
        public string DepositNice { get; set; }
        public Beboerweb.Shared.Models.NemLeje.File SelectedFile { get; set; }
        public Beboerweb.Shared.Models.NemLeje.SearchCoordinate Coordinate { get; set; }
        public string UserStatus { get; set; }
        public string WishListStatus { get; set; }
        public string Address { get; set; }
        public string Location { get; set; }
        public string LocalCity { get; set; }
        public TenancyDetailsResult Details { get; set; }
    }

    /// <summary>
    /// Latitude and longitude are doubles here, stored with the company, department and tenancy
    /// numbers. Empty is a stored flag and is not computed from the coordinates.
    /// </summary>
    public class SearchCoordinate
    {
        public double Lat { get; set; }
        public double Lng { get; set; }
        public int CompanyNo { get; set; }
        public int DepartmentNo { get; set; }
        public int TenancyNo { get; set; }
        public string LookupAddress { get; set; }
        public string Category { get; set; }
        public bool Empty { get; set; }
    }

    public class TenancyNemlejeDetails
    {
        /// <summary>
        /// Rents, Files and Premises stay null until assigned, unlike the four lists in
        /// TenancySearchOptions that start empty.
        /// </summary>
        public System.Collections.Generic.List<TenancyRentValues> Rents { get; set; }
        public System.Collections.Generic.List<File> Files { get; set; }
        public NemlejeCoordinate Coordinate { get; set; }
        public File SelectedFile { get; set; }
        public System.Collections.Generic.List<TenancyPremis> Premises { get; set; }
        /// <summary>
        /// MinWait, MaxWait and WaitTypeId are nullable ints, and nothing here checks that MinWait
        /// is at most MaxWait.
        /// </summary>
        public int? MinWait { get; set; }
        public int? MaxWait { get; set; }
        public int? WaitTypeId { get; set; }
        public string Address { get; set; }
        public int CompanyNo { get; set; }
        public int DepartmentNo { get; set; }
        public int? FictiveDepartmentNo { get; set; }
        /// <summary>
        /// Deposit may be null while DepositNice is a separate string. RentGross and RentNet are
        /// likewise independent of their Nice forms, so changing a number does not update its text.
        /// </summary>
        public double? Deposit { get; set; }
        public string DepositNice { get; set; }
        public bool InternetAvailable { get; set; }
        public bool InternetStandard { get; set; }
        public string LocalCity { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// MoveInDate is non-nullable, so an unknown date reads as DateTime.MinValue.
        /// </summary>
        public System.DateTime MoveInDate { get; set; }
        /// <summary>
        /// Pets is a nullable int with PetsText beside it, and the class does not map one to the
        /// other.
        /// </summary>
        public int? Pets { get; set; }
        public string PetsText { get; set; }
        public double RentGross { get; set; }
        public double RentNet { get; set; }
        public string RentGrossNice { get; set; }
        public string RentNetNice { get; set; }
        public int Rooms { get; set; }
        public int TenancyNo { get; set; }
        public double? TenancySqm { get; set; }
        public double? TenancyBBRSqm { get; set; }
        public int TenancyType { get; set; }
        public string TenancyTypeName { get; set; }
        public string ZipCity { get; set; }
        public string Departmentname { get; set; }
        public string DepartmentURL { get; set; }
        public string UserStatus { get; set; }
        public string Reason { get; set; }
        public string WishListStatus { get; set; }
        public string RegionName { get; set; }
        public int RegionNo { get; set; }
        public int ApartmentType { get; set; }
        public string ApartmentTypeName { get; set; }
        public string HousingType { get; set; }
        public int? MunicipalityNo { get; set; }
    }

    public class TenancyPremis
    {
        public int PremisNo { get; set; }
        public string Text { get; set; }
    }

    public class TenancyRentValues
    {
        public string Name { get; set; }
        public double Amount { get; set; }
        public string AmountNice { get; set; }
    }

    /// <summary>
    /// Filter choices arrive as lists of strings, even rooms, which roomOption holds as an int
    /// Code, so matching them needs parsing. sqmmin, rentmax and petsvalue default to 0 when not
    /// sent.
    /// </summary>
    public class TenancySearchFormObject
    {
        public System.Collections.Generic.List<string> areas { get; set; }
        public System.Collections.Generic.List<string> rooms { get; set; }
        public System.Collections.Generic.List<string> tenancytypes { get; set; }
        public System.Collections.Generic.List<string> premistypes { get; set; }
        public System.Collections.Generic.List<string> apartmenttypes { get; set; }
        public System.Collections.Generic.List<string> municipalities { get; set; }
        public System.Collections.Generic.List<string> cities { get; set; }
        public System.Collections.Generic.List<string> petOptions { get; set; }
        public int sqmmin { get; set; }
        public int rentmax { get; set; }
        public int petsvalue { get; set; }
        public string addressSearch { get; set; }
        public bool availonly { get; set; }
        public bool addall { get; set; }
        /// <summary>
        /// numberofobjects, pageno, showmore and totaltenancies are independent fields, and nothing
        /// here derives one from another.
        /// </summary>
        public int numberofobjects { get; set; }
        public int pageno { get; set; }
        public bool showmore { get; set; }
        public int totaltenancies { get; set; }
    }

    public class TenancySearchOptions
    {
        public System.Collections.Generic.List<areaOption> areas { get; set; }
        public System.Collections.Generic.List<roomOption> rooms { get; set; }
        public sqmOption sqm { get; set; }

        public Coordinate defaultmapcenter { get; set; }
        /// <summary>
        /// apartmenttypes and tenancytypes share the tenancyApartmentTypeOption shape of name, code
        /// and selected flag, so an entry alone does not show which list it came from.
        /// </summary>
        public System.Collections.Generic.List<tenancyApartmentTypeOption> apartmenttypes { get; set; }
        public System.Collections.Generic.List<tenancyApartmentTypeOption> tenancytypes { get; set; }
        /// <summary>
        /// municipalities, petsOptions, localCities and cities start as empty lists and can be
        /// added to at once. areas, rooms, apartmenttypes, tenancytypes, premistypes and
        /// waittimetypes stay null until assigned, as do the sqm, rent, texts and defaultmapcenter
        /// objects.
        /// </summary>
        public System.Collections.Generic.List<municipalityOption> municipalities { get; set; } = new System.Collections.Generic.List<municipalityOption>();
        public System.Collections.Generic.List<Premistype> premistypes { get; set; }
        public RentOptions rent { get; set; }
        public System.Collections.Generic.List<PetOption> petsOptions { get; set; } = new System.Collections.Generic.List<PetOption>();
        public Texts texts { get; set; }
        public System.Collections.Generic.List<Waittimetype> waittimetypes { get; set; }
        public System.Collections.Generic.List<string> localCities { get; set; } = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.List<cityOption> cities { get; set; } = new System.Collections.Generic.List<cityOption>();
    }

    /// <summary>
    /// The selection state lives on each option object, as petOptionSelected here and areaSelected,
    /// municipalitySelected, citySelected or selected on the other option types. Marking a choice
    /// therefore means setting the flag on the matching entry.
    /// </summary>
    public class PetOption
    {
        public string Text { get; set; }
        public int CompanyNo { get; set; }
        public int Id { get; set; }
        public bool petOptionSelected { get; set; }
    }

    public class Waittimetype
    {
        public string name { get; set; }
        public int code { get; set; }
    }

    public class Texts
    {
        public string Available { get; set; }
        public string Deposit { get; set; }
    }

    /// <summary>
    /// Min and Max are ints that default to 0, and nothing enforces Min &lt;= Max.
    /// </summary>
    public class RentOptions
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }

    public class Premistype
    {
        public string name { get; set; }
        public int code { get; set; }
        public bool selected { get; set; }
    }

    /// <summary>
    /// lat and lng are strings here, unlike the double Lat and Lng of SearchCoordinate. Converting
    /// between them needs parsing with a culture whose decimal separator matches the text.
    /// </summary>
    public class Coordinate
    {
        public string lat { get; set; }
        public string lng { get; set; }
    }

    public class tenancyApartmentTypeOption
    {
        public string name { get; set; }
        public int code { get; set; }
        public bool selected { get; set; }
    }

    /// <summary>
    /// Min and Max default to 0, and nothing enforces Min &lt;= Max.
    /// </summary>
    public class sqmOption
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }

    /// <summary>
    /// MainRegionId is a string while RegionNo is an int, so the two cannot be compared without
    /// conversion.
    /// </summary>
    public class areaOption
    {
        public string MainRegionId { get; set; }
        public int RegionNo { get; set; }
        public string Text { get; set; }
        public bool areaSelected { get; set; }
    }

    public class municipalityOption
    {
        public string Name { get; set; }
        public int Number { get; set; }
        public bool municipalitySelected { get; set; }
    }

    public class cityOption
    {
        public string cityName { get; set; }
        public bool citySelected { get; set; }
    }

    public class roomOption
    {
        public string Text { get; set; }
        public int Code { get; set; }
        public bool selected { get; set; }
    }

    /// <summary>
    /// Count, showing, currentPage and morepages are set independently of Tenancies, so Count need
    /// not equal Tenancies.Count.
    /// </summary>
    public class TenancySearchResult
    {
        public System.Collections.Generic.List<TenancyNemlejeBase> Tenancies { get; set; }
        public int Count { get; set; }
        public int showing { get; set; }
        public int currentPage { get; set; }
        public bool morepages { get; set; }
    }

    /// <summary>
    /// Type is nullable and Period is free text, so grouping rents by period means comparing
    /// strings.
    /// </summary>
    public class TenantRent
    {
        public double Amount { get; set; }
        public string Name { get; set; }
        public string Period { get; set; }
        public int? Type { get; set; }
    }

    /// <summary>
    /// MonthTotal and MonthStatus are stored values that the class does not compute from Rents, so
    /// they must be set alongside the list.
    /// </summary>
    public class TenantRentListWrapper
    {
        public System.Collections.Generic.List<TenantRent> Rents { get; set; }
        public double MonthTotal { get; set; }
        public double MonthStatus { get; set; }
        public string MonthPeriod { get; set; }
    }

    /// <summary>
    /// All flags default to false and error to null, so a response built without setting them
    /// reports no user and no roles.
    /// </summary>
    public class UserExistResponse
    {
        public bool userexists { get; set; }
        public string error { get; set; }
        public bool tenant { get; set; }
        public bool menber { get; set; }
        public bool departmentboardmember { get; set; }
        public bool companyboardmember { get; set; }
        public bool mailsent { get; set; }
    }

    /// <summary>
    /// Each TenantAndTenancy entry couples one Tenant with one Tenancy.
    /// </summary>
    public class UserHandlerWrapper
    {
        public Beboerweb.Shared.Models.NemLeje.MemberContainer CurrentMemberContainer { get; set; }
        public System.Collections.Generic.List<Beboerweb.Shared.Models.NemLeje.TenantAndTenancy> TenantAndTenancy { get; set; }
    }

    public class TenantAndTenancy
    {
        public Beboerweb.Shared.Models.NemLeje.Tenant Tenant { get; set; }
        public Beboerweb.Shared.Models.NemLeje.Tenancy Tenancy { get; set; }
    }

    /// <summary>
    /// Name, Email, Address and the phone fields are properties of the container itself and are
    /// separate from the same-named fields on Tenant, so the two can hold different values.
    /// </summary>
    public class MemberContainer
    {
        public Beboerweb.Shared.Models.NemLeje.Member Member { get; set; }
        public Beboerweb.Shared.Models.NemLeje.Tenant Tenant { get; set; }
        public Beboerweb.Shared.Models.NemLeje.Tenancy Tenancy { get; set; }
        /// <summary>
        /// Memberships and MembershipsEnriched are separate lists, and nothing here keeps them in
        /// step.
        /// </summary>
        public System.Collections.Generic.List<Beboerweb.Shared.Models.NemLeje.Membership> Memberships { get; set; }
        public System.Collections.Generic.List<Beboerweb.Shared.Models.NemLeje.EnrichedWish> EnrichedWishlist { get; set; }
        public System.Collections.Generic.List<Beboerweb.Shared.Models.NemLeje.Ixvitra_BoardMembers> BoardMemberships { get; set; }
        public string Name { get; set; }
        public string PostalCodeCity { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string HomePhone { get; set; }
        public string MobilePhone { get; set; }
        public int InternetNumber { get; set; }
        public System.Collections.Generic.List<Beboerweb.Shared.Models.NemLeje.MembershipEnriched> MembershipsEnriched { get; set; }
    }

    /// <summary>
    /// Fields use small types such as short, byte and decimal, so out-of-range values cannot be
    /// stored; for example, Room as a byte holds at most 255.
    /// </summary>
    public class Wish
    {
        public short ApartmentType { get; set; }
        public decimal AutoNo { get; set; }
        public short CompanyNo { get; set; }
        public string CreationCode { get; set; }
        public string Criteria1 { get; set; }
        public string Criteria2 { get; set; }
        public string Criteria3 { get; set; }
        public string Criteria4 { get; set; }
        public string Criteria5 { get; set; }
        public short DepartmentNo { get; set; }
        public bool Disabled { get; set; }
        public bool Dispensation { get; set; }
        public bool Divorced { get; set; }
        public bool DivorcedWithChild { get; set; }
        /// <summary>
        /// FloorMin/FloorMax and SqmMin/SqmMax are separate shorts, and nothing here checks that
        /// Min is at most Max.
        /// </summary>
        public short FloorMax { get; set; }
        public short FloorMin { get; set; }
        public string HousingType { get; set; }
        public short MemberCompanyNo { get; set; }
        public decimal MemberNo { get; set; }
        public byte Room { get; set; }
        public short SqmMax { get; set; }
        public short SqmMin { get; set; }
        /// <summary>
        /// TenancyNoFrom is short but TenancyNoTo is int, so a TenancyNoTo above 32767 has no equal
        /// TenancyNoFrom value.
        /// </summary>
        public short TenancyNoFrom { get; set; }
        public int TenancyNoTo { get; set; }
        /// <summary>
        /// The thirty TenancyPremis byte fields, numbered 1 to 30, are declared in text order (1,
        /// 10–19, 2, 20–29, 3, 30, 4–9). The class has no indexer, so reading them by number needs
        /// a switch or reflection.
        /// </summary>
        public byte TenancyPremis1 { get; set; }
        public byte TenancyPremis10 { get; set; }
        public byte TenancyPremis11 { get; set; }
        public byte TenancyPremis12 { get; set; }
        public byte TenancyPremis13 { get; set; }
        public byte TenancyPremis14 { get; set; }
        public byte TenancyPremis15 { get; set; }
        public byte TenancyPremis16 { get; set; }
        public byte TenancyPremis17 { get; set; }
        public byte TenancyPremis18 { get; set; }
        public byte TenancyPremis19 { get; set; }
        public byte TenancyPremis2 { get; set; }
        public byte TenancyPremis20 { get; set; }
        public byte TenancyPremis21 { get; set; }
        public byte TenancyPremis22 { get; set; }
        public byte TenancyPremis23 { get; set; }
        public byte TenancyPremis24 { get; set; }
        public byte TenancyPremis25 { get; set; }
        public byte TenancyPremis26 { get; set; }
        public byte TenancyPremis27 { get; set; }
        public byte TenancyPremis28 { get; set; }
        public byte TenancyPremis29 { get; set; }
        public byte TenancyPremis3 { get; set; }
        public byte TenancyPremis30 { get; set; }
        public byte TenancyPremis4 { get; set; }
        public byte TenancyPremis5 { get; set; }
        public byte TenancyPremis6 { get; set; }
        public byte TenancyPremis7 { get; set; }
        public byte TenancyPremis8 { get; set; }
        public byte TenancyPremis9 { get; set; }
        public short TenancyType { get; set; }
    }
}
