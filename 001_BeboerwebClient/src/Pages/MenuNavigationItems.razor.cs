/*
 * Builds the home page menu as sections of link boxes from navigation items fetched for the
 * current user's groups. OnInitializedAsync loads tenant settings into shared fields, fetches the
 * user and the "Main navigation" items, then runs that list through the laundry, consumption,
 * BA-access and KF steps, each of which may rewrite URLs and titles or remove items in place.
 * BuildRenderTree renders top-level items (ParentId 0) as sections and their direct children as
 * boxes. Children whose IDs are in the BA list get a click handler that opens a new window through
 * JS instead of a plain link.
 */
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.encryption;
using Beboerweb.Client.Shared;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Beboerweb.Client.Pages
{
    [Route("/")]
    public class MenuNavigationItems : LanguageSettingsComponent
    {
        [Inject]
        private IJSRuntime jsRuntime { get; set; }
        [Inject]
        private ITenantSettingsClient settingClient { get; set; }
        [Inject]
        private KeepFokusClient keepFokusClient { get; set; }
        [Inject]
        private TenantClient tenantClient { get; set; }
        [Inject]
        private NavigationClient navigationClient { get; set; }

        /// <summary>
        /// Starts empty, so any render before initialization finishes draws no sections.
        /// </summary>
        List<MenuNavigationItem> menuNavigationItems = new List<MenuNavigationItem>();
        string BAcustomerName = "";
        /// <summary>
        /// IDs parsed from the semicolon-separated "BAnavigationItenIdSP" setting; render uses them
        /// to give those child items a click handler instead of an href.
        /// </summary>
        List<int> BAnavigationItenIdSP = new List<int>();
        /// <summary>
        /// Both are set in SetupBAUserAccessAsync and read by gotoBA; their defaults (false and 0)
        /// make gotoBA return without opening anything.
        /// </summary>
        bool userHasAccessToBA;
        int userInteressentNr;
        /// <summary>
        /// Replaced as a whole by SetupBADataAsync; SetupKFDataAsync reads it later, so it must be
        /// filled first.
        /// </summary>
        Hashtable settings = new Hashtable();

        //keepFokus
        string usernameKF = "";
        string passwordKF = "";
        string userKeyKF = "";
        bool hasKeepFokus;
        List<int> KFnavigationItemIdSP = new List<int>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            foreach (var navigationItem in menuNavigationItems.Where(n => n.ParentId == 0))
            {
                // Removes spaces, lowercases, then replaces "ø" with "oe", e.g. "Søg Nu" becomes
                // "søgnu" and then "soegnu"; this value is used as both the CSS class and the
                // element id.
                string sectionId = navigationItem.Title?.Replace(" ", "").ToLowerInvariant().Replace("ø", "oe");

                // Sequence numbers are fixed literals per call site, and each branch below uses
                // its own range so the renderer can diff the two kinds of link apart.
                builder.OpenElement(0, "section");
                builder.AddAttribute(1, "class", "pattern-background " + sectionId);
                builder.AddAttribute(2, "id", sectionId);

                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "homesec__inner");

                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "homesec__left");
                builder.OpenComponent<HeaderBlock>(7);
                builder.AddAttribute(8, "IconName", navigationItem.Icon);
                builder.AddAttribute(9, "IconSize", "");
                builder.AddAttribute(10, "Title", navigationItem.Title);
                builder.AddAttribute(11, "Class", "homesec__left-icon");
                builder.CloseComponent();
                builder.CloseElement();

                var childItems = menuNavigationItems.Where(n => n.ParentId == navigationItem.ID).ToList();

                if (childItems.Any())
                {
                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "homesec__right");

                    foreach (var childItem in childItems)
                    {
                        builder.OpenElement(14, "div");
                        builder.AddAttribute(15, "class", "homesec__box");

                        // A BA item whose URL lacks "https" gets the handler;
                        // SetupBAUserAccessAsync clears the URL to "" for users with access, which
                        // makes this test true.
                        if (BAnavigationItenIdSP.Any() && BAnavigationItenIdSP.Contains(childItem.ID) && !childItem.Url.Contains("https"))
                        {
                            builder.OpenElement(16, "a");
                            builder.AddAttribute(17, "href", "javascript:void(0)");
                            builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, gotoBA));
                            RenderBoxContent(builder, childItem);
                            builder.CloseElement();
                        }
                        else
                        {
                            // Only URLs containing "https" open in a new tab; all others get an
                            // empty target.
                            string target = childItem.Url != null && childItem.Url.Contains("https") ? "_blank" : string.Empty;

                            builder.OpenElement(19, "a");
                            builder.AddAttribute(20, "href", childItem.Url);
                            builder.AddAttribute(21, "target", target);
                            RenderBoxContent(builder, childItem);
                            builder.CloseElement();
                        }

                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Writes an icon span (classes "fas", the item's icon, "fa-4x"), a newline, and a title
        /// span into the caller's open anchor; numbers 30–38 stay clear of the caller's range.
        /// </summary>
        private void RenderBoxContent(RenderTreeBuilder builder, MenuNavigationItem item)
        {
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "homesec__box-inner");

            builder.OpenElement(32, "span");
            builder.AddAttribute(33, "class", "fas " + item.Icon + " fa-4x homesec__box-icon");
            builder.AddAttribute(34, "aria-hidden", "true");
            builder.CloseElement();

            builder.AddMarkupContent(35, "\n");

            builder.OpenElement(36, "span");
            builder.AddAttribute(37, "class", "homesec__box-title");
            builder.AddContent(38, !string.IsNullOrEmpty(item.Title) ? item.Title : "");
            builder.CloseElement();

            builder.CloseElement();
        }

        private async Task SetupBADataAsync()
        {
            // Overwrites any earlier settings; later steps read keys from this table.
            settings = await settingClient.GetSettings();

            if (settings["BAcustomerName"] != null)
            {
                BAcustomerName = settings["BAcustomerName"].ToString();
            }

            //hide heading with BAportal navigation itens if id in setting is empty
            var idList = settings["BAnavigationItenIdSP"]?.ToString();

            // A missing key yields null through the null-conditional, leaving the BA ID list
            // empty.
            if (idList == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(idList))
            {
                return;
            }

            // For example "12;abc;15" gives the IDs 12 and 15; entries that fail to parse are
            // skipped.
            string[] idArray = idList.Split(';');
            if (idArray.Length < 0)
            {
                return;
            }

            foreach (var listItem in idArray)
            {
                int id = 0;

                bool success = int.TryParse(listItem, out id);

                if (success)
                {
                    BAnavigationItenIdSP.Add(id);
                }
            }
        }

        private async Task SetupKFDataAsync(EgUserContainer egUserContainer, List<MenuNavigationItem> menuNavigationItems)
        {
            // Only the exact string "true" enables this step; any other value or a missing key
            // disables it.
            hasKeepFokus = settings["hasKeepFokus"]?.ToString() == "true";

            if (!hasKeepFokus)
                return;


            var idList = settings["KFnavigationItemIdSP"]?.ToString();


            if (idList == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(idList))
            {
                return;
            }


            // Same format as the BA list: semicolon-separated integers, unparsable entries
            // dropped.
            string[] idArray = idList.Split(';');

            if (idArray.Length < 1)
            {
                return;
            }

            foreach (var listItem in idArray)
            {
                int id = 0;

                bool success = int.TryParse(listItem, out id);

                if (success)
                {
                    KFnavigationItemIdSP.Add(id);
                }
            }

            if (KFnavigationItemIdSP.Any())
            {
                // Only the first item whose ID is in the list has its "{user_key}" placeholder
                // filled.
                var kFforbrugNavItem = menuNavigationItems.Where(ni => KFnavigationItemIdSP.Contains(ni.ID)).FirstOrDefault();
                if (kFforbrugNavItem != null)
                {
                    // An empty or whitespace key removes every item in the list instead of leaving
                    // an unfilled placeholder.
                    userKeyKF = await keepFokusClient.GetUserkey(egUserContainer);

                    if (!string.IsNullOrWhiteSpace(userKeyKF))
                    {
                        kFforbrugNavItem.Url = kFforbrugNavItem.Url.Replace("{user_key}", userKeyKF);
                    }
                    else
                    {
                        menuNavigationItems.RemoveAll(item => KFnavigationItemIdSP.Contains(item.ID));
                    }
                }
            }
            StateHasChanged();
        }

        protected override async Task OnInitializedAsync()
        {
            // Must run first: it loads the settings used by the KF step and the customer name
            // checked by the access step.
            await SetupBADataAsync();

            EgUserContainer egUserContainer = await tenantClient.GetCurrentEGUserAsync(false);

            // Without a user the item list stays empty and the page renders nothing.
            if (egUserContainer == null)
                return;

            menuNavigationItems = await navigationClient.GetNavigationAsync(egUserContainer.UserGroups.ToArray(), "Main navigation");

            // The laundry and consumption steps match items by their raw titles, then replace
            // those titles with translated text.
            await SetupLaundryBookingsAsync(menuNavigationItems, egUserContainer);

            SetupConsumptionItems(menuNavigationItems, egUserContainer);

            //hide heading with BAportal navigation itens if user has no access
            await SetupBAUserAccessAsync(menuNavigationItems, egUserContainer);

            await SetupKFDataAsync(egUserContainer, menuNavigationItems);
        }

        private async Task SetupBAUserAccessAsync(List<MenuNavigationItem> menuNavigationItems, EgUserContainer egUserContainer)
        {
            if (String.IsNullOrWhiteSpace(BAcustomerName))
            {
                return;
            }

            // A non-numeric InternetNo ends the step with userHasAccessToBA still false, so BA
            // items stay in the list and gotoBA does nothing.
            bool success = int.TryParse(egUserContainer.InternetNo, out userInteressentNr);
            if (!success)
            {
                return;
            }

            string link = EncryptionHelper.GetLink(userInteressentNr);
            // Relative path built from the customer name and the encrypted link; the server's
            // answer for it decides access.
            var userLink = "/ba/" + BAcustomerName + "/mitforbrug?" + link;

            userHasAccessToBA = await tenantClient.HasAccessToBA(userLink);

            MenuNavigationItem menuItemBAportal = menuNavigationItems.Where(ni => BAnavigationItenIdSP.Contains(ni.ID)).FirstOrDefault();

            // Without access, BA items are removed unless the first matching item's URL contains
            // "https", in which case they stay as ordinary links.
            if (!userHasAccessToBA && BAnavigationItenIdSP.Any())
            {
                if (menuItemBAportal != null && !menuItemBAportal.Url.Contains("https"))
                {
                    menuNavigationItems.RemoveAll(item => BAnavigationItenIdSP.Contains(item.ID));
                }
            }
            else
            {
                //User has access
                menuItemBAportal = menuNavigationItems.Where(ni => BAnavigationItenIdSP.Contains(ni.ID)).FirstOrDefault();

                if (menuItemBAportal != null)
                {
                    // Clearing the URL makes the render check choose the click handler, so the
                    // real target is built only in gotoBA.
                    menuItemBAportal.Url = "";
                }
            }
            StateHasChanged();
        }

        private void SetupConsumptionItems(List<MenuNavigationItem> menuNavigationItems, EgUserContainer egUserContainer)
        {
            // Matches the untranslated titles that mark consumption items; the titles are
            // overwritten below.
            var consumptionEnabled = menuNavigationItems.Any(i => i.Title == "forbrugsso" || i.Title == "KFforbrugsso");

            if (!consumptionEnabled)
                return;

            // Takes the first "forbrugsso" item's URL and fills the "[PASSWORD]" and "[INTNO]"
            // placeholders from the user; if only "KFforbrugsso" exists, this is null.
            var consumptionssoLink = menuNavigationItems.FirstOrDefault(x => x.Title == "forbrugsso")?.Url
                .Replace("[PASSWORD]", egUserContainer.PasswordEnc)
                .Replace("[INTNO]", egUserContainer.InternetNo);

            var consumptionItems = menuNavigationItems.Where(w => w.Title == "forbrugsso" || w.Title == "KFforbrugsso").ToList();

            consumptionItems.ForEach(s =>
            {
                // Every "forbrugsso" item gets the same filled URL and a translated title.
                if (s.Title == "forbrugsso")
                {
                    s.Url = consumptionssoLink;
                    s.Title = CurrentLanguageHashtable["CONSUMPTIONSSO"].ToString();
                }

                // "KFforbrugsso" items keep their URL; only the title is translated.
                if (s.Title == "KFforbrugsso")
                {
                    s.Title = CurrentLanguageHashtable["KFCONSUMPTIONSSO"].ToString();
                }

            });


            StateHasChanged();
        }

        private async Task SetupLaundryBookingsAsync(List<MenuNavigationItem> menuNavigationItems, EgUserContainer egUserContainer)
        {
            // Runs only when an item with the raw title "vasketidsso" exists, which avoids the
            // laundry service call otherwise.
            var vasketidEnabled = menuNavigationItems.Any(i => i.Title == "vasketidsso");

            if (!vasketidEnabled)
                return;

            var laundryServiceBaseInfo = await tenantClient.GetNortecLaundryBookingsAndLink(egUserContainer);

            // A usable link sets every matching item's URL and translated title; a missing or
            // empty link removes those items instead.
            if (laundryServiceBaseInfo.link != null && !String.IsNullOrEmpty(laundryServiceBaseInfo.link.Link))
            {
                var vasketidItems = menuNavigationItems.Where(w => w.Title == "vasketidsso").ToList();

                vasketidItems.ForEach(s =>
                {
                    s.Url = laundryServiceBaseInfo.link.Link;
                    s.Title = CurrentLanguageHashtable["BOOKWASHINGTIME"].ToString();
                });
            }

            else
            {
                menuNavigationItems.RemoveAll(item => item.Title == "vasketidsso");
            }
            StateHasChanged();
        }

        private async Task gotoBA()
        {
            // Both guards mirror the setup step: no access, no parsed number or no customer name
            // means the click does nothing.
            if (!userHasAccessToBA)
            {
                return;
            }
            if (userInteressentNr == 0 || string.IsNullOrWhiteSpace(BAcustomerName))
            {
                return;
            }

            string link = EncryptionHelper.GetLink(userInteressentNr);

            // The external address is built from the customer name plus the same encrypted link
            // used for the access check.
            string url = "https://" + BAcustomerName + ".mitforbrug.batechnic.dk/Login/ExternalAccess?" + link;
            // Calls the browser's window.open through JS interop with target "_blank".
            await jsRuntime.InvokeVoidAsync("open", url, "_blank");
        }
    }
}
