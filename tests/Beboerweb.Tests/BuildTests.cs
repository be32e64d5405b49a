using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Beboerweb.Client.Pages;
using Blazored.SessionStorage;
using Bunit;
using Xunit;
using static Beboerweb.Shared.Translations.Languages;

namespace Beboerweb.Tests
{
    /// <summary>
    /// The translation table, the home route and a page that needed the build mends.
    /// </summary>
    public class BuildTests : ClientTest
    {
        [Fact]
        public async Task TranslationTableIsWhatThePageReadsAndMissingKeysShowAPlaceholder()
        {
            await LoginAsync();
            var page = Render<Functionrooms>();
            await page.InvokeAsync(() => page.Instance.SetLanguageAsync(Language.EN, Get<ISessionStorageService>(), Get<HttpClient>()));
            Assert.Equal("Log in", page.Instance.CurrentLanguageHashtable["LOGIN"].ToString());
            Assert.Equal("['NO_SUCH_KEY']", page.Instance.CurrentLanguageHashtable["NO_SUCH_KEY"].ToString());
            await page.InvokeAsync(() => page.Instance.SetLanguageAsync(Language.DA, Get<ISessionStorageService>(), Get<HttpClient>()));
            Assert.Equal("Log ind", page.Instance.CurrentLanguageHashtable["LOGIN"].ToString());
        }

        [Fact]
        public async Task FunctionroomsPageListsTheRoomsWithLinksToEach()
        {
            await LoginAsync();
            var page = Render<Functionrooms>();
            page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("a[href^='/functionrooms/']")), System.TimeSpan.FromSeconds(5));
        }

        [Fact]
        public async Task HomePageShowsTheSectionsOfTheNavigation()
        {
            await LoginAsync();
            var page = Render<MenuNavigationItems>();
            page.WaitForAssertion(() => Assert.NotNull(page.Find("section#minbolig")), System.TimeSpan.FromSeconds(5));
        }
    }
}
