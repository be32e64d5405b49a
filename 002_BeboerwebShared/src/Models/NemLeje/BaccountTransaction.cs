/*
 * Plain data holder for one account transaction, keyed by company, department, tenancy and tenant
 * numbers, with amount, text, period and flags for attached documents.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System;

    public class BaccountTransaction
    {
        public double Amount { get; set; }

        public bool AppendixExists { get; set; }

        public int CompanyNo { get; set; }

        public int DepartmentNo { get; set; }

        public bool InvoiceExists { get; set; }

        /// <summary>
        /// Journal is nullable, so a transaction may carry no journal value; check HasValue before
        /// use.
        /// </summary>
        public int? Journal { get; set; }

        public string Period { get; set; }

        public int Reference { get; set; }

        public DateTime RegistrationDate { get; set; }

        public int RentType { get; set; }

        public int TenancyNo { get; set; }

        public int TenantNo { get; set; }

        public string Text { get; set; }
    }
}
