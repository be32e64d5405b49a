/*
 * Shows a tenant's rent as a Blazor page. On initialization it reads a tenant setting that limits
 * how many upcoming months may be listed and loads the signed-in user. For tenants it then fetches
 * the current month's rent lines and builds lists of previous and upcoming months around rentDate.
 * The render tree is built by hand, and each helper is wrapped in its own region. Opening a month
 * panel fetches that month's rent into one shared set of fields, and only one month panel across
 * both lists is open at a time, while the load-more buttons grow the month counts and rebuild the
 * lists.
 */
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Beboerweb.Client.Services;
using Beboerweb.Client.Shared;
using Beboerweb.Shared.Models.NemLeje;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.WebUtilities;
using BlazorApplicationInsights;
using Beboerweb.Client.Custom_Components.Language;

namespace Beboerweb.Client.Pages
{
    /// <summary>
    /// The page answers on both routes with the same component.
    /// </summary>
    [Route("/rent")]
    [Route("/husleje")]
    public class Rent : LanguageSettingsComponent
    {
        /// <summary>
        /// Returns the tenant settings as a Hashtable keyed by setting name.
        /// </summary>
        [Inject]
        private ITenantSettingsClient settingsClient { get; set; }
        /// <summary>
        /// Supplies the signed-in user and the rent lines for a given month.
        /// </summary>
        [Inject]
        private TenantClient tenantClient { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Set only after a tenant's data has loaded. Until then the current-month section shows a
        /// loading placeholder and the month lists are not rendered.
        /// </summary>
        private bool loaded = false;
        List<PersonalDocument> personalDocuments = new List<PersonalDocument>();

        EgUserContainer egusercontainer = new EgUserContainer();

        /// <summary>
        /// Holds the service's reply for the shown month. Only the first wrapper's Rents are read,
        /// both by the totals loop and by the rent list.
        /// </summary>
        List<TenantRentListWrapper> currentMonthRent = new List<TenantRentListWrapper>();
        /// <summary>
        /// Shared by every month panel. It holds the rent of whichever panel was opened last, and a
        /// panel renders it only while that panel's IsOpen is set.
        /// </summary>
        List<TenantRentListWrapper> selectedMonthRent = new List<TenantRentListWrapper>();

        /// <summary>
        /// Starts at the moment the page is created. The current month, the balance header and both
        /// month lists are derived from it.
        /// </summary>
        DateTime rentDate = DateTime.Now;


        List<Month> prevMonths = new List<Month>();

        /// <summary>
        /// Counts the current month too, so the selector builds one month fewer than this value: 4
        /// gives the three months before rentDate. Each previous-months load-more click adds 4.
        /// </summary>
        int prevMonthsAmount = 4;

        List<Month> upcomingMonths = new List<Month>();

        /// <summary>
        /// Also counts the current month. A value of 4 builds three upcoming months, 1 or 0 build
        /// none, and 0 also hides the upcoming section.
        /// </summary>
        int upcomingMonthsAmount = 4;

        /// <summary>
        /// Read from the tenant setting. A value of 0 means no limit, so load-more adds 4 months at
        /// a time. A value of -1 turns upcoming months off, and a positive value caps
        /// upcomingMonthsAmount. It stays 4 when the setting cannot be read.
        /// </summary>
        int upcomingMonthsMaxAmount = 4;

        bool showSelectedMonth = false;

        /// <summary>
        /// The current-month panel starts expanded, and ToggleCurrentMonth flips it.
        /// </summary>
        bool currentMonthExpanded = true;
        /// <summary>
        /// Sum of the current month's lines except those of Type 950, shown as the total at the
        /// bottom of the list.
        /// </summary>
        double currentMonthTotal = 0;
        /// <summary>
        /// Sum of every line including Type 950, shown as the balance in the header and at the top
        /// of the list.
        /// </summary>
        double currentMonthStatus = 0;

        double selectedMonthTotal = 0;
        double selectedMonthStatus = 0;

        bool panelOpenState = false;
        protected override async Task OnInitializedAsync()
        {
            // Called outside the try, so a failure to fetch the settings is not caught here.
            Hashtable tenantSettings = await settingsClient.GetSettings();
            // A missing key makes ToString throw on null, and a non-numeric value makes Convert
            // throw. Either is swallowed, and the default cap of 4 stays.
            try
            {

                upcomingMonthsMaxAmount = Convert.ToInt32(tenantSettings["upcomingMonthsMaxAmount"].ToString());
            }
            catch (Exception ex)
            {

            }


            egusercontainer = await tenantClient.GetCurrentEGUserAsync();
            // Rent is only loaded for a tenant user whose PasswordEnc is present. Anyone else
            // never reaches loaded and keeps seeing the placeholder.
            if (egusercontainer != null && egusercontainer.PasswordEnc != null && egusercontainer.IsTenant)
            {
                // When the tenant cap is positive and smaller than the starting amount, the amount
                // is lowered to the cap. Example: amount 4, cap 3 gives 3, which builds two
                // upcoming months. A cap of 0 leaves the amount unchanged and means no limit
                // elsewhere.
                if (upcomingMonthsMaxAmount != 0 && upcomingMonthsMaxAmount > 0 && upcomingMonthsAmount > upcomingMonthsMaxAmount)
                {
                    upcomingMonthsAmount = upcomingMonthsMaxAmount;
                }

                // A cap of -1 sets the amount to 0. That hides the upcoming section at render time
                // and keeps LoadMoreMonths at 0.
                if (upcomingMonthsMaxAmount == -1)
                {
                    upcomingMonthsAmount = 0;
                }
                // A cap of 1 gives amount 1. The section still renders its heading, but
                // BuildMonthSelector builds no months, and the load-more button stays hidden
                // because the cap is not above the amount.
                if (upcomingMonthsMaxAmount == 1)
                {
                    upcomingMonthsAmount = 1;
                }

                // The current month is loaded before the selector is built and before loaded is
                // set, so the first loaded render already has the totals.
                await GetRentforCurrentMonth(rentDate.ToString("MM-yyyy"));
                await BuildMonthSelector(rentDate);
                loaded = true;
            }


            // Requests a render in every case, including when the user is not a tenant.
            StateHasChanged();
        }
        /// <summary>
        /// Fetches one month's rent by its "MM-yyyy" key and sums the first wrapper's lines, so an
        /// empty reply list makes the index throw. Example: lines of 500, 200 and -100 of Type 950
        /// give a total of 700 and add 600 to the status.
        /// </summary>
        async Task GetRentforCurrentMonth(string month)
        {

            currentMonthRent = await tenantClient.GetTenantRentMonth(month);
            currentMonthTotal = 0;
            foreach (TenantRent rent in currentMonthRent[0].Rents)
            {
                // Lines of Type 950 count toward the balance but not toward the total.
                if (rent.Type != 950)
                    currentMonthTotal = currentMonthTotal + rent.Amount;
                currentMonthStatus = currentMonthStatus + rent.Amount;
            }

        }
        /// <summary>
        /// Toggles a month panel. Reopening an open month just closes it. Otherwise every panel in
        /// both lists is closed, the month's rent is fetched and summed like the current month, and
        /// this month is marked open. Because the selected-month fields are shared, closing all
        /// others first keeps a single panel showing them.
        /// </summary>
        async Task GetRentforMonth(Month monthObject)
        {
            // Cleared before the open check, so closing a panel also empties the shared rent data.
            selectedMonthRent = new List<TenantRentListWrapper>();
            selectedMonthStatus = 0;
            selectedMonthTotal = 0;
            if (monthObject.IsOpen)
            {
                monthObject.IsOpen = false;
                return;
            }
            for (int i = 0; i < upcomingMonths.Count; i++)
            {
                upcomingMonths[i].IsOpen = false;
            }
            for (int i = 0; i < prevMonths.Count; i++)
            {
                prevMonths[i].IsOpen = false;
            }


            selectedMonthRent = await tenantClient.GetTenantRentMonth(monthObject.MonthName.ToString("MM-yyyy"));
            selectedMonthTotal = 0;
            foreach (TenantRent rent in selectedMonthRent[0].Rents)
            {
                if (rent.Type != 950)
                    selectedMonthTotal = selectedMonthTotal + rent.Amount;
                selectedMonthStatus = selectedMonthStatus + rent.Amount;
            }
            // IsOpen is false at this point, so this sets it to true.
            monthObject.IsOpen = !monthObject.IsOpen;

            StateHasChanged();
            showSelectedMonth = true;
        }
        /// <summary>
        /// Grows one of the two month counts according to the type string and then rebuilds the
        /// lists. Any other type string only rebuilds.
        /// </summary>
        public async void LoadMoreMonths(string type)
        {
            if (type == "upcoming")
            {
                // With a positive cap at or above the amount, the expression reduces to the cap
                // itself. Example: amount 4 and cap 10 give 4 + 6 = 10, which builds nine upcoming
                // months.
                if (upcomingMonthsMaxAmount != 0 && upcomingMonthsMaxAmount >= upcomingMonthsAmount)
                {
                    upcomingMonthsAmount = upcomingMonthsAmount + (upcomingMonthsMaxAmount - upcomingMonthsAmount);
                }

                // Without a cap, each click adds four months.
                if (upcomingMonthsMaxAmount == 0)
                {
                    upcomingMonthsAmount = upcomingMonthsAmount + 4;
                }
                if (upcomingMonthsMaxAmount == -1)
                {
                    upcomingMonthsAmount = 0;
                }
            }
            if (type == "previous")
            {
                prevMonthsAmount = prevMonthsAmount + 4;
            }


            // BuildMonthSelector contains no await, so it runs to completion synchronously. The
            // lists are therefore rebuilt before this handler returns and the component
            // re-renders.
            await BuildMonthSelector(rentDate);
        }
        /// <summary>
        /// Builds the months before and after the given date, skipping that month itself: with
        /// amount N it adds offsets 1 to N-1. A list is only rebuilt when its count plus one
        /// differs from its amount, so three previous months with amount 4 keep the list. Rebuilt
        /// lists hold new Month objects, so any open panel in them closes.
        /// </summary>
        async Task BuildMonthSelector(DateTime month)
        {
            if (prevMonths.Count + 1 != prevMonthsAmount)
            {
                prevMonths = new List<Month>();
                for (int i = 1; i < prevMonthsAmount; i++)
                {
                    Month m = new Month
                    {
                        MonthName = month.AddMonths(-i),
                        IsOpen = false
                    };
                    prevMonths.Add(m);
                }
            }

            // An amount of 0 never matches count plus one, so the empty upcoming list is rebuilt,
            // still empty, on each call.
            if (upcomingMonths.Count + 1 != upcomingMonthsAmount)
            {
                upcomingMonths = new List<Month>();
                for (int i = 1; i < upcomingMonthsAmount; i++)
                {
                    Month m = new Month
                    {
                        MonthName = month.AddMonths(i),
                        IsOpen = false
                    };
                    upcomingMonths.Add(m);
                }
            }
        }
        /// <summary>
        /// Moves rentDate by the given number of months only when the result lies between 24 months
        /// before now and 2 months after now, bounds included. Otherwise the date stays. Example:
        /// adding 3 to the current month lands past now plus 2 and is ignored.
        /// </summary>
        async Task ChangeMonth(int addMonth)
        {
            if (!(rentDate.AddMonths(addMonth) > DateTime.Now.AddMonths(2)))
            {
                //24 måneder bagud
                if (!(rentDate.AddMonths(addMonth) < DateTime.Now.AddMonths(-24)))
                {
                    rentDate = rentDate.AddMonths(addMonth);
                }

            }

            StateHasChanged();
        }
        /// <summary>
        /// Entry in a month list. MonthName keeps rentDate's day and time shifted by whole months,
        /// and it is formatted as "MM-yyyy" for the rent request and "MMMM yyyy" for the panel
        /// title.
        /// </summary>
        public class Month
        {
            public DateTime MonthName { get; set; }
            public bool IsOpen { get; set; }
        }

        /// <summary>
        /// Bound to the current-month panel's ExpandedChanged, ignoring the value the panel passes.
        /// </summary>
        public void ToggleCurrentMonth()
        {
            currentMonthExpanded = !currentMonthExpanded;
        }

        MatTheme rentThemeBtnWhite = new MatTheme()
        {
            Primary = "var(--color-white);",
            OnPrimary = "var(--color-black);"
        };

        /// <summary>
        /// Lays out the page root. Each helper receives its own sequence number and opens a region,
        /// so the numbers inside the helpers restart at zero without clashing. The month sections
        /// only appear once loaded is set, and upcoming months only when their amount is above
        /// zero.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "pattern-background minbolig rent");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "base-layout");

            RenderHeaderSection(builder, 4);
            RenderCurrentMonthSection(builder, 5);

            if (loaded)
            {
                if (upcomingMonths != null && upcomingMonthsAmount > 0)
                {
                    RenderUpcomingMonthsSection(builder, 6);
                }
                if (prevMonths != null)
                {
                    RenderPreviousMonthsSection(builder, 7);
                }
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Header with the page title block and, when current rent is present, the balance for
        /// rentDate's month.
        /// </summary>
        void RenderHeaderSection(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "role", "contentinfo");
            builder.AddAttribute(2, "aria-label", "rent header section");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "mat-layout-grid");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "mat-layout-grid-inner");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-4");
            builder.OpenComponent<HeaderBlock>(9);
            builder.AddAttribute(10, "IconName", "fa-file-invoice-dollar");
            builder.AddAttribute(11, "IconSize", "fa-4x");
            builder.AddAttribute(12, "Title", CurrentLanguageHashtable["RENT"].ToString());
            builder.AddAttribute(13, "Class", "rent");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-8 baccount__span-8");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "rent__page__title");
            builder.AddMarkupContent(18, "<div class=\"rent__switchers\"></div>");
            if (currentMonthRent != null)
            {
                // A balance of zero or below shows green, and any positive balance shows red.
                string statusColor = currentMonthStatus <= 0 ? "green" : "red";
                builder.OpenElement(19, "h2");
                builder.AddAttribute(20, "class", statusColor);
                builder.AddContent(21, " ");
                builder.AddContent(22, FormatAmount(currentMonthStatus));
                builder.AddContent(23, " ");
                builder.OpenElement(24, "span");
                builder.AddAttribute(25, "class", "rent__item-kr");
                builder.AddContent(26, CurrentLanguageHashtable["MONEYSMALL"].ToString());
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(27, "p");
                builder.AddContent(28, CurrentLanguageHashtable["YOUR_BALANCE_PER"].ToString());
                builder.AddContent(29, " ");
                builder.AddContent(30, rentDate.ToString("MMMM yyyy"));
                builder.CloseElement();
            }
            // Closes in order the title div, the second grid cell, the inner grid, the grid and
            // the section.
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Before loading it shows a skeleton list item styled with loading classes. Afterwards it
        /// shows an accordion holding the current month's panel, whose expanded state follows
        /// currentMonthExpanded.
        /// </summary>
        void RenderCurrentMonthSection(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "role", "contentinfo");
            builder.AddAttribute(2, "aria-label", "rent results section");

