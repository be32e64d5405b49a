using System;

namespace Shared.Models
{
    // used to store allowgroup field from Eltevia-ContentType SPList on eltevia sites
    public class ContentTypeAllowedGroups
    {
        /// <summary>
        /// Each content type title maps to the user groups allowed to use it; an empty or null
        /// array grants no group by itself.
        /// </summary>
        public string ContentTypeTitle { get; set; }
        public string[] AllowedUserGroups { get; set; }
        public Boolean ForCurrentTenantOnly { get; set; }
    }
}
