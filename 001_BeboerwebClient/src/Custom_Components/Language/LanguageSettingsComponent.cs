using System.Net.Http;
using System.Threading.Tasks;
using Beboerweb.Client.Services;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;

namespace Beboerweb.Client.Custom_Components.Language
{
    using static Beboerweb.Shared.Translations.Languages;

    /// <summary>
    /// Base for components that show translated text; all of them read one shared table held by
    /// Translator.
    /// </summary>
    public class LanguageSettingsComponent : ComponentBase
    {
        public CustomHashtable CurrentLanguageHashtable
        {
            get
            {
                return Translator.GetCurrentHashtable(this);
            }
        }

        /// <summary>
        /// After each render this component becomes the one Translator refreshes, so only the most
        /// recently rendered component redraws when the language changes.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            Translator.AssignComponent(this);
            base.OnAfterRender(firstRender);
        }

        /// <summary>
        /// Public so that Translator, which is outside the component, can trigger a re-render.
        /// </summary>
        public void StateHasChangedExternal()
        {
            base.StateHasChanged();
        }

        public async Task SetLanguageAsync(Language language, ISessionStorageService sessionStorage, HttpClient client)
        {
            await Translator.SetLanguageAsyncUsingComponent(this, language, sessionStorage, client);
        }
    }
}