            if (!loaded)
            {
                builder.OpenComponent<MatList>(3);
                builder.AddAttribute(4, "Class", "baccount__list");
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(list =>
                {
                    list.OpenComponent<MatListItem>(6);
                    list.AddAttribute(7, "class", "wow animate__fadeIn hide-mobile");
                    list.AddAttribute(8, "ChildContent", (RenderFragment)(item =>
                    {
                        item.AddMarkupContent(9,
                            "<div class=\"baccount__item\">" +
                            "<span class=\"baccount__item-border baccount__item-border--head loading\"></span>" +
                            "<div class=\"baccount__item-file\">" +
                            "<h3 class=\"baccount__item-title loading loading-h3\"></h3>" +
                            "<div class=\"baccount__item-categories loading\"><span></span></div>" +
                            "<span class=\"baccount__item-date loading\"></span>" +
                            "</div>" +
                            "</div>");
                    }));
                    list.CloseComponent();
                }));
                builder.CloseComponent();
            }

            if (loaded)
            {
                builder.OpenComponent<MatAccordion>(10);
                builder.AddAttribute(11, "Multi", true);
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(accordion =>
                {
                    accordion.OpenComponent<MatExpansionPanel>(13);
                    accordion.AddAttribute(14, "Expanded", currentMonthExpanded);
                    accordion.AddAttribute(15, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, () => ToggleCurrentMonth()));
                    accordion.AddAttribute(16, "ChildContent", (RenderFragment)(panel =>
                    {
                        // Only the current month's summary gets the sub header.
                        RenderPanelSummary(panel, 17, rentDate.ToString("MMMM yyyy"), true);
                        panel.OpenComponent<MatExpansionPanelDetails>(18);
                        panel.AddAttribute(19, "Class", "rent__ExpansionPanelDetails");
                        panel.AddAttribute(20, "ChildContent", (RenderFragment)(details =>
                        {
                            RenderRentList(details, 21, currentMonthRent, currentMonthStatus, currentMonthTotal);
                        }));
                        panel.CloseComponent();
                    }));
                    accordion.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseRegion();
        }

        void RenderUpcomingMonthsSection(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "section");
            builder.OpenElement(1, "h3");
            builder.AddAttribute(2, "class", "rent__section__title");
            builder.AddContent(3, CurrentLanguageHashtable["COMING_MONTHS"].ToString());
            builder.CloseElement();

            // The comment paragraph appears only when the language table's text for that key is
            // not blank. The key must exist, since ToString on a missing entry throws.
            if (!string.IsNullOrWhiteSpace(CurrentLanguageHashtable["COMMING_MONTH_RENT_COMMENT"].ToString()))
            {
                builder.OpenElement(4, "p");
                builder.AddAttribute(5, "class", "rent__section__comment");
                builder.AddContent(6, CurrentLanguageHashtable["COMMING_MONTH_RENT_COMMENT"].ToString());
                builder.CloseElement();
            }

            RenderMonthAccordion(builder, 7, upcomingMonths);

            // The button shows while there is no cap or the cap is still above the amount.
            // Example: cap 6 and amount 4 show it, and one click sets the amount to 6 and hides
            // it.
            if (upcomingMonthsMaxAmount == 0 || upcomingMonthsMaxAmount > upcomingMonthsAmount)
            {
                RenderLoadMoreButton(builder, 8, "upcoming");
            }

            builder.CloseElement();
            builder.CloseRegion();
        }

