/*
 * Drives a tenant wishlist page that reads tenant settings, loads the signed-in user's member data
 * and acts on individual wishes. Start-up fetches the priority threshold and the wait-list
 * visibility flag, then loads the current user and, only when that user has a PasswordEnc value,
 * the member container. Removing a wish is two-step: a call without doRemove flips the wish's
 * confirmation flag, and a call with doRemove deletes it through the wishlist service, reloads the
 * member and shows a success toast. Tenancy details toggle per wish between fetched and cleared.
 */
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Beboerweb.Client.Custom_Components.Language;
using Beboerweb.Client.Shared;

namespace Beboerweb.Client.Pages
{

    [Route("/wishlist")]
    [Route("/oenskeliste")]
    public partial class Wishlist : LanguageSettingsComponent
    {


        /// <summary>
        /// Starts as an empty container so the page has a non-null member before loading finishes
        /// or when no member is fetched.
        /// </summary>
        private MemberContainer member = new MemberContainer();
        private EgUserContainer egusercontainer = new EgUserContainer();


        [Inject] private ITenantSettingsClient settingClient { get; set; }

        private MatTheme wishlistThemeBtnRed = new MatTheme()
        {
            Primary = "var(--color-red);",
            OnPrimary = "white",

        };

        private MatTheme wishlistThemeBtnGreen = new MatTheme()
        {
            Primary = "var(--color-green);",
            OnPrimary = "white",

        };
        private MatTheme wishlistThemeBtnBlue = new MatTheme()
        {
            Primary = "var(--color-blue29);",
            OnPrimary = "white",

        };

        [Inject] private IMatToaster Toaster { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }
        [Inject] private WishlistOfferlistClient wishlistClient { get; set; }
        [Inject] private TenanciesClient tenanciesClient { get; set; }
        [Inject] private TenantClient tenantClient { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }

        private bool loaded = false;
        /// <summary>
        /// Stays 0 when the setting is missing, blank or not a whole number.
        /// </summary>
        private int priorityActiveThreshold;
        private bool hideWaitListNumber;

        protected override async Task OnInitializedAsync()
        {
            var setting = await settingClient.GetSettings();

            if (setting != null && setting["priorityActiveThreshold"] != null && !string.IsNullOrWhiteSpace(setting["priorityActiveThreshold"].ToString()))
            {
                // "3" gives 3; a value like "abc" throws inside Convert, is caught, and leaves the
                // threshold at 0.
                try { priorityActiveThreshold = Convert.ToInt32(setting["priorityActiveThreshold"].ToString()); }
                catch (Exception e) { }
            }
            //Switch to control wether wishlist should be able to display waitinglist number
            if (setting != null && setting["HideWaitListNumber"] != null)
            {
                // Only the exact string "true" sets the flag; "True" or "1" leave it false.
                hideWaitListNumber = ((setting["HideWaitListNumber"].ToString() == "true") ? true : false);
            }


            egusercontainer = await tenantClient.GetCurrentEGUserAsync();
            // Without a user or PasswordEnc the member keeps its empty initial container.
            if (egusercontainer != null && egusercontainer.PasswordEnc != null)
            {
                member = await tenantClient.GetEGUserMemberContainer();
            }

            // Set only after every await above has finished.
            loaded = true;
            StateHasChanged();
        }

        private async Task reloadMember()
        {
            egusercontainer = await tenantClient.GetCurrentEGUserAsync();
            // Unlike start-up, fetches the member without checking PasswordEnc first.
            member = await tenantClient.GetEGUserMemberContainer();
            StateHasChanged();
        }


        private async void removeFromWishlist(EnrichedWish w, bool doRemove)
        {

            // When doRemove is false, only the wish's ConfirmRemove flag flips and no service call
            // is made.
            if (doRemove)
            {
                await wishlistClient.removeFromWishListById(w.AutoNo);
                await reloadMember();
                ShowToast($"{CurrentLanguageHashtable["DEPARTMENT"]} {w.DepartmentName} {CurrentLanguageHashtable["DEPARTMENT_SHORT"]} {w.DepartmentNo} {CurrentLanguageHashtable["HAS_BEEN_SUCCESSFULLY_REMOVED"]}", "", MatToastType.Success, 5000);

            }
            else
            {
                w.ConfirmRemove = !w.ConfirmRemove;
            }


        }
        private async void showDetail(EnrichedWish w)

        {
            // Null means collapsed, so this fetches; a non-null value collapses the details by
            // clearing them.
            if (w.tenancyDetail == null)
            {
                // Leaves a non-null placeholder during the await, so a repeat click before the
                // fetch returns clears it.
                w.tenancyDetail = new TenancyDetailsResult();
                w.tenancyDetail.Facts = new List<TenancyFact>();
                w.tenancyDetail.Tenancy = new TenancyNemlejeDetails();
                w.tenancyDetail.Tenancy.Rents = new List<TenancyRentValues>();
                w.tenancyDetail = await tenanciesClient.getTenancyWishDetail(w.CompanyNo, w.DepartmentNo, w.Room);
            } else
            {
                w.tenancyDetail = null;
            }
            
            StateHasChanged();
        }

        public void ShowToast(string message, string _className, MatToastType type, int dur = 5000)
        {
            Toaster.Configuration.VisibleStateDuration = dur;
            // An empty _className gives "custom-mattoaster"; "x" gives "custom-mattoaster x".
            Toaster.Configuration.Class = !string.IsNullOrEmpty(_className) ? "custom-mattoaster " + _className : "custom-mattoaster";
            Toaster.Add(message, type);
        }
    }
}
