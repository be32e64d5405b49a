using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Beboerweb.Client.Services;
using Blazored.SessionStorage;

namespace Beboerweb.Client.Custom_Components.Language
{
    using static Beboerweb.Shared.Translations.Languages;

    /// <summary>
    /// Holds one translation table for the whole client plus the components to re-render when that
    /// table changes.
    /// </summary>
    public static class Translator
    {
        private static CustomHashtable CurrentHashtable = new CustomHashtable();
        private static readonly HashSet<LanguageSettingsComponent> RefreshComponents = new HashSet<LanguageSettingsComponent>();
        /// <summary>
        /// With no stored choice, the first member of Language is used.
        /// </summary>
        private static readonly Language defaultLanguage = default(Language);
        private static readonly string sessionStorageLanguageSettingId = "language";

        /// <summary>
        /// Only fetches when the table is empty, so calling this again after the first load costs
        /// nothing.
        /// </summary>
        public static void Setup(HttpClient client, ISessionStorageService sessionStorage)
        {
            //All components share so no need to make Hashtable for each component
            if (CurrentHashtableHasAlreadyBeenCached())
            {
                return;
            }
            //Hashtable has not been setup before so do it!
            DoAsyncSetup(client, sessionStorage);
        }

        /// <summary>
        /// Started without being awaited, so the first renders may happen while the table is still
        /// empty; the refresh below redraws once the table has loaded.
        /// </summary>
        private static async Task DoAsyncSetup(HttpClient client, ISessionStorageService sessionStorage)
        {
            Language chosenLanguage = await GetChosenOrDefaultLanguage(sessionStorage);
            CurrentHashtable.SetTable(await GetHashtableForLanguageAsync(chosenLanguage, client));

            foreach (var refreshComponent in new List<LanguageSettingsComponent>(RefreshComponents))
            {
                refreshComponent.StateHasChangedExternal();
            }
        }

        private static bool CurrentHashtableHasAlreadyBeenCached()
        {
            // A loaded table with no entries also counts as not cached, so every Setup call
            // fetches it again.
            return CurrentHashtable.Count > 0;
        }

        private static async Task<Hashtable> GetHashtableForLanguageAsync(Language language, HttpClient client)
        {
            //Retrive language translation from server
            var response = await client.GetAsync("/translation/" + language.ToString());
            // An error status throws here, so its body is never used as the table.
            response.EnsureSuccessStatusCode();

            //Return hashtable
            var hashtable = await response.Content.ReadFromJsonAsync<Hashtable>();
            return hashtable;
        }

        private static async Task<Language> GetChosenOrDefaultLanguage(ISessionStorageService sessionStorage)
        {
            //Check if user has selected language. Else, use default language
            var stored = await sessionStorage.GetItemAsync<string>(sessionStorageLanguageSettingId);
            // A value is read only when the user has chosen a language with
            // SetLanguageAsyncUsingComponent.
            if (stored != null)
            {
                return Beboerweb.Shared.Translations.Languages.ParseToEnum(stored);
            }
            return defaultLanguage;
        }

        public static void AssignComponent(LanguageSettingsComponent component)
        {
            // Each component is kept once, until it is disposed.
            Translator.RefreshComponents.Add(component);
        }

        public static void UnassignComponent(LanguageSettingsComponent component)
        {
            Translator.RefreshComponents.Remove(component);
        }

        public static CustomHashtable GetCurrentHashtable(this LanguageSettingsComponent component)
        {
            return CurrentHashtable;
        }

        public static async Task SetLanguageAsyncUsingComponent(
                              this LanguageSettingsComponent component,
                              Language language,
                              ISessionStorageService sessionStorage,
                              HttpClient client)
        {
            //Set in session storage
            await sessionStorage.SetItemAsync<string>(sessionStorageLanguageSettingId, language.ToString());
            //Update Hashtable
            CurrentHashtable.SetTable(await GetHashtableForLanguageAsync(language, client));

            //Refresh components
            foreach (var refreshComponent in new List<LanguageSettingsComponent>(RefreshComponents))
            {
                refreshComponent.StateHasChangedExternal();
            }
        }
    }
}
