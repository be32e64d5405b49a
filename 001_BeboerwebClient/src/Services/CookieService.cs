/*
 * Reads, writes and clears a short-lived cookie that holds the URL to redirect to after login, and
 * writes arbitrary cookies. It does this by calling the JavaScript helpers
 * blazorExtensions.ReadCookie and blazorExtensions.WriteCookie through the given runtime.
 */
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Beboerweb.Client.Services
{
    public static class CookieService
    {
        private static readonly string redirectOnLoginCookieKey = "redirectOnLoginUrl";
        
        // Expiry in days, roughly five minutes
        private static readonly double daysBeforeRedirectCookieExpires = 0.0034;
        
        /// <summary>
        /// Gets the value under key: redirectOnLoginUrl
        /// </summary>
        /// <returns>url redirected to, null if not found or if url is null or empty string</returns>
        public static async Task<string> GetRedirectOnLoginUrlFromCookieAsync(IJSRuntime runtime)
        {
            string redirectUrl = await runtime.InvokeAsync<string>("blazorExtensions.ReadCookie", redirectOnLoginCookieKey);

            // An empty string is turned into null, so callers only need a null check.
            return string.IsNullOrEmpty(redirectUrl) ? null : redirectUrl;
        }

        public static async Task SetRedirectOnLoginUrlCookieAsync(string url, IJSRuntime runtime)
        {
            // The expiry is passed in days. 0.0034 days × 24 × 60 ≈ 4.9 minutes.
            await runtime.InvokeAsync<string>("blazorExtensions.WriteCookie", redirectOnLoginCookieKey, url, daysBeforeRedirectCookieExpires);
        }

        public static async Task ClearRedirectOnLoginCookieAsync(IJSRuntime runtime)
        {
            // Clearing writes an empty value with expiry 0. Even if the cookie still reads back,
            // GetRedirectOnLoginUrlFromCookieAsync turns the empty value into null.
            await runtime.InvokeAsync<string>("blazorExtensions.WriteCookie", redirectOnLoginCookieKey, "", 0);
        }

        public static async Task SetCookieValueAsync(IJSRuntime runtime, string name, string value, int expire)
        {
            var args = new object[] { name, value, expire };
            // The array fills the params argument list, so the helper receives name, value and
            // expire as three separate arguments, as in the calls above.
            await runtime.InvokeAsync<object>("blazorExtensions.WriteCookie", args);
        }
    }
}
