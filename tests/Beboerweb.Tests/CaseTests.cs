using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Pages;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static Beboerweb.Shared.Translations.Languages;
using CasePage = Beboerweb.Client.Code.Beboerweb_Blazor.Beboerweb_Client.Pages.Case;

namespace Beboerweb.Tests
{
    /// <summary>
    /// Creating a case (with and without signing), viewing, commenting, closing and reopening it,
    /// and the maintenance account with its application; then the form rules and the content-type filter.
    /// </summary>
    public class CaseTests : ClientTest
    {
        /// <summary>
        /// Page data arrives over HTTP after the first render, so every check waits up to this long
        /// for the markup to catch up.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);


        /// <summary>Loads the translation table, as the layout does when the client starts.</summary>
        private async Task LoginAndLoadTranslationsAsync()
        {
            // The login has to come first; SetLanguageAsync is given the session storage and
            // client that the login has just filled.
            await LoginAsync();
            // A bare LanguageSettingsComponent is rendered only to load the translation table that
            // later pages read their texts from.
            var any = Render<LanguageSettingsComponent>();
            // InvokeAsync runs the load on the renderer's dispatcher, as any component work must.
            await any.InvokeAsync(() => any.Instance.SetLanguageAsync(Language.DA, Get<ISessionStorageService>(), Get<HttpClient>()));
        }

        /// <summary>
        /// Both the name and the content type point at a JPEG, so the file passes the page's upload
        /// filter whichever of the two it checks.
        /// </summary>
        private static InputFileContent Jpg(string name = "foto.jpg") => InputFileContent.CreateFromBinary(new byte[] { 0xff, 0xd8, 0xff, 0xd9 }, name, contentType: "image/jpeg");

        [Fact]
        public async Task CreatingACaseUploadsThePickedFileSavesTheAnswersAndOpensTheCase()
        {
            await LoginAndLoadTranslationsAsync();
            var page = Render<CreateCase>();
            // The REPAIR button appears only once the offered content types have loaded.
            page.WaitForAssertion(() => page.Find("#REPAIR button"), Wait);
            page.Find("#REPAIR button").Click();
            page.WaitForAssertion(() => page.Find("#Problem"), Wait);
            // The form's intro markup belongs to the chosen REPAIR type.
            Assert.Contains("fejlmelde", page.Find(".createcase__markup").TextContent);

            page.Find("#Room").Change("Badeværelse");
            page.Find("#Problem").Change("Løs stikkontakt");
            page.Find("#ProblemDescription").Change("Stikkontakten ved vasken sidder løst.");
            page.Find("#MayEnter").Click();
            page.Find("#PreferredDate").Change("2027-01-15");
            // Blur follows Change, so a handler bound to leaving the field runs too, as it would
            // in a browser, before the form is submitted.
            page.Find("#PreferredDate").Blur();
            page.FindComponent<InputFile>().UploadFiles(Jpg());
            // Waiting for the file name ensures the upload has been read before the form is
            // submitted.
            page.WaitForAssertion(() => Assert.Equal("foto.jpg", page.Find(".createcase__p-filename").TextContent), Wait);
            page.Find("form").Submit();

            // On success the page navigates to /case/{id}/new.
            page.WaitForAssertion(() => Assert.Matches(@"/case/\d+/new$", Get<NavigationManager>().Uri), Wait);
            // For example, ".../case/1234/new" splits into [..., "case", "1234", "new"], and [^2]
            // picks "1234".
            var id = int.Parse(Get<NavigationManager>().Uri.Split('/')[^2]);
            var saved = Store.Data.Cases.Single(c => c.Id == id);
            Assert.Equal("REPAIR", saved.ContentType.ShortSystemName);
            // These values come from the seeded tenant, not from the form: the case carries the
            // logged-in user's tenancy and name.
            Assert.Equal((12, "Tina Hansen"), (saved.TenancyNumber, saved.FullName));
            var answers = saved.FormMetaData.Fields.ToDictionary(f => f.SystemName, f => f.Value);
            // A ticked checkbox is saved as the string "true".
            Assert.Equal(("Badeværelse", "Løs stikkontakt", "true"), (answers["Room"], answers["Problem"], answers["MayEnter"]));
            // The date is saved day first; \D accepts whatever separator the culture puts between
            // the parts.
            Assert.Matches(@"^15\D01\D2027$", answers["PreferredDate"]);
            Assert.Equal("foto.jpg", Assert.Single(saved.Files).LookupValue);
        }

