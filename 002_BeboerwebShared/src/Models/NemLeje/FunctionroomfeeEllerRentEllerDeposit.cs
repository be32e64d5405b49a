/*
 * Three price pairs for a function room, each with an external and an internal amount; every
 * amount is nullable, so either may be missing.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class FunctionRoomFee
    {
        public double? ExternalFee { get; set; }

        public double? InternalFee { get; set; }
    }

    public class FunctionRoomDeposit
    {
        public double? ExternalDeposit { get; set; }

        public double? InternalDeposit { get; set; }
    }

    public class FunctionRoomRent
    {
        public double? ExternalPrice { get; set; }

        public double? InternalPrice { get; set; }
    }
}
