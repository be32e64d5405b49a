/*
 * One waiting-list wish enriched with department name, address, picture, premises and tenancy
 * details, plus a small result type for wishlist actions.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System.Collections.Generic;

    public class EnrichedWish
    {
        public int ApartmentType { get; set; }

        public int AutoNo { get; set; }

        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }

        public string DepartmentName { get; set; }

        public string DepartmentAddress { get; set; }

        public string DepartmentZipCity { get; set; }

        public string DepartmentLocalCity { get; set; }

        /// <summary>
        /// Floor and Sqm each come as Min/Max pairs that bound the wish; the class holds them as
        /// plain ints with no check between them.
        /// </summary>
        public int FloorMax { get; set; }

        public int FloorMin { get; set; }

        public int MemberCompanyNo { get; set; }

        /// <summary>
        /// MemberNo is a long here, while EgUserContainer holds its MemberNo as a decimal.
        /// </summary>
        public long MemberNo { get; set; }

        public int Room { get; set; }

        public int SqmMax { get; set; }

        public int SqmMin { get; set; }

        public int TenancyType { get; set; }

        public string TenancyTypeText { get; set; }

        public int PriorityNo { get; set; }

        public int PriorityActive { get; set; }

        public string WaitlistType { get; set; }

        public File DepartmentPicture { get; set; }

        /// <summary>
        /// Premises is a list of string key/value pairs, not a dictionary, so a key may appear more
        /// than once.
        /// </summary>
        public List<KeyValuePair<string, string>> Premises { get; set; }

        public bool CanFindStandardTenancies { get; set; }

        public bool ConfirmRemove { get; set; }

        public TenancyDetailsResult tenancyDetail { get; set; }
    }

    /// <summary>
    /// Result of a wishlist action: a numeric code, a message and a success flag.
    /// </summary>
    public class WishlistActionResult
    {
        /// <summary>
        /// Gets or sets the Code.
        /// 1 is succes.
        /// </summary>
        public int Code { get; set; }

        public string Message { get; set; }

        public bool Succes { get; set; }
    }
}
