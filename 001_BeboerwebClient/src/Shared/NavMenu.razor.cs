/*
 * Builds the main navigation bar from menu items fetched for the current user's groups, and
 * renders nothing until that fetch has stored a list. Only top-level items (ParentId 0) are shown,
 * normally as anchors into the home page built from each title. When the single top-level item's
 * title contains "Boligsøgning", its children are shown instead, each linking to its own URL. A
 * MyPageButton follows the items.
 */
using Beboerweb.Client.Custom_Components;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

namespace Beboerweb.Client.Shared
{
    public class NavMenu : ComponentBase
    {
        #region Dependency injection
        [Inject] private TenantClient tenantClient { get; set; }
        [Inject] private AppDataService AppData { get; set; }
        [Inject] NavigationManager navigationManager { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private NavigationClient navigationClient { get; set; }

        #endregion
        private NavLinkMatch MatchMode = NavLinkMatch.All;
        private bool collapseNavMenu = true;

        private List<MenuNavigationItem> menuNavigationItems;
        private List<MenuNavigationItem> filteredNavigationsItems;

        private string NavMenuCssClass => collapseNavMenu ? "collapse" : null;

        private EgUserContainer egusercontainer;
        private bool showExpanded;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Stays null until OnInitializedAsync stores the fetched items, and also when the
            // fetch throws, since that exception is discarded. In either case the nav is not
            // rendered.
            if (menuNavigationItems != null)
            {
                __builder.OpenElement(0, "nav");
                __builder.AddMarkupContent(1, "\r\n    ");
                __builder.OpenElement(2, "ul");
                __builder.AddAttribute(3, "class", "menu menu-bar");
                __builder.AddMarkupContent(4, "\r\n\r\n");
                // Expanded mode links each child item to its Url. Otherwise each top-level title
                // becomes an anchor on the home page.
                if (showExpanded)
                {
                    foreach (var item in filteredNavigationsItems)
                    {
                        __builder.AddContent(5, "        ");
                        __builder.OpenElement(6, "li");
                        __builder.AddMarkupContent(7, "\r\n            ");
                        __builder.OpenElement(8, "a");
                        __builder.AddAttribute(9, "href", item.Url);
                        __builder.AddAttribute(10, "class", "menu-link menu-bar-link");
                        __builder.AddContent(11, item.Title);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(12, "\r\n        ");
                        __builder.CloseElement();
                        __builder.AddMarkupContent(13, "\r\n");
                    }
                }
                else
                {
                    foreach (var item in filteredNavigationsItems)
                    {
                        // The title is lower-cased after its spaces are removed, and ø is replaced
                        // by oe: 'Søg Bolig' becomes '/#soegbolig'. A null title gives '/#'.
                        string anchor = "/#" + item.Title?.Replace(" ", "").ToLowerInvariant().Replace("ø", "oe");
                        __builder.AddContent(14, "        ");
                        __builder.OpenElement(15, "li");
                        __builder.AddMarkupContent(16, "\r\n            ");
                        __builder.OpenElement(17, "a");
                        __builder.AddAttribute(18, "href", anchor);
                        __builder.AddAttribute(19, "class", "menu-link menu-bar-link");
                        __builder.AddContent(20, item.Title);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(21, "\r\n        ");
                        __builder.CloseElement();
                        __builder.AddMarkupContent(22, "\r\n");
                    }
                }
                __builder.AddContent(23, "        ");
                __builder.OpenComponent<MyPageButton>(24);
                __builder.AddAttribute(25, "Type", "link");
                __builder.CloseComponent();
                __builder.AddMarkupContent(26, "\r\n\r\n    ");
                __builder.CloseElement();
                __builder.AddMarkupContent(27, "\r\n");
                __builder.CloseElement();
                __builder.AddMarkupContent(28, "\r\n");
            }
        }

        private void OnNavMenuClickEvent()
        {
            ToggleNavMenu();
        }

        private void ToggleNavMenu()
        {
            collapseNavMenu = !collapseNavMenu;
        }

        /// <summary>
        /// Removes the cached user container from session storage, then moves to /Login without a
        /// full reload.
        /// </summary>
        private async void logOut(MouseEventArgs e)
        {
            await sessionStorage.RemoveItemAsync("egusercontainer");
            navigationManager.NavigateTo("/Login", false);
        }

        protected override async Task OnInitializedAsync()
        {
            // Declared as a local variable, so the egusercontainer field is left unset.
            var egusercontainer = await tenantClient.GetCurrentEGUserAsync();
            try
            {
                menuNavigationItems = await navigationClient.GetNavigationAsync(egusercontainer.UserGroups.ToArray(), "Main navigation");
                filteredNavigationsItems = menuNavigationItems.Where(n => n.ParentId == 0).ToList();

                // Example: if the only top-level item has ID 7 and its title contains
                // "Boligsøgning", the list becomes every item with ParentId 7 and showExpanded
                // switches to direct links. The lambda still sees the single item, because ToList
                // finishes filtering before the variable is reassigned.
                if (filteredNavigationsItems.Any() && filteredNavigationsItems.Count() == 1 && filteredNavigationsItems.FirstOrDefault().Title.Contains("Boligsøgning"))
                {
                    filteredNavigationsItems = menuNavigationItems.Where(x => x.ParentId == filteredNavigationsItems.FirstOrDefault()?.ID).ToList();
                    showExpanded = true;
                }

                // Requests a re-render now that both lists are set. An exception anywhere in this
                // try block is discarded, with no retry.
                StateHasChanged();
            }
            catch (System.Exception)
            {
            }



        }
    }

}
