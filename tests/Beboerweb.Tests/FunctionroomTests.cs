/*
 * Drives the function room search page and the room detail page through their markup against the
 * server's seeded rooms. Search sets the filter fields, clicks search and waits for fresh results,
 * and Room renders a room and loads the Danish texts. Pick answers the calendar's getBookingValue
 * call and blurs the calendar so the page reads the date. Rows, Cards, Suggestions and the receipt
 * items turn the results into whitespace-normalised text, and the booking tests also check the
 * cases and bookings in the server's Store.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Beboerweb.Client.Pages;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Xunit;

namespace Beboerweb.Tests
{
    /// <summary>
    /// J16 search function rooms and J17 book one, through the pages, and the rules they rest on.
    /// Seeded: 1-1-900 booked +10 (2 days) and +24, up to 3 days, 180 days ahead; 1-2-901 booked +5..+7;
    /// 1-3-902 only for its department's tenants; 2-1-903 blocked.
    /// </summary>
    public class FunctionroomTests : ClientTest
    {
        /// <summary>
        /// Search and booking take several requests and renders, so assertions are retried for up
        /// to ten seconds.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);


        /// <summary>The first day on or after today + 30 that falls on the given weekday.</summary>
        private static DateTime Next(DayOfWeek day)
        {
            // Starting at +30 keeps the picked days clear of the seeded bookings at +5 to +24 and
            // well inside the 180 days ahead.
            var d = DateTime.Today.AddDays(30);
            while (d.DayOfWeek != day) d = d.AddDays(1);
            return d;
        }

        private static IElement Button<T>(IRenderedComponent<T> page, string label) where T : Microsoft.AspNetCore.Components.IComponent =>
            page.FindAll("button").First(b => b.TextContent.Trim() == label);

        private static string[] Rows(IRenderedComponent<Functionrooms> page) =>
            page.FindAll(".itemList .mat-list-item").Skip(1)
                .Select(r => r.QuerySelector("span").TextContent.Trim() + ": " + string.Join(";", r.QuerySelectorAll("[title]").Select(t => t.GetAttribute("title")))).ToArray();

        private static string[] Cards(IRenderedComponent<Functionrooms> page) =>
            page.FindAll("a[href^='/functionrooms/']").Select(a => a.GetAttribute("href")).ToArray();

        private async Task<IRenderedComponent<Functionrooms>> Search(IRenderedComponent<Functionrooms> page, string type, string persons, DateTime? date)
        {
            // Change raises the change event, so the page's bound values update before the search
            // runs.
            page.Find("select.mat-select-input").Change(type);
            page.Find(".mat-text-field input").Change(persons);
            // The date is given as yyyy-MM-dd, and a missing date clears the field with an empty
            // string.
            page.Find("input.mat-date-picker-input").Change(date?.ToString("yyyy-MM-dd") ?? "");
            var before = page.RenderCount;
            await page.Find("button.mat-button").ClickAsync(new Microsoft.AspNetCore.Components.Web.MouseEventArgs());
            // RenderCount > before + 1 means at least two renders after the click: with before =
            // 5, it waits for 7. Together with no loading placeholder left, this makes the caller
            // see the results rather than the loading state.
            page.WaitForAssertion(() => Assert.True(page.RenderCount > before + 1 && page.FindAll(".function-room-page__card.loading, .loading-h4").Count == 0), Wait);
            return page;
        }

        private async Task<IRenderedComponent<FunctionroomDetail>> Room(string id)
        {
            var page = Render<FunctionroomDetail>(p => p.Add(x => x.roomid, id));
            // The title appears only once the room has loaded, and the texts are set only after
            // that.
            page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("h1.locale__description-title")), Wait);
            await page.InvokeAsync(() => page.Instance.SetLanguageAsync(Beboerweb.Shared.Translations.Languages.Language.DA, Get<Blazored.SessionStorage.ISessionStorageService>(), Get<System.Net.Http.HttpClient>()));
            return page;
        }

        /// <summary>Picks a date in the calendar: the page reads it through getBookingValue on blur.</summary>
        private void Pick(IRenderedComponent<FunctionroomDetail> page, DateTime day)
        {
            // The slashes are quoted so they stay literal whatever the culture's date separator
            // is.
            JSInterop.Setup<string>("getBookingValue").SetResult(day.ToString("dd'/'MM'/'yyyy"));
            // Blurring runs the page's blur handler, which reads the date through the call set up
            // above.
            page.Find("#functionRoomCalendar").Blur();
        }

        private static string[] Suggestions(IRenderedComponent<FunctionroomDetail> page) =>
            page.FindAll(".locale__booking-item:not(.locale__booking-item--top-head)")
                .Select(i => Regex.Replace(i.TextContent, @"\s+", " ").Trim()).ToArray();

        [Fact]
        public async Task SearchShowsMatchingRoomsAsCardsAndTheOthersWithTheirReasons()
        {
            await LoginAsync();
            var page = Render<Functionrooms>();
            // Room 1-3-902 is missing because this tenant is not in its department.
            page.WaitForAssertion(() => Assert.Equal(new[] { "/functionrooms/1-1-900", "/functionrooms/1-2-901", "/functionrooms/2-1-903" }, Cards(page)), Wait);
            // The options after the first have these values, one of them empty.
            Assert.Equal(new[] { "", "1", "2", "3" }, page.FindAll("select.mat-select-input option").Skip(1).Select(o => o.GetAttribute("value")));

            // Room type 1 for 30 persons with no date leaves one room as a card; the others are
            // listed as rows with their reasons.
            await Search(page, "1", "30", null);

            page.WaitForAssertion(() => Assert.Equal(new[] { "/functionrooms/1-1-900" }, Cards(page)), Wait);
            Assert.Equal(new[]
            {
                "Gæstelejligheden Skovbrynet: ikke valgte lokaletype;Lokalet er ledigt på den dato;Ikke plads nok",
                "Hobbyværkstedet Nordlyset: ikke valgte lokaletype;Lokalet er ledigt på den dato;Ikke plads nok",
            }, Rows(page));
        }

        [Fact]
        public async Task BookingAPickedPeriodAddsItShowsAReceiptSavesACaseAndTheNextSearchSeesIt()
        {
            await LoginAsync();
            var monday = Next(DayOfWeek.Monday);
            var page = await Room("1-1-900");
            page.WaitForAssertion(() => Assert.NotNull(page.Find("#functionRoomCalendar")), Wait);

            Pick(page, monday);
            page.WaitForAssertion(() => Assert.Single(Suggestions(page)), Wait);
            // Plus extends the suggested period by one day.
            page.Find(".plus").Click();
            page.WaitForAssertion(() => Assert.Contains("2 dag(e)", Suggestions(page).Single()), Wait);
            Button(page, "Vælg").Click();
            page.Find("textarea").Change("Fødselsdag");
            Button(page, "Indsend").Click();

            page.WaitForAssertion(() => Assert.Contains("Din booking er godkendt", page.Find(".locale__meta--booking-response").TextContent), Wait);
            var receipt = page.FindAll(".locale__meta--booking-response .locale__meta-item").Select(i => Regex.Replace(i.TextContent, @"\s+", " ").Trim()).ToList();
            // The receipt prices each weekday separately, followed by the deposit.
            Assert.Contains($"Leje {monday:dd-MM-yyyy} 500 kr.", receipt);
            Assert.Contains($"Leje {monday.AddDays(1):dd-MM-yyyy} 300 kr.", receipt);
            Assert.Contains("Depositum 500 kr.", receipt);
            var saved = Store.Data.Cases.OfType<Beboerweb.Shared.Models.Eltevia.FunctionRoom>().Single();
            // BookedUntil is the day after the last booked day: two days from Monday run until
            // Wednesday, Monday + 2.
            Assert.Equal(("Fødselsdag", monday.Date, monday.AddDays(2).Date), (saved.Text, saved.BookedFrom.Date, saved.BookedUntil.Date));
            Assert.Contains("(1-1-900)", saved.FunctionRoomName);

            var search = Render<Functionrooms>();
            search.WaitForAssertion(() => Assert.NotEmpty(Cards(search)), Wait);
            // Searching for the Tuesday, the second booked day, must now list the room as not
            // free.
            await Search(search, "", "", monday.AddDays(1));
            search.WaitForAssertion(() => Assert.Contains("Selskabslokalet Solhaven: lokaletype er ok;Ikke ledig på den dato;Der er plads nok", Rows(search)), Wait);
        }

        [Fact]
        public async Task SearchByDateListsBookedRoomsAsNotFreeAndShowsRoomsOnlyToThoseWhoMayBookThem()
        {
            await LoginAsync();
            var page = Render<Functionrooms>();
            page.WaitForAssertion(() => Assert.NotEmpty(Cards(page)), Wait);
            Assert.DoesNotContain("/functionrooms/1-3-902", Cards(page));

            // +6 falls inside 1-2-901's booking from +5 to +7, so it becomes a row and the other
            // rooms stay cards.
            await Search(page, "", "", DateTime.Today.AddDays(6));
            page.WaitForAssertion(() => Assert.Equal(new[] { "/functionrooms/1-1-900", "/functionrooms/2-1-903" }, Cards(page)), Wait);
            Assert.Equal(new[] { "Gæstelejligheden Skovbrynet: lokaletype er ok;Ikke ledig på den dato;Der er plads nok" }, Rows(page));

            // The board account belongs to 1-3-902's department, so that room's card appears.
            await LoginAsync("board@example.com", "Board1234!");
            var bent = Render<Functionrooms>();
            bent.WaitForAssertion(() => Assert.Contains("/functionrooms/1-3-902", Cards(bent)), Wait);
        }

        [Fact]
        public async Task APeriodIsValidatedAgainstBookingsDaysToRentAndDaysInAdvance()
        {
            await LoginAsync();
            var page = await Room("1-1-900");
            page.WaitForAssertion(() => Assert.NotNull(page.Find("#functionRoomCalendar")), Wait);

            // Up to three days: + twice, then no more +; - takes one off.
            Pick(page, Next(DayOfWeek.Monday));
            page.WaitForAssertion(() => Assert.Single(page.FindAll(".plus")), Wait);
            page.Find(".plus").Click();
            page.WaitForAssertion(() => Assert.Contains("2 dag(e)", Suggestions(page).Single()), Wait);
            page.Find(".plus").Click();
            page.WaitForAssertion(() => Assert.Contains("3 dag(e)", Suggestions(page).Single()), Wait);
            // After three days the plus button is gone, which is the room's limit.
            Assert.Empty(page.FindAll(".plus"));
            page.Find(".minus").Click();
            page.WaitForAssertion(() => Assert.Contains("2 dag(e)", Suggestions(page).Single()), Wait);

            // Two days from +9 run into the booking at +10: refused, with the next free period offered.
            Pick(page, DateTime.Today.AddDays(9));
            // The booking at +10 covers +10 and +11, so the next free two-day period starts at
            // +12.
            page.WaitForAssertion(() => Assert.Equal(2, Suggestions(page).Length), Wait);
            Assert.Contains(DateTime.Today.AddDays(9).ToString("dd-MM-yyyy"), Suggestions(page)[0]);
            Assert.Contains(DateTime.Today.AddDays(12).ToString("dd-MM-yyyy"), Suggestions(page)[1]);
            // The refused period's button is disabled and the offered one's is enabled.
            Assert.Equal(new[] { true, false }, page.FindAll(".locale__booking-cta-btn button").Select(b => b.HasAttribute("disabled")));
            Assert.Contains("Perioden overlapper en anden booking", Suggestions(page)[0]);

            // Past the 180 days in advance nothing is free.
            Pick(page, DateTime.Today.AddDays(181));
            // +181 is past the 180 days ahead, so the page shows a toast and no suggestions.
            page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == "Der er ingen ledige bookinger på den valgte dato"), Wait);
            Assert.Empty(Suggestions(page));
        }

        [Fact]
        public async Task ABlockedRoomHasNoBookingAndARoomForOtherDepartmentsOffersNoPeriod()
        {
            await LoginAsync();
            var blocked = await Room("2-1-903");
            // A blocked room renders no calendar at all.
            Assert.Empty(blocked.FindAll("#functionRoomCalendar"));

            var other = await Room("1-3-902");
            other.WaitForAssertion(() => Assert.NotNull(other.Find("#functionRoomCalendar")), Wait);
            // The calendar shows, but any date is refused for a tenant outside the room's
            // department.
            Pick(other, DateTime.Today.AddDays(30));
            other.WaitForAssertion(() => Assert.Contains(Toasts, t => t.Message == "Der er ingen ledige bookinger på den valgte dato"), Wait);
            Assert.Empty(Suggestions(other));
        }

        [Fact]
        public async Task WeekdaysArePricedPerDayAndAWeekendAsOneAndWithoutBookingToEGOnlyACaseIsSaved()
        {
            await LoginAsync();
            var page = await Room("1-1-900");
            var prices = page.FindAll(".locale__price-item").Select(i => string.Join(" ", i.Children.Select(c => c.TextContent.Trim()))).ToList();
            Assert.Equal(new[] { "Mandag", "Tirsdag", "Onsdag", "Torsdag", "Efterfølgende dage", "Weekendleje", "Afbestillingsgebyr" },
                page.FindAll(".locale__price-label").Select(l => l.TextContent.Trim()));
            // The weekend row lists the internal and external prices.
            Assert.Matches(@"^Weekendleje 1.500 \(intern\) 2.500 \(ekstern\)$", prices[5]);

            var friday = Next(DayOfWeek.Friday);
            // Friday plus one day covers the weekend, so it is priced once at the weekend rate.
            Pick(page, friday);
            page.WaitForAssertion(() => Assert.Single(page.FindAll(".plus")), Wait);
            page.Find(".plus").Click();
            page.WaitForAssertion(() => Assert.Contains("2 dag(e)", Suggestions(page).Single()), Wait);
            Button(page, "Vælg").Click();
            Button(page, "Indsend").Click();
            page.WaitForAssertion(() => Assert.NotNull(page.Find(".locale__meta--booking-response")), Wait);
            var receipt = page.FindAll(".locale__meta--booking-response .locale__meta-item").Select(i => Regex.Replace(i.TextContent, @"\s+", " ").Trim()).ToList();
            Assert.Matches(@"^Weekendleje 1.500 kr\.$", receipt[2]);
            Assert.Equal("Depositum 500 kr.", receipt[3]);
            // The receipt has four items, the third being the weekend price and the fourth the
            // deposit.
            Assert.Equal(4, receipt.Count);

            // With booking to EG turned off, only a case should be saved; the current booking
            // count is the baseline.
            Store.Data.Settings["FunctionroomBookingToEG"] = "false";
            var booked = Store.Bookings["1-1-900"].Count;
            var again = await Room("1-1-900");
            // A week after the first Tuesday from +30, which is clear of the Friday booked above.
            Pick(again, Next(DayOfWeek.Tuesday).AddDays(7));
            again.WaitForAssertion(() => Assert.Single(Suggestions(again)), Wait);
            Button(again, "Vælg").Click();
            Button(again, "Indsend").Click();
            // Two cases: the Friday booking's and this one, since each test starts with a fresh
            // server.
            again.WaitForAssertion(() => Assert.Equal(2, Store.Data.Cases.OfType<Beboerweb.Shared.Models.Eltevia.FunctionRoom>().Count()), Wait);
            // The room's bookings are unchanged, there is no receipt, and only a toast confirms
            // the case.
            Assert.Equal(booked, Store.Bookings["1-1-900"].Count);
            Assert.Empty(again.FindAll(".locale__meta--booking-response"));
            Assert.Contains(Toasts, t => t.Message == "Din booking er sendt");
        }
    }
}
