/*
 * Full description of a bookable function room: location, size and capacity, booking limits, rent,
 * deposit and cancellation fee, and the departments allowed to book it internally.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;
    using System.Collections.Generic;

    public class FunctionRoom
    {
        public string Address { get; set; }

        public DateTime? BookingStopDate { get; set; }

        /// <summary>
        /// BookingTimeFrom and ReturnTime are strings, not time values, so they must be parsed
        /// before any time arithmetic.
        /// </summary>
        public string BookingTimeFrom { get; set; }

        public bool CanOnlyBeBookedInternally { get; set; }

        public FunctionRoomFee CancellationFee { get; set; }

        public int CompanyNo { get; set; }

        /// <summary>
        /// ContactInfo, Email, WeekendStart and WeekendEnd are typed as object, so their shape is
        /// open here.
        /// </summary>
        public object ContactInfo { get; set; }

        public int DepartmentNo { get; set; }

        public FunctionRoomDeposit Deposit { get; set; }

        public string Description { get; set; }

        public object Email { get; set; }

        public List<FunctionRoomDepartment> InternalDepartments { get; set; }

        /// <summary>
        /// Both day limits are nullable, so a room may have no value set for either.
        /// </summary>
        public int? MaxNoOfDaysInAdvanceToBook { get; set; }

        public int? MaxNoOfDaysToRent { get; set; }

        public int MaxNoOfPersons { get; set; }

        public string Name { get; set; }

        public string PublicDescription { get; set; }

        public FunctionRoomRentss Rent { get; set; }

        public string ReturnTime { get; set; }

        public double? Sqm { get; set; }

        public int TenancyNo { get; set; }

        public FunctionRoomType Type { get; set; }

        public object WeekendEnd { get; set; }

        public object WeekendStart { get; set; }

        public string ZipCity { get; set; }

        public int? ZipNo { get; set; }
    }
}
