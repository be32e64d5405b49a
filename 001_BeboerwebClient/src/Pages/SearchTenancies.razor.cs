/*
 * A Blazor page where a tenant filters tenancies, pages through the results or sees them on a map,
 * opens details and adds tenancies to or removes them from a wishlist. Each filter handler flips
 * an option's flag, updates that filter's list of codes on searchFormObject and calls search.
 * search reads checkbox state from the page through script, resets paging, fetches one page and,
 * when there are matches, fetches the full unpaged result used for wishlist counts and map
 * markers. OnInitializedAsync sets defaults, loads options, settings and membership, registers
 * this component with script and runs a first search. Script calls back through HandleClick to
 * show an info card, and Dispose releases the component reference.
 */
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Beboerweb.Client.Pages
{
    [Route("/searchtenancies")]
    [Route("/soeg-bolig")]
    public partial class SearchTenancies : LanguageSettingsComponent
    {
        /// <summary>
        /// Filter choices for the form, replaced in OnInitializedAsync by what tenantClient
        /// returns.
        /// </summary>
        TenancySearchOptions tenancySearchOptions = new TenancySearchOptions();

        /// <summary>
        /// Set once OnInitializedAsync has loaded the options and created the form's lists.
        /// </summary>
        bool formOptionsLoaded = false;
        /// <summary>
        /// Both flags are copied into searchFormObject on every search by fillSearchForm; addall is
        /// true only while searchAddAll runs.
        /// </summary>
        bool availonly = false;
        bool addall = false;

        /// <summary>
        /// Selected codes per filter. After each toggle the matching searchFormObject field is
        /// pointed at the list, so the form and the list stay the same object.
        /// </summary>
        List<string> areasSelected = new List<string>();
        List<string> petOptionsSelected = new List<string>();
        List<string> municipalitiesSelected = new List<string>();
        List<string> citiesSelected = new List<string>();
        List<string> roomsSelected = new List<string>();

        /// <summary>
        /// True from the start of search until its results arrive.
        /// </summary>
        bool loadingResults = false;

        /// <summary>
        /// searchResult holds the current page. searchResultAll holds every match, but it is
        /// fetched only when Count &gt; 0, so after a search with no matches it still holds the
        /// previous search's data.
        /// </summary>
        TenancySearchResult searchResult = new TenancySearchResult();
        TenancySearchResult searchResultAll = new TenancySearchResult();
        TenancySearchFormObject searchFormObject = new TenancySearchFormObject();
        List<TenancyDetailsResult> detailsList = new List<TenancyDetailsResult>();

        /// <summary>
        /// Chooses between the list view and the map view; set by toggleMap.
        /// </summary>
        bool showMap = false;
        string selectedArea = "";
        string selectedPet = "";
        string selectedMunicipality = "";
        string selectedCity = "";
        string selectedRoom = "";

        /// <summary>
        /// canwishAmount and onwishlistAmount are counted from searchResultAll in search and feed
        /// addallText.
        /// </summary>
        int petsvalue = 0;
        int canwishAmount = 0;
        int onwishlistAmount = 0;

        [Inject] private ITenantSettingsClient settingClient { get; set; }
        [Inject] private IMatToaster Toaster { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private WishlistOfferlistClient wishlistClient { get; set; }
        [Inject] private TenanciesClient tenanciesClient { get; set; }

        [Inject] private TenantClient tenantClient { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }
        /// <summary>
        /// Read once from tenantClient during OnInitializedAsync.
        /// </summary>
        bool isActiveMember = false;

        /// <summary>
        /// Turned on only by the setting below; stays false if the settings or the key are missing.
        /// </summary>
        bool showDepartmentNo = false;

        /// <summary>
        /// Created in OnInitializedAsync and disposed in Dispose.
        /// </summary>
        DotNetObjectReference<SearchTenancies> dotNetHelper;

        protected override async Task OnInitializedAsync()
        {
            // Fixed properties
            searchFormObject.rentmax = 6000;
            // Defaults for the first search. A page size of 20 is the list-view size, which
            // toggleMap restores when the map is closed.
            searchFormObject.sqmmin = 20;
            searchFormObject.numberofobjects = 20;
            searchFormObject.pageno = 0;
            searchFormObject.petsvalue = 0;
            // Gives the results area an empty list before the first search returns.
            searchResult.Tenancies = new List<TenancyNemlejeBase>();
            tenancySearchOptions = await tenantClient.getTenancySearchOptions();

            isActiveMember = await tenantClient.IsUserActiveMember().ConfigureAwait(false);

            Hashtable settings = await settingClient.GetSettings();
            if (settings != null && settings["showDepartmentNo"] != null)
            {
                // Only the exact text "true" turns this on; any other text leaves it false.
                showDepartmentNo = settings["showDepartmentNo"].ToString() == "true";
            }

            // The server's maximum rent replaces 6000 only when it is positive. For example, Max 0
            // keeps 6000.
            if (tenancySearchOptions.rent != null && tenancySearchOptions.rent.Max > 0)
            {
                searchFormObject.rentmax = tenancySearchOptions.rent.Max;
            }

            // Every filter field starts as an empty list, so the first search sends empty filters
            // rather than null.
            searchFormObject.areas = new List<string>();
            searchFormObject.petOptions = new List<string>();
            searchFormObject.municipalities = new List<string>();
            searchFormObject.cities = new List<string>();
            searchFormObject.rooms = new List<string>();
            searchFormObject.tenancytypes = new List<string>();
            searchFormObject.premistypes = new List<string>();
            searchFormObject.apartmenttypes = new List<string>();
            // The render happens before the script calls below.
            formOptionsLoaded = true;
            StateHasChanged();

            // Gives script a handle to this component so it can call HandleClick.
            // Released in Dispose when the page is left.
            dotNetHelper = DotNetObjectReference.Create(this);
            await JSRuntime.InvokeVoidAsync("GLOBAL.SetDotnetReference", dotNetHelper);

            // First search, run with the defaults above.
            await search();
        }

        /// <summary>
        /// Changes the room selected.
        /// </summary>
        /// <param name="room">The room.</param>
        private async void roomSelected(roomOption room)
        {
            // Flips the flag, then adds or removes the code. For example, clicking room code 3
            // twice first adds "3" and then drops every "3" from the list.
            room.selected = !room.selected;
            if (room.selected)
            {
                roomsSelected.Add(room.Code.ToString());
            }
            else
            {
                roomsSelected = roomsSelected.Where(x => x != room.Code.ToString()).ToList();
            }
            // The list is reassigned because the removal branch builds a new list.
            searchFormObject.rooms = roomsSelected;
            await search();

        }

        /// <summary>
        /// Changes the area selected.
        /// </summary>
        /// <param name="area">The area.</param>
        private async void areaSelected(areaOption area)
        {
            // Same toggle pattern as roomSelected, keyed on the region number.
            area.areaSelected = !area.areaSelected;
            if (area.areaSelected)
            {
                areasSelected.Add(area.RegionNo.ToString());
            }
            else
            {
                areasSelected = areasSelected.Where(x => x != area.RegionNo.ToString()).ToList();
            }
            searchFormObject.areas = areasSelected;
            await search();
        }

        /// <summary>
        /// Pets the option selected.
        /// </summary>
        /// <param name="po">The po.</param>
        private async void petOptionSelected(PetOption po)
        {
            // Same toggle pattern, keyed on the pet option id.
            po.petOptionSelected = !po.petOptionSelected;
            if (po.petOptionSelected == true)
            {
                petOptionsSelected.Add(po.Id.ToString());
            }
            else
            {
                petOptionsSelected = petOptionsSelected.Where(x => x != po.Id.ToString()).ToList();

            }
            searchFormObject.petOptions = petOptionsSelected;
            await search();

        }

        /// <summary>
        /// Municipalities the selected.
        /// </summary>
        /// <param name="municipality">The municipality.</param>
        private async void municipalitySelected(municipalityOption municipality)
        {
            // Same toggle pattern, keyed on the municipality number.
            municipality.municipalitySelected = !municipality.municipalitySelected;
            if (municipality.municipalitySelected)
            {
                municipalitiesSelected.Add(municipality.Number.ToString());
            }
            else
            {
                municipalitiesSelected = municipalitiesSelected.Where(x => x != municipality.Number.ToString()).ToList();
            }
            searchFormObject.municipalities = municipalitiesSelected;
            await search();

        }

        /// <summary>
        /// Cities the selected.
        /// </summary>
        /// <param name="city">The city.</param>
        private async void citySelected(cityOption city)

        {
            // Same toggle pattern, but keyed on the city name rather than a number.
            city.citySelected = !city.citySelected;
            if (city.citySelected)
            {
                citiesSelected.Add(city.cityName);
            }
            else
            {
                citiesSelected = citiesSelected.Where(x => x != city.cityName).ToList();
            }
            searchFormObject.cities = citiesSelected;
            await search();
        }


        /// <summary>
        /// Searches to add all results.
        /// </summary>
        private async void searchAddAll()
        {
            // fillSearchForm sends addall with both searches below. It is cleared only after the
            // second search, so both requests carry true.
            addall = true;
            dialogIsOpen = false;

            // The toast stays up for 10 seconds, twice the ShowToast default.
            ShowToast(CurrentLanguageHashtable["ADDINGTOWISHLIST"].ToString(), "", MatToastType.Success, 10000);

            await search();
            await Task.Delay(500);
            await search();

            addall = false;
            StateHasChanged();
        }

        /// <summary>
        /// Loads the next.
        /// </summary>
        /// <param name="isright">Should navigate to the next page or to the previous.</param>
        private async Task loadNext(Boolean isright)
        {
            // Scrolls to the results before the new page loads.
            await JSRuntime.InvokeVoidAsync("BlazorScrollToId", "search-results-section", false).ConfigureAwait(false);

            if (isright)
            {
                // Steps the page number one either way. The server's currentPage then overwrites
                // it; for example, moving right from page 2 requests 3 and stores whatever page
                // the server reports.
                searchFormObject.pageno = searchFormObject.pageno + 1;
            }
            else
            {
                searchFormObject.pageno = searchFormObject.pageno - 1;
            }

            // Bypasses search, so the filters are not reread, paging is not reset, and
            // searchResultAll and the wishlist counts stay as they were.
            TenancySearchResult tenancySearchResultNext = await tenanciesClient.searchTenancies(searchFormObject).ConfigureAwait(false);
            searchFormObject.showmore = tenancySearchResultNext.morepages;
            searchFormObject.pageno = tenancySearchResultNext.currentPage;
            searchFormObject.totaltenancies = tenancySearchResultNext.Count;

            // Only the tenancy list is replaced; Count and the other fields of searchResult keep
            // their values from the last search.
            searchResult.Tenancies = tenancySearchResultNext.Tenancies;
            StateHasChanged();
        }

        /// <summary>
        /// Shows the detail.
        /// </summary>
        /// <param name="t">The TenancyBase object.</param>
        private async void showDetail(TenancyNemlejeBase t)
        {
            // Works as a toggle: the first call fetches the details, the next clears them so they
            // are fetched again when reopened.
            if (t.Details == null)
            {
                t.Details = await tenanciesClient.getTenancyDetail(t.CompanyNo, t.DepartmentNo, t.TenancyNo);
            }
            else
            {
                t.Details = null;
            }
            StateHasChanged();
        }

        /// <summary>
        /// Adds one tenancy to the wishlist, or deletes a tenancy from the wishlist.
        /// </summary>
        /// <param name="t">TenancyBase object. It holds information about the tenancy.</param>
        /// <param name="addto">Bool (should the action be carried out or not)</param>
        private async void wishlistAction(TenancyNemlejeBase t, bool addto)
        {
            // The toast appears before the server call, so it shows even if that call fails.
            if (addto)
            {
                ShowToast(CurrentLanguageHashtable["ADDINGTOWISHLIST"].ToString() + " " + t.Address + " " + t.ZipCity, "", MatToastType.Success);
            }
            else
            {
                ShowToast(CurrentLanguageHashtable["DELETING"].ToString() + " " + t.Address + " " + t.ZipCity, "", MatToastType.Danger);
            }

            await wishlistClient.addOrRemoveFromWishList(t, addto).ConfigureAwait(false);
            // Sets the card's status at once, on the map card (a copy from script) too. The search
            // below then replaces the whole result list.
            searchResult.Tenancies.Where(x => x.TenancyNo == t.TenancyNo).Append(t).ToList().ForEach(s =>
            {
                // Removing sets WishListStatus to null and UserStatus to "canwish".
                s.WishListStatus = addto ? "onwishlist" : null;
                s.UserStatus = addto ? "onwishlist" : "canwish";
            });
            // Reloads the results so the counts and statuses come from the server.
            await search();

            StateHasChanged();
        }

        /// <summary>
        /// Fills the search form object.
        /// </summary>

        private async Task fillSearchForm()
        {

            // Checkbox groups are read by name and the pets box by element id through script
            // functions on the page, so these inputs must already be rendered.
            searchFormObject.tenancytypes = await GetAllSelectionsCheckbox("tenancytypes");
            searchFormObject.premistypes = await GetAllSelectionsCheckbox("premistypes");
            searchFormObject.apartmenttypes = await GetAllSelectionsCheckbox("apartmenttypes");
            bool pt_pets = await GetSelectionById("pt_pets");
            // The pets checkbox sets petsvalue to 1 or 0, replacing the 0 set at init.
            searchFormObject.petsvalue = pt_pets ? 1 : 0;
            searchFormObject.addall = addall;
            searchFormObject.availonly = availonly;
            // Every new search restarts at page 0 with no total, until the server's reply fills
            // these fields in.
            searchFormObject.pageno = 0;
            searchFormObject.totaltenancies = 0;
            searchFormObject.showmore = false;
        }

        /// <summary>
        /// Search tenancies for avaliable options.
        /// </summary>
        private async Task search()
        {
            // Shows the loading state first, then waits 500 ms before reading the form.
            loadingResults = true;
            StateHasChanged();
            await Task.Delay(500);
            await fillSearchForm().ConfigureAwait(false);
            // The returned page replaces searchResult; its paging values are then copied back into
            // the form.
            searchResult = await tenanciesClient.searchTenancies(searchFormObject).ConfigureAwait(false);
            searchFormObject.showmore = searchResult.morepages;
            searchFormObject.pageno = searchResult.currentPage;
            searchFormObject.totaltenancies = searchResult.Count;

            // With no matches the full fetch is skipped, and the counts and addallText keep their
            // earlier values.
            if (searchResult.Count > 0)
            {
                searchResultAll = await tenanciesClient.searchTenanciesAllResults(searchFormObject).ConfigureAwait(false);
                // For example, with 10 matches, 6 marked "canwish" and 3 "onwishlist", the text
                // reports 10 found, 6 that can be applied for and 3 already applied for.
                canwishAmount = searchResultAll.Tenancies.Where(t => t.UserStatus == "canwish").Count();
                onwishlistAmount = searchResultAll.Tenancies.Where(t => t.UserStatus == "onwishlist").Count();
                addallText = "Din søgning fandt " + searchResult.Count.ToString() + " bolig(er). Der er " + canwishAmount.ToString() + " du kan søge og " + onwishlistAmount.ToString() + " du allerede søger";


            }
            loadingResults = false;
            StateHasChanged();

            // Hands the match count to the page's animateNumber script for the "tenanciesResults"
            // element.
            await JSRuntime.InvokeVoidAsync("animateNumber", "tenanciesResults", searchResult.Count);

            // Markers are redrawn only while the map is shown.
            if (showMap)
            {
                createMarkers();
            }

        }

        /// <summary>
        /// Switches toogle list / map
        /// </summary>

        async void toggleMap(bool initMap)
        {
            // Opening the map starts the map script centred on the default centre from the
            // options, then searches again.
            showMap = initMap;
            if (showMap)
            {
                await JSRuntime.InvokeVoidAsync("initializeGoogleMaps", "google-maps-search", tenancySearchOptions.defaultmapcenter);
                // Asks for every match in one page. For example, 137 matches give a page size of
                // 137. With no matches, 999 is used. The markers come from the full result (see
                // createMarkers), so filters changed while the map is open still get every marker.
                searchFormObject.numberofobjects = searchResult != null && searchResult.Count > 0 ? searchResult.Count : 999;
                await search();
            }
            else
            {
                // Closing the map goes back to 20 per page and searches again.
                searchFormObject.numberofobjects = 20;
                await search();
            }
            StateHasChanged();
        }

        /// <summary>
        /// Called from search only while showMap is true.
        /// </summary>
        async void createMarkers()
        {
            // The full, unpaged result of the same search, fetched by search() when there are
            // matches, so the page size of an earlier search cannot leave markers out.
            await JSRuntime.InvokeVoidAsync("createMarkers", searchResult.Count > 0 ? searchResultAll.Tenancies : searchResult.Tenancies);
        }

        /// <summary>
        /// Handles the address change.
        /// </summary>
        /// <param name="newText">The new text.</param>
        async void addressChange(String newText)
        {
            // Skips the search when the text is exactly one character long. For example, "" and
            // "Ab" search, "A" does not.
            searchFormObject.addressSearch = newText;
            if (searchFormObject.addressSearch.Length != 1)
            {
                await search();
            }
        }

        /// <summary>
        /// Gets the get all selections checkbox.
        /// </summary>
        /// <param name="name">The name.</param>
        public async Task<List<string>> GetAllSelectionsCheckbox(string name)
        {
            // Returns the list that the getSelectedValuesByName script function gives for that
            // input name.
            return await JSRuntime.InvokeAsync<List<string>>("getSelectedValuesByName", name);
        }

        /// <summary>
        /// Gets the selection by id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public async Task<bool> GetSelectionById(string id)
        {
            // Returns the boolean that the getSelectedValueById script function gives for that
            // element id.
            return await JSRuntime.InvokeAsync<bool>("getSelectedValueById", id);
        }
        #region Dialog

        /// <summary>
        /// Opens the dialog
        /// </summary>
        public void OpenDialog()
        {
            // Opens the add-all dialog; searchAddAll and CancelDialog close it.
            dialogIsOpen = true;
        }
        private bool dialogIsOpen;
        /// <summary>
        /// Filled in by search when it finds matches.
        /// </summary>
        private string addallText = "";

        /// <summary>
        /// Cancels the dialog
        /// </summary>
        public void CancelDialog()
        {
            dialogIsOpen = false;
        }
        #endregion


        #region ToastSetupFunc

        /// <summary>
        /// Shows the toast message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="_className">Name of the class.</param>
        /// <param name="type">The type.</param>
        /// <param name="dur">The dur.</param>
        public void ShowToast(string message, string _className, MatToastType type, int dur = 5000)
        {
            // Duration and class are set on the toaster's configuration before each Add. For
            // example, _className "x" gives the class "custom-mattoaster x".
            Toaster.Configuration.VisibleStateDuration = dur;
            Toaster.Configuration.Class = !string.IsNullOrEmpty(_className) ? "custom-mattoaster " + _className : "custom-mattoaster";
            Toaster.Add(message, type);
        }


        #endregion

        #region InfoCard
        /// <summary>
        /// Info card for a tenancy clicked on the map: showcard shows it and oneTen holds its data.
        /// </summary>
        public bool showcard { get; set; } = false;
        TenancyNemlejeBase oneTen = new TenancyNemlejeBase();
        /// <summary>
        /// Hides the card and drops its tenancy.
        /// </summary>
        public void CloseCard()
        {
            showcard = false;
            oneTen = null;
        }

        /// <summary>
        /// Handles the click.
        /// </summary>
        /// <param name="tenancy">The tenancy.</param>
        [JSInvokable("HandleClick")]
        public async Task HandleClick(TenancyNemlejeBase tenancy)
        {
            // Called from script with the clicked tenancy. After a 10 ms delay it stores the
            // tenancy, shows the card and re-renders.
            await Task.Delay(10);
            oneTen = tenancy;
            showcard = true;
            StateHasChanged();

        }
        #endregion

        /// <summary>
        /// Releases the handle that script holds to this page.
        /// </summary>
        public override void Dispose()
        {
            // Releases the reference before the base class disposes.
            dotNetHelper?.Dispose();
            base.Dispose();
        }

        #region Themes
        /// <summary>
        /// Button themes whose primary colours come from CSS variables.
        /// </summary>
        MatTheme searchThemeBtnBlue = new MatTheme()
        {
            Primary = "var(--color-blue29);",
            OnPrimary = "white"
        };
        MatTheme searchThemeBtnGreen = new MatTheme()
        {
            Primary = "var(--color-green);",
            OnPrimary = "white"
        };
        MatTheme searchThemeBtnRed = new MatTheme()
        {
            Primary = "var(--color-red);",
            OnPrimary = "white"
        };
        MatTheme searchThemeBtnWhite = new MatTheme()
        {
            Primary = "var(--color-white);",
            OnPrimary = "black"
        };
        #endregion
    }
}
