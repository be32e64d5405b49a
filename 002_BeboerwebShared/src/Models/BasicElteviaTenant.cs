using System.Linq;

namespace Beboerweb.Shared.Models
{
    // used for eltevia website/tenant ui and for data transfer
    public class BasicElteviaTenant
    {
        /// <summary>
        /// Tenant data cut down to the fields the middleware needs; the comments below each
        /// property describe the property above them, not the one after.
        /// </summary>
        public string ApiKeyName { get; set; }
        // used by the middleware currently to specify who is the customer in soap calls to NLP backend. 
        // Required so NLP can look up the right list of api credentials
        // used in all NLPBackend calls and maybe get services calls from middleware

        public string CustomerName { get; set; }
        // part of base url to diffentiate tenant sites, sometimes same as SharePointName , sometimes same as CustomerAppName, sometimes the same as APIKeyName, sometimes different. Default value when new Url (CustomerName)
        // used to identify site name and get its users access control. Also used in $Http.Get url to lookup site-name on a specific tenant
        // used to enrich fallback settings, when a middleware doesn't give other options. 

        public string NemlejeBackendUrl { get; set; }


    }
}
