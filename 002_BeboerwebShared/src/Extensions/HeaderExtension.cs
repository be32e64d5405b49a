/*
 * Passes a base-address extension through one custom HTTP header: an outgoing HttpClient sends it
 * as a default header on every request, and the receiving side reads it back from the incoming
 * request's headers.
 */
using Microsoft.AspNetCore.Http;
using System.Net.Http;

namespace Beboerweb.Shared.Extensions
{
    public static class HeaderExtension
    {

        private static readonly string baseAdressExtensionHeaderId = "baseAdressExtension";

        public static void SetBaseAdressExtension(this HttpClient client, string extension)
        {
            // Remove first, because Add appends to an existing header, so repeated calls would
            // otherwise send several values.
            client.DefaultRequestHeaders.Remove(baseAdressExtensionHeaderId);
            client.DefaultRequestHeaders.Add(baseAdressExtensionHeaderId, extension);
        }

        public static string GetBaseAdressExtension(this HttpContext context)
        {

            return context.Request.Headers[baseAdressExtensionHeaderId];
        }



    }
}
