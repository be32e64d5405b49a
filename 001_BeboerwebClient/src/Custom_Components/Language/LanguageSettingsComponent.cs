/*
 * Base class for components that show translated text: each one reads the single table Translator
 * holds, joins Translator's refresh set after rendering so a language change redraws it, and
 * leaves that set when disposed.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Beboerweb.Client.Services;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;

namespace Beboerweb.Client.Custom_Components.Language
{
    using static Beboerweb.Shared.Translations.Languages;

    public class LanguageSettingsComponent : ComponentBase, IDisposable
    {
        public CustomHashtable CurrentLanguageHashtable
        {
            get
            {
                return Translator.GetCurrentHashtable(this);
            }
        }

        /// <summary>
        /// Once rendered, this component is among those Translator refreshes until it is disposed,
        /// so every shown component redraws when the language changes.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            Translator.AssignComponent(this);
            base.OnAfterRender(firstRender);
        }

        public void StateHasChangedExternal()
        {
            // Exposes the protected StateHasChanged so that Translator, which is outside the
            // component, can trigger a redraw after the table is replaced.
            base.StateHasChanged();
        }

        public async Task SetLanguageAsync(Language language, ISessionStorageService sessionStorage, HttpClient client)
        {
            await Translator.SetLanguageAsyncUsingComponent(this, language, sessionStorage, client);
        }

        public virtual void Dispose()
        {
            // A subclass that overrides Dispose must call this base method, or Translator keeps
            // the component and goes on refreshing it.
            Translator.UnassignComponent(this);
        }
    }
}
