/*
 * One count of tenancies in a department by tenancy type and number of rooms, with two area
 * figures, a text and a date.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;

    public class DepartmnentQuantity
    {
        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }

        public double Area { get; set; }

        /// <summary>
        /// BBRArea is held apart from Area; both are doubles and nothing here links them.
        /// </summary>
        public double BBRArea { get; set; }

        public int Count { get; set; }

        public DateTime Date { get; set; }

        public int TenancyType { get; set; }

        public int Rooms { get; set; }

        public string Text { get; set; }
    }
}
