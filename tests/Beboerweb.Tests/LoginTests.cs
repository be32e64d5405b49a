/*
 * Tests that drive the Login, RenewPassword, ClearUser and MainLayout pages the way a user does:
 * buttons are found by their visible text, text is typed into MatStringField inputs chosen by
 * position or Id, and results are read from the markup, toasts, mails in Store or the navigation
 * address. InLayout navigates first and then renders the layout with a body, so the layout's guard
 * sees that address. SendBrowserCookie copies the nlidtoken from the fake browser cookies into the
 * HTTP cookie container, as a browser would send it with the next request. The language tests set
 * Danish again in a finally block, so a failed assertion still leaves the texts in Danish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Pages;
using Beboerweb.Client.Services;
using Beboerweb.Client.Shared;
using Beboerweb.StandInServer;
using Blazored.SessionStorage;
using MatBlazor;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Xunit;
using static Beboerweb.Shared.Translations.Languages;

namespace Beboerweb.Tests
{
    /// <summary>
    /// Log in (password, mailed link), forgotten and renewed password, first-time request, log out,
    /// the log-in guard and the language switch, through the pages as a user runs them.
    /// </summary>
    public class LoginTests : ClientTest
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Cookie holding the address the login should return to.
        /// </summary>
        private const string ReturnCookie = "redirectOnLoginUrl";

        private NavigationManager Nav => Get<NavigationManager>();

        /// <summary>A page (Body) inside the client's own layout, at the given address.</summary>
        private IRenderedComponent<MainLayout> InLayout(string url, RenderFragment body = null)
        {
            // Navigating before rendering lets the layout's first render see this address.
            Nav.NavigateTo(url);
            // The default body is a plain paragraph for when the page content does not matter.
            return Render<MainLayout>(p => p.Add(l => l.Body, body ?? (b => b.AddMarkupContent(0, "<p>side</p>"))));
        }

        /// <summary>The browser sends its document cookies to the server; here only nlidtoken matters.</summary>
        private void SendBrowserCookie()
        {
            // Without a token an empty, expired cookie is added, which removes any earlier
            // nlidtoken from the container, so the next request carries none.
            var token = BrowserCookies.GetValueOrDefault("nlidtoken");
            Cookies.Add(Host, new Cookie("nlidtoken", token ?? "") { Expired = token == null });
        }

        private static IElement Button<T>(IRenderedComponent<T> page, string text) where T : class, IComponent
        {
            IElement found = null;
            // Retries until exactly one button or link has this trimmed text; none or several
            // after Wait fails the test.
            page.WaitForAssertion(() => found = Assert.Single(page.FindAll("button, a"), e => e.TextContent.Trim() == text), Wait);
            return found;
        }

        /// <summary>Types into the page's n-th text field (each field's own markup holds its input).</summary>
        private static void Type<T>(IRenderedComponent<T> page, int index, string value) where T : class, IComponent
        {
            // Waits until at least index + 1 fields exist before typing into field number index.
            page.WaitForAssertion(() => Assert.True(page.FindComponents<MatStringField>().Count > index), Wait);
            // Change sets the value and fires the change event the binding listens to.
            page.FindComponents<MatStringField>()[index].Find("input").Change(value);
        }

        /// <summary>
        /// No wait here: the field must already be rendered, and Single throws if its Id is missing
        /// or repeated.
        /// </summary>
        private static void Type<T>(IRenderedComponent<T> page, string id, string value) where T : class, IComponent
            => page.FindComponents<MatStringField>().Single(f => f.Instance.Id == id).Find("input").Change(value);

        private static void Sees<T>(IRenderedComponent<T> page, string text) where T : class, IComponent
            => page.WaitForAssertion(() => Assert.Contains(text, page.Markup), Wait);

        /// <summary>
        /// Resolves the path against Host and compares exact strings, so /login and /Login are
        /// different addresses.
        /// </summary>
        private void At(string path) => Assert.Equal(new Uri(Host, path).ToString(), Nav.Uri);

        /// <summary>
        /// Link from the latest mail to this address; throws if none was sent.
        /// </summary>
        private string LastLink(string to) => Store.Mails.Last(m => m.To == to).Link;

        /// <summary>Keeps the address of each request the client sends.</summary>
        private sealed class Addresses : DelegatingHandler
        {
            /// <summary>
            /// Request addresses in the order they were sent.
            /// </summary>
            public readonly List<Uri> Sent = new List<Uri>();
            public Addresses(HttpMessageHandler inner) : base(inner) { }
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            {
                // The address is recorded before the request is passed on to the inner handler
                // unchanged.
                Sent.Add(request.RequestUri);
                return base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>
        /// Switches the page to password mode; field 0 takes the email or number and field 1 the
        /// password.
        /// </summary>
        private async Task PasswordLogIn<T>(IRenderedComponent<T> page, string user, string password) where T : class, IComponent
        {
            Button(page, "Log ind med interessentnummer og adgangskode").Click();
            Type(page, 0, user);
            Type(page, 1, password);
            // ClickAsync is awaited so the login handler has run before the caller checks the
            // result.
            await Button(page, "Log ind").ClickAsync(new());
        }

        // ----- the jobs -----

        [Fact]
        public async Task PasswordLogInLandsOnTheFrontPage()
        {
            var page = await Open<Login>();
            await PasswordLogIn(page, "tenant@example.com", "Test1234!");
            // A login without a stored return address lands on the site root.
            page.WaitForAssertion(() => At("/"), Wait);
            Assert.Equal("Tina Hansen", (await Get<TenantClient>().GetCurrentEGUserAsync()).Name);
        }

        [Fact]
        public async Task MailedLinkSignsInAndReturnsToThePageFirstAskedFor()
        {
            var page = await Open<Login>();
            Button(page, "Log ind med e-mail").Click();
            Type(page, 0, "tenant@example.com");
            Button(page, "Log ind").Click();
            Sees(page, "Tjek din e-mail");
            var link = new Uri(LastLink("tenant@example.com"));

            // The return address is set after the mail is requested and before the link is opened,
            // so the link login uses it.
            BrowserCookies[ReturnCookie] = new Uri(Host, "/rent").ToString();

            var layout = InLayout(link.AbsolutePath, b =>
            {
                // As the router does: the log-in page only while the address is the link's.
                if (new Uri(Nav.Uri).AbsolutePath != link.AbsolutePath) return;
                b.OpenComponent<Login>(0);
                // The link's token is its last path segment.
                b.AddAttribute(1, "token", link.Segments.Last());
                b.CloseComponent();
            });
            // Following the link logs the user in and sends them to the stored /rent.
            layout.WaitForAssertion(() => At("/rent"), Wait);
            Assert.Equal("tenant@example.com", (await Get<TenantClient>().GetCurrentEGUserAsync()).Email);
        }

        [Fact]
        public async Task ForgottenPasswordMailLetsTheUserSetANewOne()
        {
            // Wraps the test handler so every request address is recorded; the client registered
            // here is the one the pages then resolve.
            var addresses = new Addresses(Handler());
            Services.AddScoped(_ => new HttpClient(addresses) { BaseAddress = Host });
            var login = await Open<Login>();
            Button(login, "Log ind med interessentnummer og adgangskode").Click();
            Button(login, "Glemt adgangskode?").Click();
            Type(login, 0, "member@example.com");
            Button(login, "Send e-mail").Click();
            Sees(login, "Klik på linket i mailen for at lave en ny adgangskode.");

            var link = new Uri(LastLink("member@example.com"));
            // The mailed link has the form /RenewPassword/<token>.
            Assert.StartsWith("/RenewPassword/", link.AbsolutePath);
            var renew = await Open<RenewPassword>(p => p.Add(r => r.token, link.Segments.Last()));
            Sees(renew, "Skriv din nye adgangskode");
            Type(renew, 0, "Fornyet12!");
            Type(renew, 1, "Fornyet12!");
            Button(renew, "Opret ny adgangskode").Click();
            renew.WaitForAssertion(() => At("/"), Wait);
            Assert.Contains(Toasts, t => t.Message == "Adgangskoden er ændret");

            // The old password no longer works and the new one does.
            Assert.False((await LoginAsync("member@example.com", "Member1234!")).IsLoggedIn);
            Assert.True((await LoginAsync("member@example.com", "Fornyet12!")).IsLoggedIn);

            // The token and the passwords travel in the request body, never in an address.
            Assert.Contains(addresses.Sent, u => u.Query.Contains("action=login"));
            Assert.DoesNotContain(addresses.Sent, u => u.Query.Contains("password"));
        }

        [Fact]
        public async Task FirstTimeRequestSendsTheDetails()
        {
            var page = await Open<Login>();
            Button(page, "Log ind med e-mail").Click();
            Button(page, "Klik her").Click();
            Button(page, "Kender du ikke dit interessentnummer?").Click();
            // These fields are addressed by Id, since their positions shift as the form grows.
            Type(page, "first-email", "ny.beboer@example.com");
            Button(page, "Næste").Click();
            Sees(page, "Du kan nu bede om at blive oprettet.");
            Type(page, "first-name", "Ny Beboer");
            Type(page, "first-address", "Nyvej 1");
            Type(page, "first-zipcity", "8000 Aarhus C");
            Type(page, "first-userphone", "12345678");
            Type(page, "first-birthday", "01-02-1990");
            Type(page, "first-rental", "1-1-99");
            Button(page, "Send").Click();

            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == "Din henvendelse er sendt"), Wait);
            var mail = Store.Mails.Last();
            // The request goes as a mail to the lettings address, with every detail in this fixed
            // order.
            Assert.Equal("udlejning@example.com", mail.To);
            Assert.Contains("Ny Beboer, Nyvej 1, 8000 Aarhus C; telefon 12345678; lejemål 1-1-99; fødselsdag 01-02-1990; e-mail ny.beboer@example.com", mail.Body);
            // The page stays at the login address after sending.
            At("/login");
        }

        [Fact]
        public async Task LogOutFromTheHeaderOrClearUserSendsTheNextVisitToLogIn()
        {
            await LoginAsync();
            // The token is copied before the layout renders, so its requests run as the logged-in
            // tenant.
            SendBrowserCookie();
            var layout = InLayout("/rent");
            layout.WaitForAssertion(() => Assert.Contains("Tina Hansen", layout.Markup), Wait);
            // Logging out from the header leads to /Login.
            Button(layout, "Log ud").Click();
            layout.WaitForAssertion(() => At("/Login"), Wait);
            // With the changed cookie sent, the guard sends the next visit to /rent to /Login as
            // well.
            SendBrowserCookie();
            var next = InLayout("/rent");
            next.WaitForAssertion(() => At("/Login"), Wait);

            await LoginAsync();
            SendBrowserCookie();
            // This request carries the cookie before ClearUser runs.
            await Get<TenantClient>().GetCurrentEGUserAsync(true); // a page's request, which carries the cookie
            var clear = Render<ClearUser>();
            clear.WaitForAssertion(() => At("/Login"), Wait);
            SendBrowserCookie();
            // After ClearUser the current user has no password left.
            Assert.Null((await Get<TenantClient>().GetCurrentEGUserAsync()).PasswordEnc);
        }

        [Fact]
        public async Task GuardSendsToLogInAndBackAfterwards()
        {
            var layout = InLayout("/rent");
            layout.WaitForAssertion(() => At("/Login"), Wait);
            // The guard stores the full address it turned away from.
            Assert.Equal("http://localhost/rent", BrowserCookies[ReturnCookie]);

            var page = await Open<Login>();
            await PasswordLogIn(page, "100001", "Test1234!");
            page.WaitForAssertion(() => At("/rent"), Wait);
            // After use the return address is emptied, not removed.
            Assert.Equal("", BrowserCookies[ReturnCookie]);
        }

        [Fact]
        public async Task LanguageSwitchReloadsTheTextsOnLogInAndRenewPassword()
        {
            try
            {
                var login = await Open<Login>();
                // Choosing a language reloads the page's texts at once.
                login.Find("select").Change("en-us");
                Sees(login, "Log in with e-mail");
                login.Find("select").Change("da-dk");
                Sees(login, "Log ind med e-mail");

                await LoginAsync();
                var renew = Render<RenewPassword>();
                renew.Find("select").Change("en-us");
                Sees(renew, "Create new password");
                renew.Find("select").Change("da-dk");
                Sees(renew, "Opret ny adgangskode");
            }
            finally
            {
                // The Danish default is set back through a fresh login page, so later tests see
                // Danish texts.
                var page = Render<Login>();
                await page.InvokeAsync(() => page.Instance.SetLanguageAsync(Language.DA, Get<ISessionStorageService>(), Get<HttpClient>()));
            }
        }

        [Fact]
        public async Task LanguageSwitchRedrawsEveryTranslatedPartOfThePage()
        {
            try
            {
                await Open<Login>();
                await LoginAsync();
                // RenewPassword is rendered inside the layout so the texts of both can be checked
                // at once.
                var layout = InLayout("/", b => { b.OpenComponent<RenewPassword>(0); b.CloseComponent(); });
                Sees(layout, "Kære");
                Sees(layout, "Opret ny adgangskode");
                var renew = layout.FindComponent<RenewPassword>();
                // Called through InvokeAsync so the change runs on the renderer's dispatcher; both
                // the greeting and the button text must change.
                await renew.InvokeAsync(() => renew.Instance.SetLanguageAsync(Language.EN, Get<ISessionStorageService>(), Get<HttpClient>()));
                Sees(layout, "Dear");
                Sees(layout, "Create new password");
            }
            finally
            {
                var page = Render<Login>();
                await page.InvokeAsync(() => page.Instance.SetLanguageAsync(Language.DA, Get<ISessionStorageService>(), Get<HttpClient>()));
            }
        }

        // ----- the rules these rest on -----

        [Fact]
        public async Task PasswordLogInTakesAnEmailOrANumberAndShowsTheFailureText()
        {
            var page = await Open<Login>();
            await PasswordLogIn(page, "tenant@exa", "Test1234!");
            // An input that is neither a valid email nor a number gives a toast and leaves the two
            // fields in place.
            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == "E-mail eller interessentnummer er ikke gyldigt"), Wait);
            Assert.Equal(2, page.FindComponents<MatStringField>().Count);

            Type(page, 0, "tenant@example.com");
            Type(page, 1, "Forkert1!");
            await Button(page, "Log ind").ClickAsync(new());
            // A wrong password gives the failure text instead of a toast.
            Sees(page, "Du blev ikke logget ind.");

            // "Prøv igen" brings the form back, and a plain interest number is accepted as the
            // user.
            Button(page, "Prøv igen").Click();
            Type(page, 0, "100001");
            Type(page, 1, "Test1234!");
            await Button(page, "Log ind").ClickAsync(new());
            page.WaitForAssertion(() => At("/"), Wait);
        }

        [Fact]
        public async Task MailRequestsCheckTheEmailFirst()
        {
            var page = await Open<Login>();
            Button(page, "Log ind med e-mail").Click();
            Type(page, 0, "tenant@exa");
            Button(page, "Log ind").Click();
            // An invalid email is stopped before anything is sent.
            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == "E-mailadressen er ikke gyldig"), Wait);
            Type(page, 0, "ingen@example.com");
            Button(page, "Log ind").Click();
            // An unknown email gets its own text, and no mail is sent in either case.
            Sees(page, "Vi kunne ikke finde din e-mail.");
            Assert.Empty(Store.Mails);

            Button(page, "Første gang du logger ind?").Click();
            Type(page, "first-email", "board@example.com");
            Button(page, "Næste").Click();
            // An email that is already registered does not open the form for the details.
            Sees(page, "Din e-mail er allerede registreret.");
            Assert.DoesNotContain(page.FindComponents<MatStringField>(), f => f.Instance.Id == "first-name");
        }

        [Fact]
        public async Task NewPasswordMustMeetTheRuleAndBeRepeatedAlike()
        {
            await LoginAsync("board@example.com", "Board1234!");
            var page = await Open<RenewPassword>();
            // Each round first submits a valid password with an empty repeat, which clears the
            // rule text, then a weak pair, so each weak password must bring the text back on its
            // own.
            foreach (var weak in new[] { "kort1!A", "abcdefg1!", "Abcdefgh!", "Abcdefg12", "Abcdef1+!" })
            {
                Type(page, 0, "Bestyrer12!");
                Type(page, 1, "");
                Button(page, "Opret ny adgangskode").Click();
                page.WaitForAssertion(() => Assert.DoesNotContain("Adgangskoden opfylder ikke kravene", page.Markup), Wait);
                Type(page, 0, weak);
                Type(page, 1, weak);
                Button(page, "Opret ny adgangskode").Click();
                Sees(page, "Adgangskoden opfylder ikke kravene");
            }
            Type(page, 0, "Bestyrer12!");
            Type(page, 1, "Bestyrer12?");
            Button(page, "Opret ny adgangskode").Click();
            // Differing passwords give a toast, and the old password still works afterwards.
            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == "Adgangskoderne er ikke ens"), Wait);
            Assert.True((await LoginAsync("board@example.com", "Board1234!")).IsLoggedIn);

            // With a matching repeat the change succeeds and leads to the root.
            Type(page, 1, "Bestyrer12!");
            Button(page, "Opret ny adgangskode").Click();
            page.WaitForAssertion(() => At("/"), Wait);
            Assert.True((await LoginAsync("board@example.com", "Bestyrer12!")).IsLoggedIn);
        }

        [Fact]
        public async Task ReturnAddressIsUsedOnceAndABadLinkShowsItsText()
        {
            BrowserCookies[ReturnCookie] = "http://localhost/wishlist";
            var page = await Open<Login>();
            await PasswordLogIn(page, "member@example.com", "Member1234!");
            // The stored return address is used on the first login.
            page.WaitForAssertion(() => At("/wishlist"), Wait);
            var again = await Open<Login>();
            await PasswordLogIn(again, "member@example.com", "Member1234!");
            // The second login lands on the root, so the address was used only once.
            again.WaitForAssertion(() => At("/"), Wait);

            // An unknown token on either page shows the expired-link text.
            var token = await Open<Login>(p => p.Add(l => l.token, "udloebet"));
            Sees(token, "Linket er udløbet.");
            var renew = await Open<RenewPassword>(p => p.Add(r => r.token, "udloebet"));
            Sees(renew, "Linket er udløbet.");
        }
    }
}
