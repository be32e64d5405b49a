/*
 * Tests for the client's home page, menus, news and articles, FAQ, activity sign-up, custom page
 * and board-web button, each run against a logged-in user that the ClientTest base sets up with an
 * in-memory Store and SessionStorage. Each test logs in with LoginAsync, renders a component,
 * waits up to Wait for its asynchronous loads with WaitForAssertion, and then checks markup, the
 * navigation address, JS interop calls or what ended up in Store. Several tests change Store.Data,
 * then clear SessionStorage and log in again before rendering anew, so the second render runs in a
 * fresh session. RenderInLayout wraps a component in a cascading MainLayoutViewModel, which lets
 * the test read the flags the component sets on that model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Beboerweb.Client.Custom_Components;
using Beboerweb.Client.Custom_Components.PartialViews;
using Beboerweb.Client.Models;
using Beboerweb.Client.Pages;
using Beboerweb.Client.Shared;
using Beboerweb.Shared.Models.Eltevia;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Xunit;

namespace Beboerweb.Tests
{
    /// <summary>
    /// Home page and menus, news and articles, FAQ, activities with sign-up, custom page and the
    /// board-web button.
    /// </summary>
    public class HomeContentTests : ClientTest
    {
        /// <summary>
        /// Upper bound each WaitForAssertion gives a component's asynchronous loading before the
        /// assertion counts as failed.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);


        /// <summary>
        /// Renders a CascadingValue holding the model with T as its child, passing the optional
        /// parameters (null becomes an empty builder), and returns the rendered T found inside it;
        /// because the caller keeps the model, it can check flags such as DrawerOpened or
        /// ShowBoardWebBtn afterwards.
        /// </summary>
        private IRenderedComponent<T> RenderInLayout<T>(MainLayoutViewModel model, Action<ComponentParameterCollectionBuilder<T>> parameters = null) where T : IComponent
            => Render<CascadingValue<MainLayoutViewModel>>(p => p.Add(c => c.Value, model).AddChildContent<T>(parameters ?? (_ => { })))
                .FindComponent<T>();

        [Fact]
        public async Task HomeTilesMenuBarAndDrawerLeadToThePages()
        {
            await LoginAsync();
            var home = Render<MenuNavigationItems>();
            // The tile only appears once the menu items have loaded, so the test waits for it
            // before reading its title.
            home.WaitForAssertion(() => Assert.NotNull(home.Find("section#minafdeling .homesec__box a[href='/activities']")), Wait);
            Assert.Equal("Aktiviteter", home.Find("a[href='/activities'] .homesec__box-title").TextContent);

            var menu = Render<NavMenu>();
            // The menu bar must hold exactly these three in-page anchors, in this order.
            menu.WaitForAssertion(() => Assert.Equal(new[] { "/#minbolig", "/#minafdeling", "/#boligsoegning" },
                menu.FindAll("ul.menu-bar a").Select(a => a.GetAttribute("href"))), Wait);

            // The drawer starts open, and the layout callback does nothing here, so the component
            // can call it without touching a real layout.
            var model = new MainLayoutViewModel { DrawerOpened = true, MainLayoutStateHasChanged = () => { } };
            var drawer = RenderInLayout<ModalMenu>(model);
            drawer.WaitForAssertion(() => Assert.Equal(3, drawer.FindAll(".drawer__box a[href^='/#']").Count), Wait);
            // Clicking an in-page link in the drawer must close it, which the component does by
            // setting DrawerOpened on the shared model.
            drawer.Find(".drawer__box a[href='/#minafdeling']").Click();
            Assert.False(model.DrawerOpened);

            // For a logged-in user MyPage must not redirect, so the address stays at the site
            // root.
            Render<MyPage>();
            Assert.Equal(Host.ToString(), Get<NavigationManager>().Uri);
        }

        [Fact]
        public async Task MenuItemsFollowTheUsersGroups()
        {
            await LoginAsync("board@example.com", "Board1234!");
            var board = Render<MenuNavigationItems>();
            // A board user gets the board section, with its link to the board's article category,
            // and the rent tile.
            board.WaitForAssertion(() => Assert.NotNull(board.Find("section#bestyrelse a[href='/items/article/bestyrelse']")), Wait);
            Assert.NotEmpty(board.FindAll("a[href='/rent']"));

            // Clearing the session drops the board user's state, so the next render reflects the
            // member alone.
            SessionStorage.Clear();
            await LoginAsync("member@example.com", "Member1234!");
            var member = Render<MenuNavigationItems>();
            member.WaitForAssertion(() => Assert.NotNull(member.Find("a[href='/searchtenancies']")), Wait);
            // The member sees neither the board section nor the rent, account and energy tiles.
            Assert.Empty(member.FindAll("section#bestyrelse"));
            Assert.Empty(member.FindAll("a[href='/rent'], a[href='/baccount'], a[href='/energy']"));
        }

        [Fact]
        public async Task OutsideServiceTilesGetTheirLinksFromUserAndSettings()
        {
            var s = Store;
            // Three extra tiles under parent 1: the laundry tile has only "#" as its address, the
            // consumption tile holds the [PASSWORD] and [INTNO] placeholders, and the KeepFocus
            // tile holds {user_key}.
            s.Data.Navigation.AddRange(new[]
            {
                new MenuNavigationItem { ID = 91, ParentId = 1, Title = "vasketidsso", Url = "#", Icon = "fa-tshirt" },
                new MenuNavigationItem { ID = 92, ParentId = 1, Title = "forbrugsso", Url = "https://forbrug.example/sso?p=[PASSWORD]&i=[INTNO]", Icon = "fa-bolt" },
                new MenuNavigationItem { ID = 93, ParentId = 1, Title = "KFforbrugsso", Url = "https://kf.example/?key={user_key}", Icon = "fa-bolt" },
            });
            // These settings switch KeepFocus on, tie it to tile 93 and supply its credentials;
            // all of them are in place before login so the first render sees them.
            s.Data.Settings["hasKeepFokus"] = "true";
            s.Data.Settings["KFnavigationItemIdSP"] = "93";
            s.Data.Settings["UsernameKF"] = "kf";
            s.Data.Settings["PasswordKF"] = "kfpass";
            // The returned user is kept because its PasswordEnc is expected inside the consumption
            // link.
            var user = await LoginAsync();

            var home = Render<MenuNavigationItems>();
            // The wait ends only once {user_key} has been replaced in the KeepFocus link.
            home.WaitForAssertion(() => Assert.DoesNotContain("{user_key}", home.Find("a[href^='https://kf.example/']").GetAttribute("href")), Wait);
            // The laundry tile's "#" address ends up as a login address for the laundry service.
            Assert.StartsWith("https://vasketid.example/login?user=", home.Find("a[href^='https://vasketid.example/']").GetAttribute("href"));
            // Tile titles come from the translation table, not from the Title stored on the
            // navigation item.
            Assert.Equal(home.Instance.CurrentLanguageHashtable["BOOKWASHINGTIME"].ToString(), home.Find("a[href^='https://vasketid.example/'] .homesec__box-title").TextContent);
            // Worked example: [PASSWORD] becomes the user's PasswordEnc and [INTNO] becomes
            // 100001, so the link reads ...?p=<PasswordEnc>&i=100001.
            Assert.Equal($"https://forbrug.example/sso?p={user.PasswordEnc}&i=100001", home.Find("a[href^='https://forbrug.example/']").GetAttribute("href"));
            Assert.Equal(home.Instance.CurrentLanguageHashtable["CONSUMPTIONSSO"].ToString(), home.Find("a[href^='https://forbrug.example/'] .homesec__box-title").TextContent);

            // Without a laundry link or a KeepFocus user key the two tiles go.
            s.Data.NortecLink = "";
            // The tenant's occupation date is cleared together with the laundry link before the
            // second login.
            s.Data.Users.Single(u => u.Email == "tenant@example.com").Tenant.OccupationDate = null;
            SessionStorage.Clear();
            await LoginAsync();
            var again = Render<MenuNavigationItems>();
            // The consumption tile stays, so waiting for it proves the page has loaded before the
            // absence of the other two is checked.
            again.WaitForAssertion(() => Assert.NotNull(again.Find("a[href^='https://forbrug.example/']")), Wait);
            Assert.Empty(again.FindAll("a[href^='https://kf.example/'], a[href*='vasketid']"));
        }

        [Fact]
        public async Task KeepFocusTileNeedsTheSettingAndTheCredentialsAndTheHomePageShowsEitherWay()
        {
            var s = Store;
            // Without the KeepFocus setting the rest of the home page must still render, which the
            // rent tile shows.
            s.Data.Settings.Remove("hasKeepFokus");
            await LoginAsync();
            var home = Render<MenuNavigationItems>();
            home.WaitForAssertion(() => Assert.NotNull(home.Find("a[href='/rent']")), Wait);

            // The setting is on, but the customer has no KeepFocus credentials: the tile goes.
            s.Data.Navigation.Add(new MenuNavigationItem { ID = 93, ParentId = 1, Title = "KFforbrugsso", Url = "https://kf.example/?key={user_key}", Icon = "fa-bolt" });
            // Tile 93 is added and the setting pointed at it, but no KeepFocus user name or
            // password is set in this test.
            s.Data.Settings["hasKeepFokus"] = "true";
            s.Data.Settings["KFnavigationItemIdSP"] = "93";
            SessionStorage.Clear();
            await LoginAsync();
            var again = Render<MenuNavigationItems>();
            // Both checks share one wait: the KeepFocus link is absent even before anything loads,
            // so the rent tile's presence is what makes the absence check meaningful.
            again.WaitForAssertion(() =>
            {
                Assert.NotNull(again.Find("a[href='/rent']"));
                Assert.Empty(again.FindAll("a[href^='https://kf.example/']"));
            }, Wait);
        }

        [Fact]
        public async Task NewsAndArticlesListTheItemsAndOneItemShowsTextAndFiles()
        {
            await LoginAsync();
            // The department's blog entries must be exactly 103 and 101, in that order.
            var news = Render<Items>(p => p.Add(c => c.ItemType, "blogentry").Add(c => c.ItemCategory, "afdeling"));
            news.WaitForAssertion(() => Assert.Equal(new[] { "/item/blogentry/103", "/item/blogentry/101" },
                news.FindAll(".items__card a").Select(a => a.GetAttribute("href"))), Wait);
            Assert.Contains("Sådan rydder vi sne i vinter.", news.Markup);

            var articles = Render<Items>(p => p.Add(c => c.ItemType, "article"));
            articles.WaitForAssertion(() => Assert.NotNull(articles.Find("a[href='/item/article/201']")), Wait);
            // Article 202 is not listed for this tenant; the board user does see it in a later
            // test.
            Assert.Empty(articles.FindAll("a[href='/item/article/202']"));
            // The card's image address carries a query string after the file name.
            Assert.Contains("beboermoede.jpg?", articles.Find("a[href='/item/article/201']").InnerHtml);

            var item = Render<Beboerweb.Client.Pages.Item>(p => p.Add(c => c.ItemType, "article").Add(c => c.id, "201"));
            // Two detail titles show that the item's content has loaded.
            item.WaitForAssertion(() => Assert.Equal(2, item.FindAll(".item-details__item-title").Count), Wait);
            Assert.Equal("Sådan fungerer beboerdemokratiet", item.Find("h1.item-details__title").TextContent);
            Assert.Contains("Vedtægter for afdelingerne", item.Find("#file-section").TextContent);

            // An item the user may not see comes back empty and does not break the page.
            var hidden = Render<Beboerweb.Client.Pages.Item>(p => p.Add(c => c.ItemType, "article").Add(c => c.id, "202"));
            // The heading still renders for the refused item, which shows the page finished
            // rendering without a file section.
            hidden.WaitForAssertion(() => Assert.NotNull(hidden.Find("h1.item-details__title")), Wait);
            Assert.Empty(hidden.FindAll("#file-section"));
        }

        [Fact]
        public async Task ItemsPageFollowsALinkToAnotherTypeAndCategory()
        {
            await LoginAsync("board@example.com", "Board1234!");
            var page = Render<Items>(p => p.Add(c => c.ItemType, "blogentry").Add(c => c.ItemCategory, "afdeling"));
            page.WaitForAssertion(() => Assert.NotNull(page.Find("a[href='/item/blogentry/103']")), Wait);
            // the router reuses the page for /items/article/bestyrelse, and then for /items/article
            page.Render(p => p.Add(c => c.ItemType, "article").Add(c => c.ItemCategory, "bestyrelse"));
            // With the board category only article 202 remains.
            page.WaitForAssertion(() => Assert.Equal(new[] { "/item/article/202" }, page.FindAll(".items__card a").Select(a => a.GetAttribute("href"))), Wait);
            // With no category, every article the board user may see is listed, 202 before 201.
            page.Render(p => p.Add(c => c.ItemType, "article").Add(c => c.ItemCategory, (string)null));
            page.WaitForAssertion(() => Assert.Equal(new[] { "/item/article/202", "/item/article/201" }, page.FindAll(".items__card a").Select(a => a.GetAttribute("href"))), Wait);
        }

        [Fact]
        public async Task FaqShowsCategoriesAndTheChosenCategorysItemsInPanels()
        {
            await LoginAsync();
            var faq = Render<KnowledgeBaseList>();
            // The overview lists the three category names in this order.
            faq.WaitForAssertion(() => Assert.Equal(new[] { "Fælles Områder", "Husleje", "Vedligeholdelse" },
                faq.FindAll(".wrapper__linkbox p").Select(p => p.TextContent)), Wait);

            // The category is passed as its slug, lowercase and without spaces.
            var items = Render<KnowledgeBaseList>(p => p.Add(c => c.ItemCategory, "vedligeholdelse"));
            items.WaitForAssertion(() => Assert.Equal(new[] { "Hvad er B-kontoen?", "Hvem vedligeholder mit lejemål?" },
                items.FindAll(".faq__accordion h2").Select(h => h.TextContent)), Wait);
        }

        [Fact]
        public async Task FaqCategorySlugIsLowerCaseWithoutSpacesAndFindsTheCategory()
        {
            await LoginAsync();
            var faq = Render<KnowledgeBaseList>();
            faq.WaitForAssertion(() => Assert.Equal(3, faq.FindAll(".wrapper__linkbox").Count), Wait);
            // Clicking "Fælles Områder" navigates to faq/fællesområder: the name is lowercased and
            // its space removed; the address is unescaped first because the URI may hold æ and å
            // percent-encoded.
            faq.FindAll(".wrapper__linkbox")[0].Click();
            Assert.Equal("faq/fællesområder", Uri.UnescapeDataString(Get<NavigationManager>().ToBaseRelativePath(Get<NavigationManager>().Uri)));
            // The same component then loads the items of the category it navigated to.
            faq.WaitForAssertion(() => Assert.Equal(new[] { "Hvordan lejer jeg selskabslokalet?", "Må jeg grille på altanen?" },
                faq.FindAll(".faq__accordion h2").Select(h => h.TextContent)), Wait);
        }

        [Fact]
        public async Task FaqLeftForAnotherPageLoadsNothingMore()
        {
            await LoginAsync();
            var faq = Render<KnowledgeBaseList>(p => p.Add(c => c.ItemCategory, "husleje"));
            faq.WaitForAssertion(() => Assert.NotEmpty(faq.FindAll(".faq__accordion h2")), Wait);
            var left = faq.Instance;
            // The category id is set once the chosen category has loaded.
            Assert.NotNull(left.ItemCategoryId);

            // After disposal the id is cleared by hand, so a disposed instance that still reacted
            // to the navigation below could set it again; the null afterwards shows it did not.
            await DisposeComponentsAsync();
            left.ItemCategoryId = null;
            Get<NavigationManager>().NavigateTo("/rent");
            Assert.Null(left.ItemCategoryId);
        }

        [Fact]
        public async Task ActivitySignUpIsSentAndCounted()
        {
            await LoginAsync();
            var list = Render<Activities>();
            // Only activities 3 and 1 are listed for the tenant, in that order.
            list.WaitForAssertion(() => Assert.Equal(new[] { "/activity/3", "/activity/1" }, list.FindAll("a").Select(a => a.GetAttribute("href"))), Wait);

            var page = Render<Beboerweb.Client.Pages.Activity>(p => p.Add(c => c.id, "1"));
            page.WaitForAssertion(() => Assert.NotNull(page.Find("input[name=navn]")), Wait);
            // The count starts at 0, and the activity's attached program file is named on the
            // page.
            Assert.Contains("Antal tilmeldinger 0", page.Markup);
            Assert.Contains("Program_sommerfest.pdf", page.Markup);
            // Both input and change events are fired, so the field gets its value whichever event
            // it is bound to.
            page.Find("input[name=navn]").Input("Tina Hansen");
            page.Find("input[name=navn]").Change("Tina Hansen");
            page.Find("input[name=voksne]").Change("2");
            page.Find("select[name=mad]").Change("veg");
            page.FindAll("button").Single(b => b.TextContent == "Tilmeld!").Click();
            // The sign-up result is rendered as the word True.
            page.WaitForAssertion(() => Assert.Contains("True", page.Markup), Wait);
            page.FindAll("button").Single(b => b.TextContent == "Download til Outlook").Click();
            // The Outlook button opens the activity's calendar file address through the
            // window.open JS call.
            Assert.Equal(Host + "api/activity/ics/1", JSInterop.Invocations["window.open"].Single().Arguments[0]);

            // Exactly one registration is stored, tied to activity 1, with the chosen menu value
            // inside its JSON.
            var saved = Store.Registrations.Single();
            Assert.Equal(1, saved.Activity.LookupId);
            Assert.Contains("\"Value\":\"veg\"", saved.RegistrationJsonString);
            var again = Render<Beboerweb.Client.Pages.Activity>(p => p.Add(c => c.id, "1"));
            // A fresh render reads the new count from the server.
            again.WaitForAssertion(() => Assert.Contains("Antal tilmeldinger 1", again.Markup), Wait);

            // a full activity: the server refuses the sign-up
            Store.Data.Activities.Single(a => a.ID == 1).MaxNumberOfParticipants = 1;
            // The limit of 1 is already reached by the earlier sign-up, so this click must show
            // False and store nothing more.
            again.FindAll("button").Single(b => b.TextContent == "Tilmeld!").Click();
            again.WaitForAssertion(() => Assert.Contains("False", again.Markup), Wait);
            Assert.Single(Store.Registrations);
        }

        [Fact]
        public async Task ActivityOpensForAStoredUserWhoseTenantHasNoCompanyNumber()
        {
            await LoginAsync();
            // A stored user whose tenant has only a department number, with no company number; the
            // form must still render.
            SessionStorage["EgUserContainer"] = "{\"internetNo\":\"100001\",\"name\":\"Tina Hansen\",\"tenant\":{\"departmentNo\":1}}";
            var page = Render<Beboerweb.Client.Pages.Activity>(p => p.Add(c => c.id, "1"));
            page.WaitForAssertion(() => Assert.NotNull(page.Find("input[name=navn]")), Wait);
        }

        [Fact]
        public async Task SignUpFormMarksTheRequiredFieldsAndOffersTheChoiceLabels()
        {
            await LoginAsync();
            var form = Render<FormRenderer>(p => p.Add(c => c.id, 1));
            form.WaitForAssertion(() => Assert.NotNull(form.Find("input[name=navn]")), Wait);
            // Exactly these three fields are required, listed in document order.
            Assert.Equal(new[] { "navn", "voksne", "email" }, form.FindAll("[required]").Select(e => e.GetAttribute("name")));
            // Each option is paired as value:label, so both the stored value and the visible text
            // are checked.
            Assert.Equal(new[] { "kod:Kød", "veg:Vegetar" }, form.FindAll("select[name=mad] option").Select(o => o.GetAttribute("value") + ":" + o.TextContent));

            // Activity 3 has no form, and the draft (2) is listed only for its own group.
            var noForm = Render<Beboerweb.Client.Pages.Activity>(p => p.Add(c => c.id, "3"));
            // The activity's own text shows, but there is no sign-up button.
            noForm.WaitForAssertion(() => Assert.Contains("Juletræsfest", noForm.Markup), Wait);
            Assert.DoesNotContain("Tilmeld!", noForm.Markup);
            // Activity 2 appears in the list only for the board user's group.
            SessionStorage.Clear();
            await LoginAsync("board@example.com", "Board1234!");
            var list = Render<Activities>();
            list.WaitForAssertion(() => Assert.NotNull(list.Find("a[href='/activity/2']")), Wait);
        }

        [Fact]
        public async Task CustomPageShowsTheTemplateFilledForTheUser()
        {
            await LoginAsync();
            var page = Render<CustomPage>();
            // The template's greeting is filled with the user's name, and its interest number with
            // 100001.
            page.WaitForAssertion(() => Assert.Equal("Hej Tina Hansen", page.Find("section.custompage h2").TextContent), Wait);
            Assert.Contains("Interessentnummer: 100001", page.Markup);
        }

        [Fact]
        public async Task BoardWebButtonTakesABoardMemberToTheBoardWeb()
        {
            // The user is kept because its PasswordEnc must be in the posted form.
            var user = await LoginAsync("board@example.com", "Board1234!");
            var model = new MainLayoutViewModel { MainLayoutStateHasChanged = () => { } };
            var button = RenderInLayout<MyPageButton>(model, p => p.Add(c => c.Type, "link"));
            button.WaitForAssertion(() => Assert.NotNull(button.Find("a.menu-bar-link")), Wait);
            // The button sets ShowBoardWebBtn on the shared layout model.
            Assert.True(model.ShowBoardWebBtn);
            button.Find("a.menu-bar-link").Click();
            // Clicking does not navigate inside the client; it calls the navigateByPost JS
            // function once.
            button.WaitForAssertion(() => Assert.Single(JSInterop.Invocations["navigateByPost"]), Wait);
            var post = JSInterop.Invocations["navigateByPost"].Single().Arguments;
            // First argument: the board web's external-login address with an escaped return path.
            Assert.Equal("https://bestyrelsesweb.example//MyPage/Account/ExternalLoginRedirect?ReturnUrl=%2FMyPage%23%2F#/", post[0]);
            // Second argument: the form fields, the board user's number 100002 and the encrypted
            // password.
            Assert.Equal(new Dictionary<string, string> { ["username"] = "100002", ["password"] = user.PasswordEnc }, post[1]);
        }

        [Fact]
        public async Task BoardWebButtonNeedsTheSettingABoardRoleAndAnAllowedGroup()
        {
            // Starts a fresh session, logs in, renders the button and waits up to one second for
            // the flag; the timeout is swallowed because a hidden button never sets it, and the
            // result is whether any link rendered.
            async Task<bool> Shown(string user, string password)
            {
                SessionStorage.Clear();
                await LoginAsync(user, password);
                var model = new MainLayoutViewModel { MainLayoutStateHasChanged = () => { } };
                var button = RenderInLayout<MyPageButton>(model, p => p.Add(c => c.Type, "link"));
                try { button.WaitForState(() => model.ShowBoardWebBtn, TimeSpan.FromSeconds(1)); } catch (Bunit.Extensions.WaitForHelpers.WaitForFailedException) { }
                return button.FindAll("a").Count > 0;
            }
            var s = Store;
            // Each call logs in anew, so a Store change made between calls shapes the next result.
            Assert.False(await Shown("tenant@example.com", "Test1234!"));          // no board role
            s.Data.Users.Single(u => u.Email == "tenant@example.com").UserGroups.Add("ECRE");
            s.Data.Settings["AllowedUserGroupsForBestyrelsesWeb"] = "ECRE";
            Assert.True(await Shown("tenant@example.com", "Test1234!"));           // admin group
            Assert.False(await Shown("board@example.com", "Board1234!"));          // board member outside the allowed groups
            s.Data.Settings["AllowedUserGroupsForBestyrelsesWeb"] = "";
            Assert.True(await Shown("board@example.com", "Board1234!"));           // no limit
            s.Data.Settings["CustomerHasBestyrelsesWeb"] = "false";
            Assert.False(await Shown("board@example.com", "Board1234!"));          // customer has no board web
        }
    }
}
