/*
 * Response shape listing user keys. Version, status code, status message and info fields wrap a
 * list of UserKeyResult entries. Each entry names the company, department and tenancy number, the
 * installation name and address, and the key string itself.
 */
using System.Collections.Generic;

namespace Beboerweb.Shared.Models.NemLeje.KeepFokusIntegration
{
    public class KeepFokusUserKeyInfo
    {
        public string ver { get; set; }
        public int status_code { get; set; }
        public string status_msg { get; set; }
        public string info { get; set; }
        // A list because a user can have keys for different tenancies
        public List<UserKeyResult> result { get; set; }
    }

    public class UserKeyResult
    {
        public int company_no { get; set; }
        public int department_no { get; set; }
        public int tenancy_no { get; set; }
        public string installation_name { get; set; }
        public string installation_address { get; set; }
        public string user_key { get; set; }
    }


}