        [Fact]
        public async Task ATypeThatMustBeSignedIsSentToFormToPdfAndOpensTheSigningDialog()
        {
            // This setting names the content types that must be signed. It is set before login and
            // rendering, so the page sees MOVEOUT as one of them.
            Store.Data.ApiSettings.Single(s => s.Title == "Penneo.ContentTypeRequiresSignature").Value = "MOVEOUT";
            await LoginAndLoadTranslationsAsync();
            var page = Render<CreateCase>(p => p.Add(x => x.ContentType, "MOVEOUT"));
            page.WaitForAssertion(() => page.Find(".createcase__heading-condition"), Wait);
            // The form fields appear only after this button is clicked.
            page.Find(".sub-component button").Click();
            page.WaitForAssertion(() => page.Find("#Cpr"), Wait);
            page.Find("#Cpr").Change("010190-1234");
            page.Find("#NewAddress").Change("Nyvej 1, 8000 Aarhus C");
            page.Find("form").Submit();

            // A type that must be signed opens the signing dialog instead of the case page.
            page.WaitForAssertion(() => Assert.NotNull(page.Find("[role=dialog]")), Wait);
            // The case just created is the one with the highest id.
            var id = Store.Data.Cases.Max(c => c.Id);
            // The form is saved as a PDF whose key ends in "-case-{id}.pdf".
            Assert.Contains(Store.Files.Keys, k => k.EndsWith($"-case-{id}.pdf"));
            // While signing is pending there is no navigation to the case.
            Assert.DoesNotContain("/case/", Get<NavigationManager>().Uri);
        }

        [Fact]
        public async Task ACaseShowsItsAnswersFilesAndCommentsAndACommentWithAFileIsKept()
        {
            await LoginAndLoadTranslationsAsync();
            var page = Render<CasePage>(p => p.Add(x => x.id, "1001"));
            // Case 1001 shows three accordion panels.
            page.WaitForAssertion(() => Assert.Equal(3, page.FindAll(".case__accordion-first .mat-expansion-panel-summary").Count), Wait);
            // The first and third panels are opened because their content is checked below.
            page.FindAll(".case__accordion-first .mat-expansion-panel-summary")[0].Click();
            page.FindAll(".case__accordion-first .mat-expansion-panel-summary")[2].Click();
            Assert.Contains("Dryppende vandhane", page.Markup);
            Assert.Contains("Badeværelse", page.Markup);
            Assert.NotNull(page.Find("a[href='/m/files/CaseFile/900/vandhane.pdf']"));
            Assert.Contains("VVS'er kommer torsdag", page.Markup);
            // The seeded internal note must never reach the tenant's page.
            Assert.DoesNotContain("Intern note", page.Markup);

            page.Find("textarea").Change("Her er et billede af vandhanen.");
            page.FindComponent<InputFile>().UploadFiles(Jpg("hane.jpg"));
            page.Find("form").Submit();
            // The toast is compared with the translated text, which only works because the
            // translations were loaded first.
            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == page.Instance.CurrentLanguageHashtable["MESSAGESENT"].ToString()), Wait);

            // A fresh render reads the case again from the server, so the comment and its file
            // must have been stored there, not only shown.
            var reloaded = Render<CasePage>(p => p.Add(x => x.id, "1001"));
            reloaded.WaitForAssertion(() => Assert.Contains("Her er et billede af vandhanen.", reloaded.Markup), Wait);
            Assert.Contains("hane.jpg", reloaded.Markup);

