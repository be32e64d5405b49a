/*
 * Describes one company's tenancy type as a signup choice, with an int price, Selected and
 * ExistingUserHas flags, and a short array LmType.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class PaymentTempMemberSignup
    {
        public short CompanyNo { get; set; }
        public string CompanyName { get; set; }
        public string TenancyTypeName { get; set; }
        public short[] LmType { get; set; }
        public bool Selected { get; set; }
        public int Price { get; set; }
        public bool ExistingUserHas { get; set; }

    }
}
