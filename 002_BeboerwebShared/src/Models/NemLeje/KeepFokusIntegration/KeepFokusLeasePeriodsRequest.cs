/*
 * Identifies one tenancy by company, department and tenancy number and lists its lease periods.
 * Each period pairs a tenant number with an occupation date.
 */
using System;
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.NemLeje.KeepFokusIntegration
{
    public class KeepFokusLeasePeriodsRequest
    {
        public int company_no { get; set; }
        public int department_no { get; set; }
        public int tenancy_no { get; set; }
        public List<LeasePeriod> periods { get; set; }
    }

    public class LeasePeriod
    {
        public int tenant_no { get; set; }
        /// <summary>
        /// occupation_date is non-nullable, so a period left unset carries DateTime.MinValue.
        /// </summary>
        public DateTime occupation_date { get; set; }
    }
}
