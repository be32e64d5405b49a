/*
 * Contract for fetching a list's content types narrowed to those targeted at the given user
 * container.
 */
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public interface ITargetContentTypeClient
    {
        Task<List<ContentType>> GetTargetedContentTypesAsync(string list, EgUserContainer egUserContainer);
    }
}
