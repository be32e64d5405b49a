/*
 * Drives the profile page, the consent page and the consent prompt through bUnit after logging in,
 * and checks both the rendered markup and the server state read back through the client services.
 * Every HttpClient passes through an Answering handler that first offers each request to the
 * swappable answer function, so a test can fake a failed or empty reply while all other requests
 * reach the test server. Expected texts are looked up by key in the component's current language
 * table, so the assertions do not depend on the active language. Most steps wait with
 * WaitForAssertion because the pages load and save asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Beboerweb.Client.Custom_Components;
using Beboerweb.Client.Pages;
using Beboerweb.Client.Services;
using Beboerweb.StandInServer;
using Bunit;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Xunit;
using NemLeje = Beboerweb.Shared.Models.NemLeje;

namespace Beboerweb.Tests
{
    /// <summary>
    /// The profile (J8), the consent page (J9) and the consent prompt on framed pages.
    /// </summary>
    public class ProfileConsentTests : ClientTest
    {
        /// <summary>
        /// Upper bound for every WaitForAssertion in these tests: a page that has not rendered or
        /// saved within five seconds fails the test.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        /// <summary>Answers a request in place of the stand-in when it gives a response.</summary>
        private Func<HttpRequestMessage, HttpResponseMessage> answer = _ => null;

        public ProfileConsentTests()
        {
            // Answering sits in front of the handler from Handler(). The lambda reads the answer
            // field on every request instead of capturing its first value, so a test that
            // reassigns answer after login changes the behaviour of a client that already exists.
            // Until a test reassigns it, the field's default returns null, and every request goes
            // on.
            Services.AddScoped(sp => new HttpClient(new Answering(r => answer(r)) { InnerHandler = Handler() }) { BaseAddress = Host });
        }

        /// <summary>
        /// Looks up a translated text by key in the component's language table. A missing key gives
        /// null, and ToString then throws, so a misspelt key fails the test instead of silently
        /// matching nothing.
        /// </summary>
        private static string T<TComponent>(IRenderedComponent<TComponent> page, string key) where TComponent : Beboerweb.Client.Custom_Components.Language.LanguageSettingsComponent
            => page.Instance.CurrentLanguageHashtable[key].ToString();

        /// <summary>
        /// Matches buttons and links whose text contains the given text, so a label inside a longer
        /// label also matches. The index picks among the matches in document order, and ElementAt
        /// throws when there are too few.
        /// </summary>
        private static void ClickButton<TComponent>(IRenderedComponent<TComponent> page, string text, int index = 0) where TComponent : IComponent
            => page.FindAll("button, a").Where(b => b.TextContent.Contains(text)).ElementAt(index).Click();

        private static void Expand<TComponent>(IRenderedComponent<TComponent> page, string title) where TComponent : IComponent
        {
            // First throws if no panel title contains the text.
            var summary = page.FindAll(".mat-expansion-panel-summary").First(s => s.TextContent.Contains(title));
            // Clicks only a closed panel, because clicking an open one would close it. This lets a
            // test call Expand again after a re-render without toggling the panel shut.
            if (summary.GetAttribute("aria-expanded") == "false") summary.Click();
        }

        /// <summary>
        /// Opens closed panels one at a time and searches again after each click, because a click
        /// re-renders the page and can replace elements found earlier. It stops when no summary
        /// reports aria-expanded false.
        /// </summary>
        private static void ExpandAll<TComponent>(IRenderedComponent<TComponent> page) where TComponent : IComponent
        {
            while (page.FindAll(".mat-expansion-panel-summary[aria-expanded=false]").FirstOrDefault() is { } closed) closed.Click();
        }

        /// <summary>
        /// Compares the whole message for equality, so a toast that only contains the expected text
        /// does not count.
        /// </summary>
        private bool HasToast(string message) => Toasts.Any(t => t.Message == message);

        /// <summary>
        /// Reads the consents through the real client service and blocks on the task. This lets it
        /// run inside a synchronous WaitForAssertion, which retries until the saved value appears.
        /// </summary>
        private List<NemLeje.Consent> ServerConsents() => Get<ConsentClient>().GetCurrentEGUserConsent().GetAwaiter().GetResult();

        /// <summary>
        /// Returns one reply's stored value by consent guid and reply code. First throws when
        /// either one is missing.
        /// </summary>
        private static int Reply(List<NemLeje.Consent> consents, string guid, string code) => consents.First(c => c.guid == guid).replies.First(r => r.replycode == code).reply;

        // ---- J8 Profile ----

        [Fact]
        public async Task ProfileSavesTheHomePhoneAndShowsItAfterAReload()
        {
            await LoginAsync();
            var page = Render<Profile>();
            // Waits for the loaded phone number before typing, so the input is not typed into a
            // form that is still loading.
            page.WaitForAssertion(() => Assert.Equal("86123456", page.Find("#pp-telefon").GetAttribute("value")), Wait);
            page.Find("#pp-telefon").Input("87654321");
            page.Find("#profileBtnkontaktoplysninger").Click();
            page.WaitForAssertion(() => Assert.True(HasToast(T(page, "YOUR_CONTACT_INFORMATION_WAS_SAVED"))), Wait);

            // A fresh render loads from the server again, so the new number shows that the save
            // reached the server. The mobile check shows that saving the phone left the other
            // number unchanged.
            var again = Render<Profile>();
            again.WaitForAssertion(() => Assert.Equal("87654321", again.Find("#pp-telefon").GetAttribute("value")), Wait);
            Assert.Equal("20123456", again.Find("#pp-mobil").GetAttribute("value"));
        }

        [Fact]
        public async Task ProfileTellsWhenTheServerFailsToSaveTheContactInfo()
        {
            await LoginAsync();
            var page = Render<Profile>();
            page.WaitForAssertion(() => page.Find("#pp-telefon"), Wait);
            // Set only after the page has loaded, so the loading requests still succeed. Only the
            // save request, recognised by action=updateuser in its query, gets a 500.
            answer = r => r.RequestUri.Query.Contains("action=updateuser") ? new HttpResponseMessage(System.Net.HttpStatusCode.InternalServerError) : null;
            page.Find("#pp-telefon").Input("87654321");
            page.Find("#profileBtnkontaktoplysninger").Click();
            page.WaitForAssertion(() => Assert.True(HasToast(T(page, "ERROR"))), Wait);
            // Checked after the error toast has appeared, which shows that a failed save does not
            // also report success.
            Assert.False(HasToast(T(page, "YOUR_CONTACT_INFORMATION_WAS_SAVED")));
        }

        [Fact]
        public async Task ProfileShowsAMemberWhoseMemberLookupGivesNothing()
        {
            await LoginAsync("member@example.com", "Member1234!");
            // Answers only the plain request to the user handler, the one with an empty query
            // string, with an empty JSON object. Requests with a query still pass through, so the
            // profile loads while the membership lookup comes back empty.
            answer = r => r.RequestUri.AbsolutePath.EndsWith("/Userhandler.ashx", StringComparison.OrdinalIgnoreCase) && r.RequestUri.Query == ""
                ? new HttpResponseMessage(System.Net.HttpStatusCode.OK) { Content = new StringContent("{}", System.Text.Encoding.UTF8, "application/json") } : null;
            var page = Render<Profile>();
            page.WaitForAssertion(() => page.Find("#pp-telefon"), Wait);
            ExpandAll(page);
            // With nothing returned by the lookup, the memberships heading is not rendered, even
            // with every panel open.
            Assert.DoesNotContain(T(page, "MEMBERSHIPS"), page.Markup);
        }

        [Fact]
        public async Task ProfileSavesTheAddressOfAMemberWhoIsNotATenant()
        {
            await LoginAsync("member@example.com", "Member1234!");
            var page = Render<Profile>();
            page.WaitForAssertion(() => page.Find("#pp-telefon"), Wait);
            ExpandAll(page);
            page.Find("#adr-co").Input("c/o Hansen");
            page.Find("#adr-adresse").Input("Nørregade 5, st.");
            page.Find("#adr-postnummer").Input("8200 Aarhus N");
            page.Find("#adrsubmitBtn").Click();
            page.WaitForAssertion(() => Assert.True(HasToast(T(page, "YOUR_ADDRESS_WAS_SAVED"))), Wait);

            // A second render reads all three address fields back, showing that each one was
            // stored on its own.
            var again = Render<Profile>();
            again.WaitForAssertion(() => again.Find("#pp-telefon"), Wait);
            ExpandAll(again);
            Assert.Equal("Nørregade 5, st.", again.Find("#adr-adresse").GetAttribute("value"));
            Assert.Equal("c/o Hansen", again.Find("#adr-co").GetAttribute("value"));
            Assert.Equal("8200 Aarhus N", again.Find("#adr-postnummer").GetAttribute("value"));
        }

        [Fact]
        public async Task ProfileSwitchesAMembershipToPassiveAndBack()
        {
            await LoginAsync("member@example.com", "Member1234!");
            var page = Render<Profile>();
            page.WaitForAssertion(() => page.Find("#pp-telefon"), Wait);
            ExpandAll(page);
            // This user starts with three memberships that each offer CHANGETOBERO. Index 1 below
            // clicks the second of them.
            Assert.Equal(3, page.FindAll("button").Count(b => b.TextContent.Contains(T(page, "CHANGETOBERO"))));
            ClickButton(page, T(page, "CHANGETOBERO"), 1);
            page.WaitForAssertion(() => Assert.True(HasToast(T(page, "MEMBERSHIP_WAS_CHANGED"))), Wait);

            var again = Render<Profile>();
            again.WaitForAssertion(() => again.Find("#pp-telefon"), Wait);
            ExpandAll(again);
            // Exactly one membership now offers CHANGETOACTIVE. The server holds status "1" for
            // company 1 with tenancy type 2, which ties the clicked second button to that record.
            Assert.Single(again.FindAll("button").Where(b => b.TextContent.Contains(T(again, "CHANGETOACTIVE"))));
            Assert.Equal("1", (await Get<TenantClient>().GetEGUserMemberContainer()).MembershipsEnriched.Single(m => m.CompanyNo == 1 && m.TenancyType == 2).Status);
            ClickButton(again, T(again, "CHANGETOACTIVE"));
            // Switching back is confirmed by the CHANGETOACTIVE button disappearing after the
            // re-render.
            again.WaitForAssertion(() => Assert.Empty(again.FindAll("button").Where(b => b.TextContent.Contains(T(again, "CHANGETOACTIVE")))), Wait);
        }

        [Fact]
        public async Task ProfileSectionsFollowTheSettingsAndTheKindOfUser()
        {
            await LoginAsync();
            var tenant = Render<Profile>();
            tenant.WaitForAssertion(() => tenant.Find("#pp-telefon"), Wait);
            // Waits for the payment service text on its own, since it can appear later than the
            // phone field.
            tenant.WaitForAssertion(() => Assert.Contains(T(tenant, "PAYMENTSERVICEUP"), tenant.Markup), Wait);
            ExpandAll(tenant);
            // a tenant paying by PBS gets the Betalingsservice frame, the SMS service as a link, the two links, no member address form
            Assert.Contains("pbs=01234567&pbscheck=a1b2c3", tenant.Find("iframe[src^='https://www.betalingsservice.dk/BS/']").GetAttribute("src"));
            Assert.NotNull(tenant.Find("a[href='https://sms.example/tilmeld']"));
            Assert.NotNull(tenant.Find("a[href='/consent']"));
            Assert.NotNull(tenant.Find("a[href='/RenewPassword']"));
            Assert.Empty(tenant.FindAll("#adr-adresse"));
            Assert.Contains(T(tenant, "MEMBERSHIPS"), tenant.Markup);

            // Changes the server's settings in place, and each later render reads them. The
            // settings therefore add up: the third render sees all four changes.
            var settings = Store.Data.Settings;
            settings["SmsServiceAsLink"] = "false";
            settings["showProfileMemberOptions"] = "false";
            settings["disableConsent"] = "true";
            var other = Render<Profile>();
            other.WaitForAssertion(() => other.Find("#pp-telefon"), Wait);
            ExpandAll(other);
            // With SmsServiceAsLink false, the SMS URL is embedded in a frame instead of a link.
            // With disableConsent true, the link to the consent page is gone.
            Assert.NotNull(other.Find("iframe[src='https://sms.example/tilmeld']"));
            Assert.DoesNotContain(T(other, "MEMBERSHIPS"), other.Markup);
            Assert.Empty(other.FindAll("a[href='/consent']"));

            // Added on top of the three earlier settings. Hiding the SMS service removes its URL
            // in both forms.
            settings["ShowSMSService"] = "false";
            var none = Render<Profile>();
            none.WaitForAssertion(() => none.Find("#pp-telefon"), Wait);
            ExpandAll(none);
            Assert.DoesNotContain("sms.example", none.Markup);
        }

        // ---- J9 Consents ----

        [Fact]
        public async Task ConsentAnswersPerConsentAndPerReplyAreSavedAndShownAfterAReload()
        {
            await LoginAsync();
            var page = Render<Consent>();
            // The consent title comes from the server data, so its presence marks the list as
            // loaded.
            page.WaitForAssertion(() => Assert.Contains("Billeder på hjemmesiden", page.Markup), Wait);
            // the switch of a whole consent: all its replies yes
            page.FindAll(".consent__header-switch input")[1].Change(true);
            // The second consent's header switch is turned on, and the saved value is then read
            // from the server, not from the markup. The test treats 3 as a yes.
            page.WaitForAssertion(() => Assert.Equal(3, Reply(ServerConsents(), "c2-billeder", "FOTO")), Wait);
            // reject one reply, switch the other on
            Expand(page, "Nyheder og information");
            // The first REJECT button in the opened panel belongs to the e-mail reply, which the
            // server then stores as 4.
            ClickButton(page, T(page, "REJECT"));
            page.WaitForAssertion(() => Assert.Equal(4, Reply(ServerConsents(), "c1-nyheder", "EMAIL")), Wait);
            // The panel is opened again after the answer, because the page re-renders. Expand
            // clicks only when the panel reports itself closed.
            Expand(page, "Nyheder og information");
            // The change runs inside WaitForAssertion, so it is retried until the second reply's
            // input exists after the re-render.
            page.WaitForAssertion(() => page.FindAll(".consent__item-action input")[1].Change(true), Wait);
            page.WaitForAssertion(() => Assert.Equal(3, Reply(ServerConsents(), "c1-nyheder", "SMS")), Wait);

            var again = Render<Consent>();
            again.WaitForAssertion(() => Assert.Contains("Billeder på hjemmesiden", again.Markup), Wait);
            // After the reload, the whole-consent switch is rendered checked, because all its
            // replies are yes.
            Assert.True(again.FindAll(".consent__header-switch input")[1].HasAttribute("checked"));
            Expand(again, "Nyheder og information");
            var answers = again.FindAll(".consent__item-svar").Select(s => s.TextContent).ToList();
            // The answers appear in reply order, e-mail then SMS: the rejected reply shows as NO
            // and the switched one as YES.
            Assert.Equal(new[] { T(again, "NO"), T(again, "YES") }, answers);
        }

        [Fact]
        public async Task ConsentAcceptAllAnswersEveryReplyYesWhenCprEmailAndMobileAreKnown()
        {
            await LoginAsync("board@example.com", "Board1234!");
            var page = Render<Consent>();
            // The click runs inside WaitForAssertion, so it is retried until the accept-all button
            // has rendered. The button needs this user's CPR, e-mail and mobile to be known.
            page.WaitForAssertion(() => ClickButton(page, T(page, "SAYYESTOTHEDRESS")), Wait);
            // Accepting everything navigates to the root. After that, every reply of every consent
            // on the server is 3.
            page.WaitForAssertion(() => Assert.EndsWith("/", Get<NavigationManager>().Uri), Wait);
            Assert.All(ServerConsents().SelectMany(c => c.replies), r => Assert.Equal(3, r.reply));
        }

        [Fact]
        public async Task ConsentCprIsSavedOnlyWhenBothEntriesMatch()
        {
            await LoginAsync();
            var page = Render<Consent>();
            // This user has no CPR yet, so accept-all is not offered.
            page.WaitForAssertion(() => Assert.DoesNotContain(T(page, "SAYYESTOTHEDRESS"), page.Markup), Wait);
            Expand(page, T(page, "REGISTER_PERSONAL_INFORMATION"));
            page.Find("#cons-cpr1").Input("010190-1234");
            page.Find("#cons-cpr2").Input("010190-1235");
            page.Find("#cons-cpr1-submitBtn").Click();
            // The mismatch toast is checked at once, without waiting, and the server still reports
            // that no CPR is stored.
            Assert.True(HasToast(T(page, "CPRNOMATCH")));
            Assert.False((await Get<TenantClient>().GetCurrentEGUserConsentInfo()).hasCpr);

            // Only the second entry is corrected. The first keeps 010190-1234, so both entries now
            // match.
            page.Find("#cons-cpr2").Input("010190-1234");
            page.Find("#cons-cpr1-submitBtn").Click();
            page.WaitForAssertion(() => Assert.True(HasToast(T(page, "SAVEDCHANGES"))), Wait);
            // with CPR, e-mail and mobile known the page offers accept-all and no longer asks for the CPR
            var again = Render<Consent>();
            again.WaitForAssertion(() => Assert.Contains(T(again, "SAYYESTOTHEDRESS"), again.Markup), Wait);
            Assert.DoesNotContain(T(again, "REGISTER_PERSONAL_INFORMATION"), again.Markup);
        }

        [Fact]
        public async Task ConsentLetsAUserWithoutMobileAndEmailAddThem()
        {
            await LoginAsync("100004", "Niels1234!");
            var page = Render<Consent>();
            // Expanding is retried until the personal-information panel exists.
            page.WaitForAssertion(() => Expand(page, T(page, "REGISTER_PERSONAL_INFORMATION")), Wait);
            page.Find("#cons-mobile").Input("51234567");
            page.Find("#cons-mobile-submitBtn").Click();
            // Once the mobile is saved, its input is no longer rendered. The panel is opened again
            // for the e-mail because of the re-render.
            page.WaitForAssertion(() => Assert.Empty(page.FindAll("#cons-mobile")), Wait);
            page.WaitForAssertion(() => Expand(page, T(page, "REGISTER_PERSONAL_INFORMATION")), Wait);
            page.Find("#cons-email").Input("niels@example.com");
            page.Find("#cons-email-submitBtn").Click();
            // With both values added, the accept-all button appears, which shows the page has
            // rechecked what it knows about the user.
            page.WaitForAssertion(() => Assert.Contains(T(page, "SAYYESTOTHEDRESS"), page.Markup), Wait);

            var user = await Get<TenantClient>().GetCurrentEGUserAsync(true);
            Assert.Equal(("niels@example.com", "51234567"), (user.Email, user.MobilePhone));
        }

        [Fact]
        public async Task ConsentRefusalsOfTheServerAreShownUnderTheReplyInTheUsersLanguage()
        {
            await LoginAsync("100004", "Niels1234!");
            var page = Render<Consent>();
            page.WaitForAssertion(() => Expand(page, "Nyheder og information"), Wait);
            page.FindAll(".consent__item-action input")[1].Change(true);          // SMS without mobile
            // The refusal shows in the item's error element as the translated text for the current
            // language.
            page.WaitForAssertion(() => Assert.Contains(T(page, "CONSENTMISSINGPHONENUMBER"), page.Find(".consent__item-error").TextContent), Wait);
            Expand(page, "Nyheder og information");
            page.FindAll(".consent__item-action input")[0].Change(true);          // e-mail without e-mail
            page.WaitForAssertion(() => Assert.Contains(T(page, "CONSENTMISSINGEMAIL"), page.Markup), Wait);
            // After both refusals, the SMS reply is still 2 on the server, so a refused answer is
            // not stored.
            Assert.Equal(2, Reply(ServerConsents(), "c1-nyheder", "SMS"));

            // A second login switches to another user within the same test, and the next consent
            // page belongs to that user.
            await LoginAsync();
            var tina = Render<Consent>();
            tina.WaitForAssertion(() => Expand(tina, "Videregivelse til boligselskaber"), Wait);
            tina.Find(".consent__item-action input").Change(true);                // a CPR-bound consent without CPR
            tina.WaitForAssertion(() => Assert.Contains(T(tina, "CANNOTANSWERCONSENTNOCPR"), tina.Markup), Wait);
            // The CPR-bound reply stays at 4 on the server after the refusal.
            Assert.Equal(4, Reply(ServerConsents(), "c3-videregivelse", "DATA"));
        }

        [Fact]
        public void ConsentReplyCodesDecideWhatCountsAsUnansweredAndAsAllYes()
        {
            // Builds a consent with one reply per given value, each with its own code. Only the
            // reply values vary between the cases below.
            NemLeje.Consent C(params int[] replies) => new NemLeje.Consent { replies = replies.Select(r => new NemLeje.ConsentReply { reply = r, replycode = "X" + r }).ToList() };
            var client = Get<ConsentClient>();
            // Values 1, 3 and 4 do not make the list count as unanswered.
            Assert.False(client.ConsentsHasUnansweredReplies(new List<NemLeje.Consent> { C(1, 3, 4), C(3) }));
            // This list adds a 2, which makes it unanswered. Since the first case shows that 1
            // alone does not, the 2 is the value that decides.
            Assert.True(client.ConsentsHasUnansweredReplies(new List<NemLeje.Consent> { C(3), C(1, 2) }));
            // An empty list counts as having no unanswered replies.
            Assert.False(client.ConsentsHasUnansweredReplies(new List<NemLeje.Consent>()));
        }

        // ---- Consent prompt ----

        [Fact]
        public async Task PromptShowsOnAFramedPageAndLeadsToTheConsentPage()
        {
            await LoginAsync();
            // Navigates to a framed page first. The prompt checks the current address, and on the
            // consent page it stays hidden.
            Get<NavigationManager>().NavigateTo("/profile");
            var prompt = Render<ShowConsentIfNeeded>();
            prompt.WaitForAssertion(() => Assert.Contains("Tina Hansen", prompt.Find(".banner-consent").TextContent), Wait);
            // Without a CPR, the prompt leaves out the yes-to-everything button.
            Assert.DoesNotContain(T(prompt, "YES_TO_EVERYTHING"), prompt.Markup); // no CPR yet
            ClickButton(prompt, T(prompt, "GIVE_CONSENT"));
            // Checked straight after the click, without waiting, for both the navigation and the
            // banner being gone.
            Assert.EndsWith("/consent", Get<NavigationManager>().Uri);
            Assert.Empty(prompt.FindAll(".banner-consent"));
        }

        [Fact]
        public async Task PromptAnswersEverythingYesAndGoesAway()
        {
            await LoginAsync();
            // Saving a CPR through the client gives this user what the prompt needs to offer yes
            // to everything.
            Assert.True(await Get<TenantClient>().saveCPR("0101901234"));
            Get<NavigationManager>().NavigateTo("/profile");
            var prompt = Render<ShowConsentIfNeeded>();
            prompt.WaitForAssertion(() => ClickButton(prompt, T(prompt, "YES_TO_EVERYTHING")), Wait);
            prompt.WaitForAssertion(() => Assert.Empty(prompt.FindAll(".banner-consent")), Wait);
            Assert.All(ServerConsents().SelectMany(c => c.replies), r => Assert.Equal(3, r.reply));
            // The server's consent info also stops reporting unanswered consents.
            Assert.False((await Get<TenantClient>().GetCurrentEGUserConsentInfo()).hasUnansweredConsents);

            var later = Render<ShowConsentIfNeeded>();
            // Calls CheckConsentAsync directly on the renderer's dispatcher, so the check has
            // finished before the test asserts. Waiting for an absence could pass before the check
            // ran.
            await later.InvokeAsync(() => later.Instance.CheckConsentAsync());
            Assert.Empty(later.FindAll(".banner-consent"));
        }

        [Fact]
        public async Task PromptIsLeftOutOnTheConsentPageWhenTurnedOffAndWhenAllIsAnswered()
        {
            await LoginAsync();
            var nav = Get<NavigationManager>();
            // The prompt must stay hidden in three cases: on the consent page itself, with consent
            // turned off, and for a user whose consents are all answered.
            nav.NavigateTo("/consent");
            var onConsent = Render<ShowConsentIfNeeded>();
            await onConsent.InvokeAsync(() => onConsent.Instance.CheckConsentAsync());
            Assert.Empty(onConsent.FindAll(".banner-consent"));

            nav.NavigateTo("/profile");
            // Set after navigating back to a framed page, so only the setting keeps the banner
            // away.
            Store.Data.Settings["disableConsent"] = "true";
            var disabled = Render<ShowConsentIfNeeded>();
            await disabled.InvokeAsync(() => disabled.Instance.CheckConsentAsync());
            Assert.Empty(disabled.FindAll(".banner-consent"));

            // Reset before the third case, so only the answered consents explain the missing
            // banner.
            Store.Data.Settings["disableConsent"] = "false";
            await LoginAsync("board@example.com", "Board1234!");
            var answered = Render<ShowConsentIfNeeded>();
            await answered.InvokeAsync(() => answered.Instance.CheckConsentAsync());
            Assert.Empty(answered.FindAll(".banner-consent"));
        }

        /// <summary>
        /// Lets a test replace the server's reply. A non-null response from the function is
        /// returned as is; otherwise the request goes on to the inner handler.
        /// </summary>
        private class Answering : DelegatingHandler
        {
            private readonly Func<HttpRequestMessage, HttpResponseMessage> answer;

            public Answering(Func<HttpRequestMessage, HttpResponseMessage> answer)
            {
                this.answer = answer;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
                => answer(request) is { } response ? Task.FromResult(response) : base.SendAsync(request, cancellationToken);
        }
    }
}
