/*
 * Loads a list of function rooms for a page and refetches it with filters. On initialization it
 * fetches the current user and, only when one comes back with a non-null PasswordEnc, loads the
 * room types and an unfiltered room list and sets loaded. search clears loaded, waits half a
 * second, queries rooms using the roomType, noOfPersons and specificDate fields, then sets loaded
 * again.
 */
using MatBlazor;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using Beboerweb.Shared.Models.NemLeje;
using Beboerweb.Shared.Models;
using System.Collections.Generic;
using Microsoft.JSInterop;
using Beboerweb.Client.Services;

namespace Beboerweb.Client.Pages
{
    public partial class Functionrooms : Beboerweb.Client.Custom_Components.Language.LanguageSettingsComponent
    {
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }

        [Inject]
        private FunctionroomClient functionroomClient { get; set; }

        [Inject]
        private TenantClient tenantClient { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Starts at 0 rather than null, so a search sends type 0 unless another type is chosen.
        /// </summary>
        int? roomType = 0;
        List<PersonalDocument> personalDocuments = new List<PersonalDocument>();
        EgUserContainer egusercontainer = new EgUserContainer();
        List<FunctionRoomSearchObject> functionRooms = new List<FunctionRoomSearchObject>();

        List<FunctionroomType> functionRoomTypes = new List<FunctionroomType>();
        MatTheme searchThemeBtnBlue = new MatTheme
        {
            Primary = "var(--color-blue29);",
            OnPrimary = "white"
        };

        protected override async Task OnInitializedAsync()
        {
            egusercontainer = await tenantClient.GetCurrentEGUserAsync(false);

            // With no user or a null PasswordEnc, loaded stays false and no rooms are fetched.
            if (egusercontainer != null && egusercontainer.PasswordEnc != null)
            {
                functionRoomTypes = await functionroomClient.GetFunctionRoomTypes();
                // Three nulls ask for rooms without a type, size or date filter.
                functionRooms = await functionroomClient.GetFunctionRooms(null, null, null);
                loaded = true;
            }
            StateHasChanged();
        }

        private int? noOfPersons = null;
        private DateTime? specificDate = null;
        private bool loaded = false;

        private async Task search()
        {
            // Clearing loaded and re-rendering first lets the page show its not-loaded state while
            // the search runs.
            loaded = false;
            StateHasChanged();

            await Task.Delay(500);

            DateTime? tempDate = null;

            if (specificDate.HasValue)
            {
                // A date whose Kind is Unspecified is treated as UTC by ToLocalTime; one already
                // Local is left unchanged.
                tempDate = specificDate.Value.ToLocalTime();
            }

            functionRooms = await functionroomClient.GetFunctionRooms(roomType, noOfPersons, tempDate);

            loaded = true;
            StateHasChanged();
        }

    }
}