        void RenderPreviousMonthsSection(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "section");
            builder.OpenElement(1, "h3");
            builder.AddAttribute(2, "class", "rent__section__title");
            builder.AddContent(3, CurrentLanguageHashtable["PREVIOUS_MONTHS"].ToString());
            builder.CloseElement();

            RenderMonthAccordion(builder, 4, prevMonths);
            // The previous months have no limit, so this button always shows.
            RenderLoadMoreButton(builder, 5, "previous");

            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Multi is false, so the accordion itself allows a single open panel, matching
        /// GetRentforMonth closing all others.
        /// </summary>
        void RenderMonthAccordion(RenderTreeBuilder builder, int sequence, List<Month> months)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MatAccordion>(0);
            builder.AddAttribute(1, "Multi", false);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(accordion =>
            {
                foreach (Month month in months)
                {
                    // Each panel reuses sequence 3 inside its own region, which lets the loop
                    // repeat the same number.
                    RenderMonthPanel(accordion, 3, month);
                }
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Expanded follows month.IsOpen. Any expand or collapse goes through GetRentforMonth,
        /// which either fetches the month's data or clears it.
        /// </summary>
        void RenderMonthPanel(RenderTreeBuilder builder, int sequence, Month month)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MatExpansionPanel>(0);
            builder.AddAttribute(1, "Expanded", month.IsOpen);
            builder.AddAttribute(2, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, () => GetRentforMonth(month)));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(panel =>
            {
                RenderPanelSummary(panel, 4, month.MonthName.ToString("MMMM yyyy"), false);
                panel.OpenComponent<MatExpansionPanelDetails>(5);
                panel.AddAttribute(6, "Class", "rent__ExpansionPanelDetails");
                panel.AddAttribute(7, "ChildContent", (RenderFragment)(details =>
                {
                    // Only the open month renders the shared selected rent. Other panels stay
                    // empty even though their details element exists.
                    if (selectedMonthRent != null && month.IsOpen)
                    {
                        RenderRentList(details, 8, selectedMonthRent, selectedMonthStatus, selectedMonthTotal);
                    }
                }));
                panel.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        void RenderPanelSummary(RenderTreeBuilder builder, int sequence, string title, bool withSubHeader)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MatExpansionPanelSummary>(0);
            builder.AddAttribute(1, "Class", "rent__ExpansionPanelSummary");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(summary =>
            {
                summary.OpenComponent<MatExpansionPanelHeader>(3);
                summary.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenElement(5, "div");
                    header.AddAttribute(6, "class", "rent__header");
                    header.OpenElement(7, "h3");
                    header.AddAttribute(8, "class", "rent__title");
                    header.AddContent(9, title);
                    header.CloseElement();
                    header.CloseElement();
                }));
                summary.CloseComponent();

                if (withSubHeader)
                {
                    summary.OpenComponent<MatExpansionPanelSubHeader>(10);
                    summary.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Lists the balance first, then one item per line of the first wrapper, then the total,
        /// with dividers between the groups. The titles are language keys resolved in
        /// RenderSummaryItem.
        /// </summary>
        void RenderRentList(RenderTreeBuilder builder, int sequence, List<TenantRentListWrapper> rentList, double status, double total)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MatList>(0);
            builder.AddAttribute(1, "Class", "baccount__list");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(list =>
            {
                list.OpenComponent<MatListDivider>(3);
                list.CloseComponent();
                RenderSummaryItem(list, 4, "BALANCE", status);
                list.OpenComponent<MatListDivider>(5);
                list.CloseComponent();

                foreach (TenantRent rent in rentList[0].Rents)
                {
                    RenderRentItem(list, 6, rent);
                }

                list.OpenComponent<MatListDivider>(7);
                list.CloseComponent();
                RenderSummaryItem(list, 8, "RENTPRICETOTAL", total);
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// titleKey is looked up in the language table, so a missing key throws on ToString.
        /// </summary>
        void RenderSummaryItem(RenderTreeBuilder builder, int sequence, string titleKey, double amount)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MatListItem>(0);
            builder.AddAttribute(1, "class", "hide-mobile");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenElement(3, "div");
                item.AddAttribute(4, "class", "baccount__item");
                item.AddMarkupContent(5, "<span class=\"baccount__item-border baccount__item-border--head\"></span>");
                item.OpenElement(6, "div");
                item.AddAttribute(7, "class", "baccount__item-file");
                item.OpenElement(8, "h3");
                item.AddAttribute(9, "class", "baccount__item-title");
                item.AddContent(10, CurrentLanguageHashtable[titleKey].ToString());
                item.CloseElement();
                item.AddMarkupContent(11, "<div class=\"baccount__item-categories\"><span>&nbsp;</span></div>");
                RenderAmount(item, 12, FormatAmount(amount));
                item.CloseElement();
                item.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        void RenderRentItem(RenderTreeBuilder builder, int sequence, TenantRent rent)
        {
            // Negative amounts get the red border, and zero or positive ones get green.
            string borderColor = "baccount__item-border " + (rent.Amount < 0 ? "baccount__item-border--red" : "baccount__item-border--green");

            builder.OpenRegion(sequence);
            builder.OpenComponent<MatListItem>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenElement(2, "div");
                item.AddAttribute(3, "class", "baccount__item");
                item.OpenElement(4, "span");
                item.AddAttribute(5, "class", borderColor);
                item.CloseElement();
                item.OpenElement(6, "div");
                item.AddAttribute(7, "class", "baccount__item-file");
                item.OpenElement(8, "h3");
                item.AddAttribute(9, "class", "baccount__item-title");
                item.AddContent(10, rent.Name);
                item.CloseElement();
                item.OpenElement(11, "div");
                item.AddAttribute(12, "class", "baccount__item-categories");
                item.OpenElement(13, "span");
                item.AddAttribute(14, "class", "s88888");
                item.AddContent(15, rent.Period);
                item.CloseElement();
                item.CloseElement();
                // Same formatting as FormatAmount.
                RenderAmount(item, 16, rent.Amount.ToString("F").Replace(".", ","));
                item.CloseElement();
                item.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Writes the formatted amount followed by the localized currency label.
        /// </summary>
        void RenderAmount(RenderTreeBuilder builder, int sequence, string amountText)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "baccount__item-date");
            builder.AddContent(2, amountText);
            builder.AddContent(3, " ");
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "rent__item-kr");
            builder.AddContent(6, CurrentLanguageHashtable["MONEYSMALL"].ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        void RenderLoadMoreButton(RenderTreeBuilder builder, int sequence, string type)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "rent__loadMore__wrapper");
            builder.OpenComponent<MatButton>(2);
            builder.AddAttribute(3, "Outlined", true);
            // The type string is captured per button and passed to LoadMoreMonths on click.
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadMoreMonths(type)));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(6, CurrentLanguageHashtable["LOAD_MORE_MONTHS"].ToString());
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Uses the culture's fixed-point format and then swaps any point for a comma. Where the
        /// decimal separator is a point and two decimals are the default, -812.5 becomes "-812.50"
        /// and then "-812,50". The "F" format adds no group separators.
        /// </summary>
        static string FormatAmount(double amount)
        {
            return amount.ToString("F").Replace(".", ",");
        }
    }
}
