/*
 * Filters a list's content types down to those the current user may see. The full set comes from
 * ContentTypeClient, and group settings come from the "/allowedgroups" endpoint. Each type is
 * matched to its setting by comparing SystemName and ContentTypeTitle without regard to case. A
 * type with no setting or an empty group list is shown to everyone. Otherwise the user must share
 * a group with the setting, and a setting limited to the current tenant also needs a current or
 * absent tenant.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using Shared.Models;
using ContentType = Beboerweb.Shared.Models.Eltevia.ContentType;

namespace Beboerweb.Client.Services
{
    public class TargetContentTypeClient : ITargetContentTypeClient
    {
        private readonly HttpClient _client;
        private readonly ContentTypeClient _ctClient;

        public TargetContentTypeClient(HttpClient client, ContentTypeClient ctClient)
        {
            _client = client;
            _ctClient = ctClient;
        }

        public async Task<List<ContentType>> GetTargetedContentTypesAsync(string list, EgUserContainer egUserContainer)
        {
            List<ContentType> contentTypes = new List<ContentType>();

            // A null user, an empty list name or (below) null user groups returns an empty list
            // before any HTTP call is made.
            if (egUserContainer == null || string.IsNullOrEmpty(list))
            {
                return contentTypes;
            }

            if (egUserContainer.UserGroups == null)
            {
                return contentTypes;
            }

            contentTypes = await _ctClient.GetContentTypesAsync(list);
            List<ContentType> contentTypesToShow = new List<ContentType>();
            var allowedGroups = await _client.GetFromJsonAsync<List<ContentTypeAllowedGroups>>("/allowedgroups");

            foreach (ContentType contentType in contentTypes)
            {
                string contenSystemName = contentType.SystemName;
                // Types with no SystemName fall through and are never shown.
                if (!string.IsNullOrEmpty(contenSystemName))
                {
                    // Find group and it's settings for the contentType
                    var ctSetting = allowedGroups.FirstOrDefault(g => g.ContentTypeTitle.ToLower() == contenSystemName.ToLower());

                    //if group is not assigned at all, then display the ContentType to everyone
                    if (ctSetting == null || ctSetting.AllowedUserGroups == null || ctSetting.AllowedUserGroups.Length < 1)
                    {
                        contentTypesToShow.Add(contentType);
                        continue;
                    }

                    // Group names must match exactly, including case: user groups {A, B} and
                    // allowed {B, C} match through B.
                    var userGroupsMatch = egUserContainer.UserGroups
                        .Any(currentUserGroup => ctSetting.AllowedUserGroups
                        .Any(allowedGroup => allowedGroup == currentUserGroup));

                    //Check if the user is allowed access to the current ContentType
                    if (userGroupsMatch == true)
                    {
                        // A user with no Tenant passes this check, so a type limited to the
                        // current tenant is still shown to them.
                        if (ctSetting.ForCurrentTenantOnly == false || egUserContainer.Tenant == null || egUserContainer.Tenant.IsCurrentTenant == true)
                        {
                            contentTypesToShow.Add(contentType);
                        }
                    }
                    continue;
                }

            }
            // Kept types stay in the order ContentTypeClient returned them.
            return contentTypesToShow;
        }
    }
}