            // A null answer must render as an unticked box: the panel still shows, with no check
            // icon.
            Store.Data.Cases.Single(c => c.Id == 1001).FormMetaData.Fields.Single(f => f.SystemName == "MayEnter").Value = null;
            var unticked = Render<CasePage>(p => p.Add(x => x.id, "1001"));
            unticked.WaitForAssertion(() => Assert.Equal(3, unticked.FindAll(".case__accordion-first .mat-expansion-panel-summary").Count), Wait);
            unticked.FindAll(".case__accordion-first .mat-expansion-panel-summary")[0].Click();
            Assert.Contains("Dryppende vandhane", unticked.Markup);
            Assert.Empty(unticked.FindAll(".fa-check"));
        }

        [Fact]
        public async Task ClosingAndReopeningACaseChangesItsStateAtTheServer()
        {
            await LoginAndLoadTranslationsAsync();
            var page = Render<CasePage>(p => p.Add(x => x.id, "1001"));
            page.WaitForAssertion(() => page.Find(".case__closeBtn"), Wait);
            page.Find(".case__closeBtn").Click();
            // The close takes effect at the server, not only on the page.
            page.WaitForAssertion(() => Assert.False(Store.Data.Cases.Single(c => c.Id == 1001).Active), Wait);
            // A closed case disables the comment box.
            page.WaitForAssertion(() => Assert.NotNull(page.Find("textarea[disabled]")), Wait);
            // The same button reopens the case.
            page.Find(".case__closeBtn").Click();
            page.WaitForAssertion(() => Assert.True(Store.Data.Cases.Single(c => c.Id == 1001).Active), Wait);

            // The server refuses the close: the page says so and keeps the case open.
            Store.Data.Settings["tenantCanCloseCase"] = "false";
            page.Find(".case__closeBtn").Click();
            // This literal is what the page shows when the server refuses.
            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == "Der er skete en fejl"), Wait);
            // After the refusal the button still offers to close, so the page has not switched to
            // the closed state.
            Assert.Equal(page.Instance.CurrentLanguageHashtable["CLOSECASE"].ToString(), page.Find(".case__closeBtn").TextContent.Trim());
        }

        [Fact]
        public async Task MaintenanceAccountShowsBalanceAndTransactionsAndSendsAnApplication()
        {
            // The page reads the multi-select through getSelectedValues, so Change alone would
            // leave the category empty. Loose mode would otherwise return null.
            JSInterop.Setup<List<string>>("getSelectedValues", "typeofwork").SetResult(new List<string> { "Gulvbehandling" });
            await LoginAndLoadTranslationsAsync();
            var page = Render<BAccount>();
            page.WaitForAssertion(() => Assert.Contains("Opsparing 2025", page.Markup), Wait);
            // 3920 is the seeded balance of the tenant's first account.
            Assert.Contains("3920", page.Find(".baccount__saldo-value").TextContent);

            page.Find(".floating-action-section__btn").Click();
            page.Find("#typeofwork").Change("Gulvbehandling");
            // The text inputs are addressed by position: 0 phone, 1 email, 2 company, 3 amount.
            void Type(int input, string value) => page.FindAll("input.baccount__body-input")[input].Change(value);
            Type(0, "20123456");
            Type(1, "tina@example.com");
            page.Find("textarea.baccount__body-input").Change("Slibning af stuegulv");
            Type(2, "Gulvmanden ApS");
            Type(3, "4500");
            page.FindAll("button").Single(b => b.TextContent.Contains("Send ansøgning")).Click();

            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == page.Instance.CurrentLanguageHashtable["MAINTENANCERECEIVED"].ToString()), Wait);
            // The application is stored as the newest item in Cases.
            var application = Assert.IsType<Beboerweb.Shared.Models.Eltevia.BAccountApplication>(Store.Data.Cases.Last());
            Assert.Equal(("4500", "Gulvbehandling", "Gulvmanden ApS", "20123456", "tina@example.com", "Slibning af stuegulv"),
                (application.Amount, application.Category.Title, application.SupplierCompanyName, application.HomePhone, application.Email, application.Text));
        }

        [Fact]
        public async Task MaintenanceAccountWithNoTransactionListOrNoAccountStillShows()
        {
            // The first account keeps its balance but has a null transaction list; the page must
            // still render.
            Store.Data.Users.Single(u => u.Email == "tenant@example.com").BAccounts[0].Transactions = null;
            await LoginAndLoadTranslationsAsync();
            var page = Render<BAccount>();
            page.WaitForAssertion(() => Assert.NotNull(page.Find(".floating-action-section__btn")), Wait);

            // The session is cleared, so the member's login does not reuse the tenant's session.
            SessionStorage.Clear();
            await LoginAsync("member@example.com", "Member1234!");
            var none = Render<BAccount>();
            // The member has no maintenance account, so the page shows its no-account text
            // instead.
            none.WaitForAssertion(() => Assert.NotNull(none.Find(".baccount__no_baccount_text")), Wait);
        }

        [Fact]
        public async Task AMaintenanceApplicationThatCannotBeBuiltShowsTheErrorAndFreesTheSendButton()
        {
            // Without the BAccountApplication categories the application cannot be built.
            Store.Data.Categories.RemoveAll(c => c.ParentCategoryName == "BAccountApplication");
            await LoginAndLoadTranslationsAsync();
            var page = Render<BAccount>();
            page.WaitForAssertion(() => page.Find(".floating-action-section__btn"), Wait);
            page.Find(".floating-action-section__btn").Click();
            page.FindAll("button").Single(b => b.TextContent.Contains("Send ansøgning")).Click();

            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == page.Instance.CurrentLanguageHashtable["ERROR"].ToString()), Wait);
            // After the failure the send button must be enabled again, not left disabled.
            Assert.False(page.FindAll("button").Single(b => b.TextContent.Contains("Send ansøgning")).HasAttribute("disabled"));
        }

        [Fact]
        public async Task FormFieldsCarryTheRequiredMarksThePlaceholderAndTheEmailAndCprPatterns()
        {
            await LoginAndLoadTranslationsAsync();
            var page = Render<CreateCase>(p => p.Add(x => x.ContentType, "MOVEOUT"));
            page.WaitForAssertion(() => page.Find(".sub-component button"), Wait);
            page.Find(".sub-component button").Click();
            page.WaitForAssertion(() => page.Find("#Cpr"), Wait);

            Assert.True(page.Find("#Cpr").HasAttribute("required"));
            Assert.True(page.Find("#NewAddress").HasAttribute("required"));
            Assert.False(page.Find("#NewEmail").HasAttribute("required"));
            var placeholder = page.Find("#Reason option");
            // The empty, selected and disabled placeholder makes the user choose a real reason.
            Assert.Equal("", placeholder.GetAttribute("value"));
            Assert.True(placeholder.HasAttribute("selected") && placeholder.HasAttribute("disabled"));

            // The pattern is wrapped as ^(?:...)$ because an HTML pattern must match the whole
            // value.
            bool Matches(string id, string value) => Regex.IsMatch(value, "^(?:" + page.Find(id).GetAttribute("pattern") + ")$");
            Assert.True(Matches("#Cpr", "010190-1234"));
            // A CPR number is only accepted with the dash.
            Assert.False(Matches("#Cpr", "0101901234"));
            Assert.True(Matches("#NewEmail", "tina.hansen@example.dk"));
            Assert.False(Matches("#NewEmail", "tina@example"));
            Assert.False(Matches("#NewEmail", "tina hansen@example.dk"));
        }

        [Fact]
        public async Task OnlyJpgPngAndPdfFilesAreUploaded()
        {
            await LoginAndLoadTranslationsAsync();
            var page = Render<CreateCase>(p => p.Add(x => x.ContentType, "GENERAL"));
            page.WaitForAssertion(() => page.FindComponent<InputFile>(), Wait);
            // The .txt file must be rejected. The PDF must be accepted even with an upper-case
            // extension.
            page.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("x", "noter.txt"), InputFileContent.CreateFromText("%PDF", "Kontrakt.PDF", contentType: "application/pdf"));

            // Only the accepted file is listed.
            page.WaitForAssertion(() => Assert.Equal("Kontrakt.PDF", page.Find(".createcase__p-filename").TextContent), Wait);
            Assert.Contains(Toasts, t => t.Message == page.Instance.CurrentLanguageHashtable["UNSUPPORTED_FILE_FORMAT"].ToString());
            // The rejected file never reaches the server.
            Assert.DoesNotContain(Store.Data.FileItems, f => f.FileName == "noter.txt");
        }

        [Fact]
        public async Task ALinkToATypeTheUserIsNotOfferedShowsTheTypes()
        {
            await LoginAndLoadTranslationsAsync();
            var page = Render<CreateCase>(p => p.Add(x => x.ContentType, "BOARD"));
            // BOARD is not offered to this tenant, so the page lists the types that are offered,
            // in their order.
            page.WaitForAssertion(() => Assert.Equal(new[] { "REPAIR", "GENERAL", "MOVEOUT" }, page.FindAll(".createcase__grid-box").Select(b => b.Id)), Wait);
        }

        [Fact]
        public async Task ContentTypesAreLimitedToTheUsersGroupsAndCurrentTenancy()
        {
            var client = Get<ITargetContentTypeClient>();
            // The helper joins the short names of the offered types, e.g. "REPAIR,GENERAL".
            async Task<string> Types(List<string> groups, bool currentTenant) =>
                string.Join(",", (await client.GetTargetedContentTypesAsync("Case", new EgUserContainer { UserGroups = groups, Tenant = new Tenant { IsCurrentTenant = currentTenant } })).Select(c => c.ShortSystemName));

            Assert.Equal("REPAIR,GENERAL,MOVEOUT", await Types(new() { "Beboer" }, true));
            // MOVEOUT is offered only while the tenancy is current.
            Assert.Equal("REPAIR,GENERAL", await Types(new() { "Beboer" }, false));
            // The group decides the types: AB_1_2 gets GENERAL and BOARD.
            Assert.Equal("GENERAL,BOARD", await Types(new() { "AB_1_2" }, true));
            // A user with no groups and no tenancy is offered no types: the empty string.
            Assert.Equal("", string.Join(",", (await client.GetTargetedContentTypesAsync("Case", new EgUserContainer())).Select(c => c.ShortSystemName)));
        }
    }
}
