/*
 * Checks the Energy and EnergyDetail pages against the in-process server: a test logs in, renders
 * a page with interval, type and optionally meter parameters, and waits until the charts appear.
 * It then compares the bar charts' labels and datasets with values computed straight from the
 * server store's daily meter readings. Days builds the expected day labels, and clicks on the
 * calendar-minus icons step between periods. One test records the energy client's requests to show
 * that a disposed page fetches nothing more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Beboerweb.Client.Pages;
using Beboerweb.Client.Services;
using Bunit;
using ChartJs.Blazor;
using ChartJs.Blazor.BarChart;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Xunit;

namespace Beboerweb.Tests
{
    /// <summary>
    /// Energy use: the week overview per meter type and the detail charts with their period steps.
    /// </summary>
    public class EnergyTests : ClientTest
    {
        /// <summary>
        /// Data arrives over HTTP and is then re-rendered, so every assertion on fetched data is
        /// retried for up to this long.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        /// <summary>
        /// The tests treat the list as oldest first, with the last entry being today.
        /// </summary>
        private List<double> Daily(string meterId) =>
            Server.Services.GetRequiredService<Beboerweb.StandInServer.Store>().Data.Meters.Single(m => m.MeterId == meterId).Daily;

        /// <summary>
        /// The cast throws InvalidCastException if a chart is not a bar chart.
        /// </summary>
        private static BarConfig Config(IRenderedComponent<Chart> chart) => (BarConfig)chart.Instance.Config;

        /// <summary>
        /// Dataset 0 holds the current period and dataset 1 the one before it, matching the labels
        /// checked in the overview test.
        /// </summary>
        private static IEnumerable<double> Bars(IRenderedComponent<Chart> chart, int dataset) => (BarDataset<double>)Config(chart).Data.Datasets[dataset];

        /// <summary>
        /// Labels end at last and are oldest first: with count 3, i = 0, 1, 2 gives last−2, last−1
        /// and last.
        /// </summary>
        private static List<string> Days(DateTime last, int count) =>
            Enumerable.Range(0, count).Select(i => last.AddDays(i - count + 1).ToString("dd/MM")).ToList();

        [Fact]
        public async Task OverviewShowsEachMeterTypesWeekAgainstTheWeekBefore()
        {
            await LoginAsync();
            var page = Render<Energy>();
            // Waits until all three type links are rendered, in the order Vand, Varme, El.
            page.WaitForAssertion(() => Assert.Equal(new[] { "/energy/week/Vand", "/energy/week/Varme", "/energy/week/El" },
                page.FindAll("h3 a").Select(a => a.GetAttribute("href"))), Wait);
            Assert.Equal("El seneste 7 dage (kWh)", page.FindAll("h3 a")[2].TextContent);
            var charts = page.FindComponents<Chart>();
            Assert.Equal(3, charts.Count);
            // The third chart compares the last seven days with the seven before.
            Assert.Equal(new[] { "Sidste 7 dage", "Forrige 7 dage" }, Config(charts[2]).Data.Datasets.Cast<BarDataset<double>>().Select(d => d.Label));
        }

        [Fact]
        public async Task WeekComparisonSumsAllMetersOfATypeForTheLastSevenDaysAndTheSevenBefore()
        {
            await LoginAsync("board@example.com", "Board1234!");
            var page = Render<Energy>();
            // This account has two meter types, so two charts; index 1 is heat.
            page.WaitForAssertion(() => Assert.Equal(2, page.FindComponents<Chart>().Count), Wait);
            var heat = page.FindComponents<Chart>()[1];
            var meters = new[] { Daily("H-20204"), Daily("H-20205") };
            // The expected value sums both heat meters' last seven days and rounds to 2 decimals:
            // 12.341 + 10.002 = 22.343 gives 22.34.
            Assert.Equal(Math.Round(meters.Sum(d => d.TakeLast(7).Sum()), 2), Bars(heat, 0).Single(), 6);
            // SkipLast(7).TakeLast(7) takes days −13 to −7, the week before.
            Assert.Equal(Math.Round(meters.Sum(d => d.SkipLast(7).TakeLast(7).Sum()), 2), Bars(heat, 1).Single(), 6);
        }

        [Fact]
        public async Task DetailDrawsTheWeekAndStepsToThePreviousAndNextWeek()
        {
            await LoginAsync();
            var page = Render<Energy>(p => p.Add(c => c.inteval, "week").Add(c => c.type, "El"));
            var today = DateTime.Today;
            page.WaitForAssertion(() => Assert.Equal(Days(today, 7), Config(page.FindComponent<Chart>()).Data.Labels), Wait);
            var el = Daily("E-30012");
            Assert.Equal(el.TakeLast(7), Bars(page.FindComponent<Chart>(), 0));
            Assert.Equal(el.SkipLast(7).TakeLast(7), Bars(page.FindComponent<Chart>(), 1));
            Assert.Equal("El (kWh)", Config(page.FindComponent<Chart>()).Options.Title.Text);

            // The first calendar-minus icon steps one period back; the second, clicked below,
            // steps forward again.
            page.FindAll("i.fa-calendar-minus")[0].Click();
            page.WaitForAssertion(() => Assert.Equal(Days(today.AddDays(-7), 7), Config(page.FindComponent<Chart>()).Data.Labels), Wait);
            // After the step back, the current dataset holds what was the previous week.
            Assert.Equal(el.SkipLast(7).TakeLast(7), Bars(page.FindComponent<Chart>(), 0));
            // Stepping redraws the same chart instead of adding another.
            Assert.Single(page.FindComponents<Chart>());

            page.FindAll("i.fa-calendar-minus")[1].Click();
            page.WaitForAssertion(() => Assert.Equal(Days(today, 7), Config(page.FindComponent<Chart>()).Data.Labels), Wait);
        }

        [Fact]
        public async Task MonthAndYearStepsMoveByWholeMonthsAndYears()
        {
            await LoginAsync();
            var month = Render<Energy>(p => p.Add(c => c.inteval, "month").Add(c => c.type, "Vand"));
            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // The month view labels every day from the 1st to the month's last day: a 30-day month
            // gives 30 labels.
            month.WaitForAssertion(() => Assert.Equal(Days(first.AddMonths(1).AddDays(-1), DateTime.DaysInMonth(first.Year, first.Month)),
                Config(month.FindComponent<Chart>()).Data.Labels), Wait);
            month.FindAll("i.fa-calendar-minus")[0].Click();
            var before = first.AddMonths(-1);
            // One step back shows the previous month, ending the day before the current month's
            // 1st.
            month.WaitForAssertion(() => Assert.Equal(Days(first.AddDays(-1), DateTime.DaysInMonth(before.Year, before.Month)),
                Config(month.FindComponent<Chart>()).Data.Labels), Wait);

            var year = Render<Energy>(p => p.Add(c => c.inteval, "year").Add(c => c.type, "Vand"));
            // The year view has one label per month.
            year.WaitForAssertion(() => Assert.Equal(12, Config(year.FindComponent<Chart>()).Data.Labels.Count), Wait);
            // The test expects every reading of this meter to fall into the current or the
            // previous year's dataset, so the two sums together equal all readings.
            Assert.Equal(Daily("V-10012").Sum(), Bars(year.FindComponent<Chart>(), 0).Sum() + Bars(year.FindComponent<Chart>(), 1).Sum(), 0.01);
            year.FindAll("i.fa-calendar-minus")[1].Click();
            // Stepping forward to a year with no readings leaves the current dataset at 0.
            year.WaitForAssertion(() => Assert.Equal(0, Bars(year.FindComponent<Chart>(), 0).Sum()), Wait);
        }

        [Fact]
        public async Task MeterIdLimitsTheDetailToThatMeter()
        {
            await LoginAsync("board@example.com", "Board1234!");
            var all = Render<Energy>(p => p.Add(c => c.inteval, "week").Add(c => c.type, "Varme"));
            all.WaitForAssertion(() => Assert.Equal(7, Config(all.FindComponent<Chart>()).Data.Labels.Count), Wait);
            // Without a meter id, each bar is the two heat meters' reading for that day added and
            // rounded to 3 decimals.
            Assert.Equal(Daily("H-20204").TakeLast(7).Zip(Daily("H-20205").TakeLast(7), (a, b) => Math.Round(a + b, 3)), Bars(all.FindComponent<Chart>(), 0));

            var one = Render<Energy>(p => p.Add(c => c.inteval, "week").Add(c => c.type, "Varme").Add(c => c.meterid, "H-20205"));
            one.WaitForAssertion(() => Assert.Equal(Daily("H-20205").TakeLast(7), Bars(one.FindComponent<Chart>(), 0)), Wait);
            // The debug text counts raw values: 7 days for one meter here, and 7 × 2 = 14 for both
            // meters on the page above.
            Assert.Contains("Rå værdier 7 - til debug", one.Markup);
            Assert.Contains("Rå værdier 14 - til debug", all.Markup);
        }

        [Fact]
        public async Task LeftEnergyPageFetchesNothingOnLaterNavigation()
        {
            var sent = new List<string>();
            // The recorder is added only for the named EnergyServiceClient, in front of the
            // primary handler that ClientTest sets.
            Services.Configure<HttpClientFactoryOptions>(nameof(EnergyServiceClient), o => o.HttpMessageHandlerBuilderActions.Add(b => b.AdditionalHandlers.Add(new Recorder(sent))));
            await LoginAsync();
            var page = Render<Energy>(p => p.Add(c => c.inteval, "week").Add(c => c.type, "El"));
            page.WaitForAssertion(() => page.FindComponent<Chart>(), Wait);
            // Disposing the rendered components stands for leaving the page.
            await DisposeComponentsAsync();
            // Forgets the requests of the initial load, so only requests made after leaving are
            // counted.
            sent.Clear();
            Get<NavigationManager>().NavigateTo("/profile");
            // Checked straight after navigating; because requests complete at once, a fetch
            // started by the navigation would already be recorded.
            Assert.Empty(sent);
        }

        [Fact]
        public async Task EnergyDetailPageDrawsTheIntervalOfTheType()
        {
            await LoginAsync();
            var page = Render<EnergyDetail>(p => p.Add(c => c.inteval, "week").Add(c => c.type, "Vand"));
            page.WaitForAssertion(() => Assert.Equal(Days(DateTime.Today, 7), Config(page.FindComponent<Chart>()).Data.Labels), Wait);
            Assert.Equal(Daily("V-10012").TakeLast(7), Bars(page.FindComponent<Chart>(), 0));

            // a user without a tenancy gets no chart
            SessionStorage.Clear();
            // Session storage is cleared first so the client holds no state from the earlier
            // login.
            await LoginAsync("member@example.com", "Member1234!");
            var none = Render<EnergyDetail>(p => p.Add(c => c.inteval, "week").Add(c => c.type, "Vand"));
            Assert.DoesNotContain("Detaljer for", none.Markup);
        }
    }
}
