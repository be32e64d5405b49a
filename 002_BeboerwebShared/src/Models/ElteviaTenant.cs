using System;
using System.Collections.Generic;
using System.Linq;

namespace Beboerweb.Shared.Models

{
    ///////////////////////////////////
    // "general properties" of tenant object

    // these are only updated by admins, and the information is only transfeered and usefull in the beboerweb and moliriadmin projects and APIs
    // Dont expose to public api

    //  Unique ID in our db: ElteviaTenant.ID

    // Unique id from azure: ElteviaTenant.TenantId

    // Unique sharepoint name, a company has sometimes more sub-sites. this is the desired site, we also user it when we show a clickable site on the landing page
    //  (sharepoint properties: Url, ServerRelativeUrl, RootWeb.ServerRelativePath.DecodedUrl)
    
    // First part of the URL used when logging into the tenant site
    // the customer name is usually used here too. Its part of the requestparams of the api calls form the tenant.
    // used for lookup of core company info (address, adjacentcity, zipcompany etc)
    
    // First part of the APiKey used when logging into the tenant site. 
    // This is the same person/company responcible for the databse middleware and will probably not change. 
    // Its part of the soap header of the api calls to nemleje from the tenant.
    // Used for apikey lookup in nemleje soap calls. Different tenants might use the same apikeys to get the correct information when their middlewares call soap with the credentials.
    // Also used on our soap-calls for databasecalls. 
    // Also important: User.Logins.APIKeyName , this is the login tied to the user in our own membersystem
    // Also important: moliriadmin.vendorname, this is needed to lookup the correct middleware communication credentials. You should be able to find all users related a specific vendorname with this property.

    public class ElteviaTenant
    {
        /////////////////////////////////////
        //  USED IN FRONTEND TEXTS

        // Name of company (might differ some what from the customername, as this referes to the correct name of the Landlord on frontend) 
        public string CustomerAppName { get; set; }


        /// <summary>
        /// Internal database key, distinct from the Azure TenantId below, which may be null for
        /// tenants not yet linked.
        /// </summary>
        public int ID { get; set; }

        public Guid? TenantId { get; set; }

        public string UserName { get; set; }

        public string IssuerValue { get; set; }

        public DateTime? Created { get; set; }

        public string SharePointName { get; set; } // used for internal sharepoint lookup

        public string CustomerName { get; set; } // used for internal lookups of different tenant getItemsList functions

        /// <summary>
        /// IsSetUp, IsExpired and ExpirationDate are stored separately, so nothing here keeps
        /// IsExpired in step with the date.
        /// </summary>
        public bool IsSetUp { get; set; }


        public string License { get; set; }

        public bool IsExpired { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public bool ConsentGiven { get; set; }

        /// <summary>
        /// Holds credentials as plain strings; this type must not be sent to public API responses,
        /// per the header note.
        /// </summary>
        public string ElteviaUserPassword { get; set; }
        public string SharePointSiteUrl { get; set; }
        public string ExternalUserName { get; set; }
        public string ExternalUserPassword { get; set; }
        public string ApiKeyName { get; set; }

        public string NemlejeBackendUrl { get; set; }
        /// <summary>
        /// Null when never set; callers should treat a null list the same as no domains.
        /// </summary>
        public List<string> Domains { get; set; }

    }
}
