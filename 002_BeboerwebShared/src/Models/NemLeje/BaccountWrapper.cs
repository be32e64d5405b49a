/*
 * Groups an account balance with its transaction list and the tenant that the account belongs to.
 */
namespace Beboerweb.Shared.Models.NemLeje
{
    using System.Collections.Generic;

    public class BaccountWrapper
    {
        public double Balance { get; set; }

        public List<BaccountTransaction> Transactions { get; set; }

        public BAccountTenant Tenant { get; set; }
    }
}
