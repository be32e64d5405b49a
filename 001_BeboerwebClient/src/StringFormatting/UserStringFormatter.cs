/*
 * Builds a compact XML string with one groups element per user group under userContext. It returns
 * an empty string when the user has no groups and throws on a null user.
 */
using System;
using System.Xml.Linq;
using Beboerweb.Shared.Models.NemLeje;

namespace Beboerweb.Client.StringFormatting {
    public static class UserStringFormatter
    {
        public static string GetAuthenticatedContextStr(EgUserContainer user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("User cannot be null");
            }
            if (user.UserGroups == null || user.UserGroups.Count == 0)
            {
                return "";
            }

            XElement root = new XElement("userContext");
            foreach (var group in user.UserGroups)
            {
                root.Add(new XElement("groups", group));
            }
            // Example: ["A","B"] gives
            // <userContext><groups>A</groups><groups>B</groups></userContext>. Spaces inside group
            // names are removed too, so "Board A" becomes "BoardA".
            return root.ToString(SaveOptions.DisableFormatting)?.Replace(" ", "");
        }
    }
}
