/*
 * Result of adding a function room booking: a status text and the Booking, which holds its period,
 * ids, status and invoice lines.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    public class FunctionRoomBookingAddResult
    {
        public Booking booking { get; set; }

        public string status { get; set; }
    }

    public class Booking
    {
        /// <summary>
        /// AccountNo is nullable, so a booking may carry no account.
        /// </summary>
        public int? AccountNo { get; set; }

        public System.DateTime BookingEnd { get; set; }

        public System.DateTime BookingStart { get; set; }

        public bool Cancelled { get; set; }

        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }

        public object Description { get; set; }

        public int InteressentNo { get; set; }

        public System.Collections.Generic.List<Invoice> Invoices { get; set; }

        /// <summary>
        /// A booking is identified by a primary and a secondary id; each Invoice carries the same
        /// pair of ids.
        /// </summary>
        public int PrimaryBookingId { get; set; }

        public string RefundMethod { get; set; } // I= Internal, E = External

        public object RegNo { get; set; }

        public int SecondaryBookingId { get; set; }

        public int Status { get; set; }

        public int TenancyNo { get; set; }
    }

    /// <summary>
    /// One invoice line of a booking, with quantity, unit price, discount rate, total and due date.
    /// </summary>
    public class Invoice
    {
        public int AutoNo { get; set; }

        public double DiscountRate { get; set; }

        public System.DateTime DueDate { get; set; }

        /// <summary>
        /// PaidDate is typed as object rather than DateTime, so its value must be checked before
        /// use.
        /// </summary>
        public object PaidDate { get; set; }

        public int PrimaryBookingId { get; set; }

        public int Quantity { get; set; }

        public int RentKind { get; set; }

        public int SecondaryBookingId { get; set; }

        public string Text { get; set; }

        public double Total { get; set; }

        public double UnitPrice { get; set; }
    }
}
