/*
 * Exercises the rent page, department documents and personal documents through bUnit after logging
 * in, and calls the client services directly to check the rules behind them. The pages render late
 * and can replace event handlers between renders, so clicks and changes go through Act and Settle,
 * which retry when bUnit reports an unknown handler id. Downloads are captured by a replacement
 * download service that fetches through the test handler and records each URL, name and bytes in
 * the downloads list. Month titles are computed from the current date, so the expected values move
 * with the calendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Beboerweb.Client.Pages;
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.DownloadableFiles;
using Blazored.SessionStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static Beboerweb.Shared.Translations.Languages;

namespace Beboerweb.Tests
{
    /// <summary>
    /// J13 rent, J14 department documents and J15 personal documents, through the pages, and the
    /// rules they rest on. Tina (1-1-12) has ET_1_1; Bent has ET_1_2 and ET_1_3.
    /// </summary>
    public class RentDocumentTests : ClientTest
    {
        /// <summary>
        /// Upper bound for each WaitForAssertion, including those inside Settle.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Filled by Downloads, one entry per completed download, in order. Tests check its count
        /// to know that a download happened.
        /// </summary>
        private readonly List<(string Url, string Name, byte[] Bytes)> downloads = new();

        public RentDocumentTests()
        {
            // The download service fetches with an HttpClient of its own; this one fetches from the stand-in.
            Services.AddScoped<IDownloadFileService>(_ => new Downloads(this));
        }

        /// <summary>
        /// Records each download instead of handing it to a browser. The file is fetched through
        /// the test's handler, so the bytes come from the test server. Opening a file in a new
        /// window throws.
        /// </summary>
        private sealed class Downloads : IDownloadFileService
        {
            private readonly RentDocumentTests test;
            public Downloads(RentDocumentTests test) => this.test = test;

            public async Task DownloadFileAsync(string absoluteUrl, string fileName)
            {
                // A new HttpClient over the test handler for each download, with the absolute URL
                // used as given.
                var bytes = await new HttpClient(test.Handler()).GetByteArrayAsync(absoluteUrl);
                test.downloads.Add((absoluteUrl, fileName, bytes));
            }

            public Task OpenDownloadableFileInNewWindowAsync(string absoluteUri, string contentType) => throw new NotSupportedException();
        }


        /// <summary>Acts on an element found anew, again if a late render replaced its handler meanwhile.</summary>
        private static void Act(Action action)
        {
            // Retries after an UnknownEventHandlerIdException while i is below 5. The action
            // therefore runs at most six times, and the sixth stale id is thrown. Any other
            // exception is never caught.
            for (var i = 0; ; i++)
            {
                try { action(); return; }
                catch (Bunit.Rendering.UnknownEventHandlerIdException) when (i < 5) { }
            }
        }

        /// <summary>Acts, then waits for the assertion; acts once more when the first went to a handler
        /// that a late render had replaced (the test's copy of the page was one render behind).</summary>
        private static void Settle<T>(IRenderedComponent<T> page, Action action, Action assertion) where T : IComponent
        {
            Act(action);
            // If the stale handler id surfaces during the wait instead, the action is repeated
            // once and waited on again. A stale id during the repeated action is handled by Act's
            // own retries.
            try { page.WaitForAssertion(assertion, Wait); }
            catch (Bunit.Rendering.UnknownEventHandlerIdException) { Act(action); page.WaitForAssertion(assertion, Wait); }
        }

        /// <summary>
        /// Collapses runs of whitespace into single spaces and trims, so text spread over several
        /// lines compares as one line.
        /// </summary>
        private static string Text(AngleSharp.Dom.IElement e) => Regex.Replace(e.TextContent, @"\s+", " ").Trim();

        /// <summary>The rows of one month's list: "name amount" (amounts as "6510,0…").</summary>
        private static string[] RentRows(AngleSharp.Dom.IElement panel) =>
            panel.QuerySelectorAll(".baccount__item").Select(i => i.QuerySelector(".baccount__item-title").TextContent + " " + i.QuerySelector(".baccount__item-date").TextContent.Split(' ')[0]).ToArray();

        /// <summary>
        /// Finds the section whose h3 title equals the given text and returns its month titles. It
        /// returns null when no such section is rendered, which the cap test relies on.
        /// </summary>
        private static string[] Upcoming(IRenderedComponent<Rent> p, string title = "Kommende måneder") =>
            p.FindAll("section > h3.rent__section__title").FirstOrDefault(h => h.TextContent == title)?.ParentElement
                .QuerySelectorAll(".rent__title").Select(t => t.TextContent).ToArray();

        /// <summary>
        /// Formats with the current culture, so the result matches the month titles the page
        /// renders.
        /// </summary>
        private static string Month(int offset) => DateTime.Now.AddMonths(offset).ToString("MMMM yyyy");

        [Fact]
        public async Task RentShowsTheMonthsLinesAndTotalAndLoadsMoreMonthsAndOpensOne()
        {
            await LoginAsync();
            var page = await Open<Rent>();
            page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".mat-expansion-panel .baccount__item")), Wait);
            var current = RentRows(page.FindAll(".mat-expansion-panel")[0]);
            // The amount patterns accept any number of trailing zeros after the comma. The first
            // row is the balance and the last is the month's total.
            Assert.Matches(@"^Saldo 6510,0+$", current[0]);
            Assert.Matches(@"^Boligafgift 5650,0+$", current[1]);
            Assert.Matches(@"^Husleje i alt 6510,0+$", current[^1]);

            // By default, two upcoming months are shown.
            Assert.Equal(new[] { Month(1), Month(2) }, Upcoming(page));
            // After loading more months, the earlier-months section holds seven titles.
            Settle(page, () => page.FindAll("button").First(b => b.TextContent.Contains("Vis flere måneder")).Click(), () => Assert.Equal(7, Upcoming(page, "Tidligere måneder").Length));

            // Opening next month's panel shows its lines, including the rent rise.
            Settle(page, () => page.FindAll(".mat-expansion-panel-header").First(h => h.TextContent.Contains(Month(1))).Click(), () => Assert.Contains(page.FindAll(".mat-expansion-panel-expanded"), p => p.TextContent.Contains("Huslejestigning")));
            var next = RentRows(page.FindAll(".mat-expansion-panel-expanded").Last());
            // The rise is the second-to-last row, and 6510 + 141 = 6651 gives the total in the
            // last row.
            Assert.Matches(@"^Huslejestigning 2,5 % 141,0+$", next[^2]);
            Assert.Matches(@"^Husleje i alt 6651,0+$", next[^1]);
        }

        [Fact]
        public async Task RentTotalLeavesType950OutWhileTheBalanceCountsItAndEachMonthIsAskedForAsMMyyyy()
        {
            await LoginAsync();
            var page = await Open<Rent>();
            // Waits until the month two back appears among the titles.
            page.WaitForAssertion(() => Assert.Contains(Month(-2), page.FindAll(".rent__title").Select(t => t.TextContent)), Wait);

            Settle(page, () => page.FindAll(".mat-expansion-panel-header").First(h => h.TextContent.Contains(Month(-2))).Click(), () => Assert.Contains(page.FindAll(".mat-expansion-panel-expanded"), p => p.TextContent.Contains("Efterregulering")));
            var rows = RentRows(page.FindAll(".mat-expansion-panel-expanded").Last());
            // The balance is -350 and the payment is -6510, yet the total is 6160, which is 350
            // less than the usual 6510.
            Assert.Matches(@"^Saldo -350,0+$", rows[0]);
            Assert.Contains(rows, r => Regex.IsMatch(r, @"^Indbetalt via Betalingsservice -6510,0+$"));
            Assert.Matches(@"^Husleje i alt 6160,0+$", rows[^1]);
            // The panel shows the month's first to last day in dd.MM.yyyy form.
            // AddMonths(1).AddDays(-1) gives the last day, for example the 31st for a January.
            var first = new DateTime(DateTime.Now.AddMonths(-2).Year, DateTime.Now.AddMonths(-2).Month, 1);
            Assert.Contains($"{first:dd.MM.yyyy} - {first.AddMonths(1).AddDays(-1):dd.MM.yyyy}", page.FindAll(".mat-expansion-panel-expanded").Last().TextContent);

            // The month is passed as MM-yyyy: the two-digit month, a dash, then the year.
            var wrapper = (await Get<TenantClient>().GetTenantRentMonth(DateTime.Now.AddMonths(-1).ToString("MM-yyyy"))).Single();
            // Last month comes back as a single wrapper with total 6510 and status 0.
            Assert.Equal((6510d, 0d), (wrapper.MonthTotal, wrapper.MonthStatus));
        }

        [Fact]
        public async Task AllMonthsTakeAMonthWithoutRentLines()
        {
            await LoginAsync();
            // The ??= operator sets ToMonth to 2 only on lines that have none.
            foreach (var line in Store.Data.Users.Single(u => u.Email == "tenant@example.com").Rents) line.ToMonth ??= 2; // the tenancy ends in two months
            var months = await Get<TenantClient>().GetTenantRentAll();
            // With the tenancy ending, the list holds 8 months, and the first month's first
            // wrapper has a total and status of zero.
            Assert.Equal(8, months.Count);
            Assert.Equal((0d, 0d), (months[0][0].MonthTotal, months[0][0].MonthStatus));
        }

        [Fact]
        public async Task UpcomingMonthsFollowTheCapOfUpcomingMonthsMaxAmount()
        {
            await LoginAsync();

            // A cap of 0 shows three upcoming months and more after loading, 3 shows two, and -1
            // hides the section, so Upcoming returns null.
            Store.Data.Settings["upcomingMonthsMaxAmount"] = "0";
            var none = await Open<Rent>();
            none.WaitForAssertion(() => Assert.Equal(new[] { Month(1), Month(2), Month(3) }, Upcoming(none)), Wait);
            Settle(none, () => none.FindAll("button").First(b => b.TextContent.Contains("Vis flere måneder")).Click(), () => Assert.Equal(7, Upcoming(none).Length));

            Store.Data.Settings["upcomingMonthsMaxAmount"] = "3";
            var three = await Open<Rent>();
            three.WaitForAssertion(() => Assert.Equal(new[] { Month(1), Month(2) }, Upcoming(three)), Wait);

            Store.Data.Settings["upcomingMonthsMaxAmount"] = "-1";
            var hidden = await Open<Rent>();
            hidden.WaitForAssertion(() => Assert.NotEmpty(hidden.FindAll(".rent__title")), Wait);
            Assert.Null(Upcoming(hidden));
        }

        [Fact]
        public async Task DepartmentDocumentsListTheDepartmentsDocumentsFilterByCategoryAndOpenTheDocument()
        {
            await LoginAsync();
            var page = await Open<DepartmentDocuments>();
            // Three documents are listed for this user's single department.
            page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("a.mat-list-item[title]").Count), Wait);
            // Skip(1) drops the filter's first label, leaving the category names. No department
            // picker is shown for this user.
            Assert.Equal(new[] { "Husorden", "Referater", "Regnskab og budget" }, page.FindAll(".filter-dropdown label").Skip(1).Select(l => l.TextContent.Trim()));
            Assert.Empty(page.FindAll("fieldset").Where(f => f.TextContent.Contains("Vælg afdeling")));

            // Checking the second box, which is the first category after the skipped label, leaves
            // only the one document in that category.
            Settle(page, () => page.FindAll(".filter-dropdown input[type=checkbox]")[1].Change(true), () => Assert.Equal(new[] { "Referat_afdelingsmoede_2026.pdf" }, page.FindAll("a.mat-list-item[title]").Select(a => a.GetAttribute("title"))));

            var link = page.Find("a.mat-list-item[title]");
            Assert.Equal("_blank", link.GetAttribute("target"));
            // The link is fetched through the test handler to check that it serves a PDF.
            var file = await new HttpClient(Handler()).GetAsync(link.GetAttribute("href"));
            Assert.Equal("application/pdf", file.Content.Headers.ContentType.MediaType);
            Assert.StartsWith("%PDF", await file.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task DepartmentsComeFromTheETGroupsAndThePickedOneGivesTheDocuments()
        {
            // The departments come from the user's ET groups, listed as company and department
            // number.
            var bent = await LoginAsync("board@example.com", "Board1234!");
            var departments = await Get<DepartmentClient>().GetUserTenantDepartments(bent);
            Assert.Equal(new[] { (1, 2), (1, 3) }, departments.Select(d => (d.CompanyNo, d.DepartmentNo)));

            var page = await Open<DepartmentDocuments>();
            page.WaitForAssertion(() => Assert.Contains("Husorden_Skovbrynet.pdf", page.FindAll("a.mat-list-item[title]").Select(a => a.GetAttribute("title"))), Wait);
            var picker = page.FindAll("fieldset").First(f => f.TextContent.Contains("Vælg afdeling"));
            Assert.Equal(new[] { "Skovbrynet", "Havnefronten" }, picker.QuerySelectorAll("label").Skip(1).Select(l => l.TextContent.Trim()));

            // Picking the second department switches the list, and the category filter, to that
            // department's documents.
            Settle(page, () => page.FindAll("fieldset").First(f => f.TextContent.Contains("Vælg afdeling")).QuerySelectorAll("input[type=checkbox]")[1].Change(true), () => Assert.Contains("Husorden_Havnefronten.pdf", page.FindAll("a.mat-list-item[title]").Select(a => a.GetAttribute("title"))));
            Assert.Equal(new[] { "Budget_2027.pdf", "Husorden_Havnefronten.pdf" }, page.FindAll("a.mat-list-item[title]").Select(a => a.GetAttribute("title")).OrderBy(t => t));
            Assert.Contains("Regnskab og budget", page.FindAll(".filter-dropdown label").Select(l => l.TextContent.Trim()));

            // Company 1 department 23 and company 12 department 3 are cached under keys of their own.
            var cache = Get<Beboerweb.Client.Services.Departments.IDepartmentCache>();
            // Both pairs give the digits 1, 2, 3 when run together, so the test checks that the
            // last two sessionStorage keys differ.
            await cache.SaveDepartmentToCacheAsync(null, 1, 23);
            await cache.SaveDepartmentToCacheAsync(null, 12, 3);
            var keys = JSInterop.Invocations["sessionStorage.setItem"].TakeLast(2).Select(i => i.Arguments[0]).ToArray();
            Assert.NotEqual(keys[0], keys[1]);
        }

        [Fact]
        public async Task AGroupWithNoDepartmentIsSkippedAndAUserWithNoDepartmentGetsNoDocuments()
        {
            // ET_9_9 is added before login. The test expects it to be skipped, and the list stays
            // at three documents.
            Store.Data.Users.Single(u => u.Email == "tenant@example.com").UserGroups.Add("ET_9_9");
            await LoginAsync();
            var page = await Open<DepartmentDocuments>();
            page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("a.mat-list-item[title]").Count), Wait);

            // Session storage is cleared so the second user does not reuse the first user's cached
            // departments.
            SessionStorage.Clear();
            await LoginAsync("member@example.com", "Member1234!");
            var none = await Open<DepartmentDocuments>();
            // Waits for the header as the sign that the page has rendered, since an empty list
            // gives nothing to wait for.
            none.WaitForAssertion(() => Assert.NotNull(none.Find("#headerme")), Wait);
            Assert.Empty(none.FindAll("a.mat-list-item[title]"));
        }

        [Fact]
        public async Task ARouteCategoryFiltersAndEmptyCategoriesAreHiddenOnlyWhenTheSettingSaysSo()
        {
            await LoginAsync();
            // The route parameter, given in lower case, selects the category.
            var page = await Open<DepartmentDocuments>(p => p.Add(x => x.Category, "referater"));
            page.WaitForAssertion(() => Assert.Equal(new[] { "Referat_afdelingsmoede_2026.pdf" }, page.FindAll("a.mat-list-item[title]").Select(a => a.GetAttribute("title"))), Wait);

            // With hiding turned off, all five categories are listed, even though only three
            // documents exist.
            Store.Data.Settings["hideEmptyDocumentCategories"] = "false";
            var all = await Open<DepartmentDocuments>();
            all.WaitForAssertion(() => Assert.Equal(3, all.FindAll("a.mat-list-item[title]").Count), Wait);
            Assert.Equal(new[] { "Husorden", "Referater", "Regnskab og budget", "Vedligeholdelsesplan", "Nyhedsbreve" },
                all.FindAll(".filter-dropdown label").Skip(1).Select(l => l.TextContent.Trim()));
        }

        [Fact]
        public async Task PersonalDocumentsListByCategoryAndDateAndAClickDownloadsTheFile()
        {
            await LoginAsync();
            var page = await Open<PersonalDocuments>();
            // Four PDF titles are listed.
            page.WaitForAssertion(() => Assert.Equal(4, page.FindAll(".personal-docs__item-title").Count(t => t.TextContent.EndsWith(".pdf"))), Wait);
            var rows = page.FindAll(".mat-list-item[title]").Select(i => i.QuerySelector(".personal-docs__item-title").TextContent + " " + Text(i.QuerySelector(".personal-docs__item-categories"))).ToArray();
            // The lease comes first and the move-out report last. Text flattens the category and
            // date block into one line.
            Assert.StartsWith("Lejekontrakt_1-1-12.pdf Lejekontrakt 15-03-2019 00:00", rows[0]);
            Assert.StartsWith("Fraflytningsrapport_1-3-5.pdf Fraflytning 30-03-2019 00:00", rows[^1]);
            Assert.Contains("Dokumenter fra tidligere lejemål", page.Find(".personal-docs__heading").TextContent);

            // Clicking a row downloads the file, and Settle waits until exactly one download is
            // recorded.
            Settle(page, () => page.FindAll(".mat-list-item[title]").First(i => i.GetAttribute("title") == "Huslejevarsel_2027.pdf").Click(), () => Assert.Single(downloads));
            Assert.Equal("Huslejevarsel_2027.pdf", downloads[0].Name);
            // The file is fetched through the personal-documents handler, with the file name in
            // the query string.
            Assert.EndsWith("/n/directproviders/personaldocuments.ashx?action=getdocument&filename=Huslejevarsel_2027.pdf", downloads[0].Url);
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(downloads[0].Bytes));
        }
    }
}
