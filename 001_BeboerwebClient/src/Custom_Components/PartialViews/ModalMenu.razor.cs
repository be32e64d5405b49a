/*
 * Drives the drawer menu. On initialization it loads the current user's groups, fetches the "Main
 * navigation" items for those groups and keeps the top-level items for display. Clicks toggle the
 * drawer flag held in the cascaded layout view model.
 */
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Models;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.Eltevia;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Beboerweb.Client.Custom_Components.PartialViews
{
    public partial class ModalMenu : LanguageSettingsComponent
    {
        [CascadingParameter]
        public MainLayoutViewModel viewModel { get; set; }

        [Inject] private NavigationClient navigationClient { get; set; }
        [Inject] private NavigationManager navigationManager { get; set; }
        [Inject] private TenantClient tenantClient { get; set; }

        public List<MenuNavigationItem> menuNavigationItems = new List<MenuNavigationItem>();
        public List<MenuNavigationItem> filteredNavigationsItems = new List<MenuNavigationItem>();
        Beboerweb.Shared.Models.NemLeje.EgUserContainer egusercontainer = new Beboerweb.Shared.Models.NemLeje.EgUserContainer();
        public bool showExpanded = false;

        private void ButtonClicked()
        {
            // The drawer flag lives on the shared view model, so the layout must be told to
            // re-render before the change shows.
            viewModel.DrawerOpened = !viewModel.DrawerOpened;
            viewModel.MainLayoutStateHasChanged();
        }

        private void RouteClicked(string url)
        {
            // Passing true for forceLoad reloads the whole page at the target instead of routing
            // inside the running app; the drawer is then toggled.
            navigationManager.NavigateTo(url, true);
            ButtonClicked();
        }

        protected override async Task OnInitializedAsync()
        {
            egusercontainer = await tenantClient.GetCurrentEGUserAsync(false);
            if (egusercontainer != null && egusercontainer.UserGroups != null)
            {
                menuNavigationItems
                    = await navigationClient.GetNavigationAsync(
                        egusercontainer.UserGroups.ToArray(),
                        "Main navigation");

                // Top-level items are those whose ParentId is 0.
                filteredNavigationsItems = menuNavigationItems
                    .Where(n => n.ParentId == 0)
                    .ToList();

                //Boligsøgning umodereret
                if (filteredNavigationsItems.Any() &&
                    filteredNavigationsItems.Count() == 1 &&
                    filteredNavigationsItems.FirstOrDefault().Title.Contains("Boligsøgning"))
                {
                    // ToList runs before the assignment, so the lambda still sees the single
                    // top-level item. For example, a lone item with ID 5 is replaced by every item
                    // whose ParentId is 5.
                    filteredNavigationsItems = menuNavigationItems
                    .Where(x => x.ParentId == filteredNavigationsItems.FirstOrDefault()?.ID)
                    .ToList();

                    // Marks that the list now shows child items rather than top-level ones.
                    showExpanded = true;
                }

                StateHasChanged();
            }
        }

        private async void LogOff()
        {
            await tenantClient.LogOffUser();
            navigationManager.NavigateTo("/Login", false);
        }
    }
}
