/*
 * Wraps Newtonsoft deserialization in a Try pattern: any exception returns false, with parsed set
 * to default.
 */
using System;
using Newtonsoft.Json;

namespace Beboerweb.Client.Custom_Extensions {
    public static class JsonParser {
        public static bool TryParse<T>(string json, out T parsed) {
            try {
                parsed = JsonConvert.DeserializeObject<T>(json);
                return true;
            } catch (Exception) {
                parsed = default;
                return false;
            }
        }
    }
}
