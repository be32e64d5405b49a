/*
 * Shows an energy bar chart for the route's type, interval and meter id. Initialization loads the
 * current tenant and the user container, then calls GetValueSet, which fetches the value set and
 * rebuilds the chart config from it. The date field is state shared by all fetches: it starts at
 * now, ChangeDate shifts it, and route changes keep it. GetValueSet is called from initialization,
 * from the LocationChanged handler and from ChangeDate. Dispose removes the handler that
 * initialization attaches.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using Blazored.SessionStorage;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.tenants;
using Beboerweb.Shared.Models;
using Beboerweb.Shared.Models.NemLeje;
using Microsoft.AspNetCore.Components.Forms;

using BlazorInputFile;
using MatBlazor;
using Beboerweb.Shared;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;
using ChartJs.Blazor;
using Util = ChartJs.Blazor.Util;
using ChartJs.Blazor.BarChart;
using ChartJs.Blazor.Common;
using ChartJs.Blazor.Common.Enums;
using Beboerweb.Shared.Models.Energy;

namespace Beboerweb.Client.Pages
{
    public partial class EnergyDetail : IDisposable
    {
        [Parameter]
        public string type { get; set; }
        [Parameter]
        public string inteval { get; set; }
        [Parameter]
        public string meterid { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private ISessionStorageService sessionStorage { get; set; }

        [Inject]
        private DepartmentClient departmentClient { get; set; }

        [Inject]
        private ICurrentTenantClient currentTenantClient {get;set;}

        [Inject]
        private EnergyServiceClient energyClient{get;set;}

        [Inject]
        private TenantClient tenantClient{get;set;}

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Replaced during initialization; GetValueSet reads its Tenant, so it must have been
        /// loaded before any fetch.
        /// </summary>
        EgUserContainer egusercontainer = new EgUserContainer();
        CommonOverview overview = new CommonOverview();
        CommonValueSet valueSet = new CommonValueSet();
        BasicElteviaTenant currentTenant = new BasicElteviaTenant();

        
    
        
        BarConfig _config;
        Chart _chart;







        /// <summary>
        /// Cleared before and set after the loads in initialization and LocationChanged; ChangeDate
        /// leaves it untouched.
        /// </summary>
        bool loaded;
        /// <summary>
        /// Holds DateTime.MinValue until initialization sets it to now.
        /// </summary>
        DateTime date;

        



        /// <summary>
        /// An empty type sets valueSet to null without rebuilding _config, so the previous chart
        /// config stays in place.
        /// </summary>
        private async void LocationChanged(object sender, LocationChangedEventArgs e)
        {

            loaded = false;
            if (type != "")
            {
                await GetValueSet();
            }
            else{
                valueSet = null;
            }

            loaded = true;
            StateHasChanged();
        }


        protected override async Task OnInitializedAsync()
        {
            loaded = false;
            currentTenant = await currentTenantClient.GetCurrentTenantAsync();

            date = System.DateTime.Now;
            base.OnInitialized();
            egusercontainer = await tenantClient.GetCurrentEGUserAsync(false);
            // Any other user gets no fetch and no route handler, so valueSet keeps its freshly
            // constructed instance.
            if (egusercontainer != null && egusercontainer.PasswordEnc != null && egusercontainer.IsTenant && egusercontainer.Tenant != null)
            {
                // Navigating between energyDetail routes reuses this component, so the handler
                // refetches for the new route parameters while keeping the chosen date; only a
                // tenant user gets it.
                NavigationManager.LocationChanged += LocationChanged;
                await GetValueSet();
               
            }

            loaded = true;
            StateHasChanged();
        }
         private async Task<string> GetValueSet()
        {
            // Resets any year before 1999 to now, for example the default year 1 of an unset date.
            if(date.Year < 1999) date = System.DateTime.Now;
            valueSet = await energyClient.getEnergyValueSet(egusercontainer.Tenant, currentTenant.ApiKeyName, date, inteval,  type, meterid);
            
             valueSet = await energyClient.getEnergyValueSet(egusercontainer.Tenant, currentTenant.ApiKeyName, date, inteval,  type, meterid);
            // Each call builds a new config, so labels and datasets from the previous fetch do not
            // pile up.
            _config = new BarConfig
            {
            
                Options = new BarOptions
                {
                    Responsive = true,
                    Legend = new Legend
                    {
                        Position = Position.Right
                    },
                    Title = new OptionsTitle
                    {
                        Display = true,
                        Text = "",
                        FontColor = Util.ColorUtil.FromDrawingColor(System.Drawing.Color.FromName("white"))
                    }
                }
            };
            var dataset1 = new BarDataset<double>
            {
                Label = valueSet.description,
                BackgroundColor = Util.ColorUtil.FromDrawingColor(System.Drawing.Color.FromName("teal")),
                BorderColor = Util.ColorUtil.FromDrawingColor(System.Drawing.Color.FromName("teal")),
              
                BorderWidth = 1
            };

            // Labels come only from the primary values, formatted as day/month, so 5 March becomes
            // "05/03". The comparison bars line up with these labels by position.
            foreach(CommonValue value in valueSet.values)
            {
                _config.Data.Labels.Add(value.datetime.ToString("dd/MM"));
                dataset1.Add(value.value);
            }

            var dataset2 = new BarDataset<double>
            {
                Label = valueSet.descriptionCompare,
                BackgroundColor = Util.ColorUtil.FromDrawingColor(System.Drawing.Color.FromName("gray")),
                BorderColor = Util.ColorUtil.FromDrawingColor(System.Drawing.Color.FromName("teal")),
              
                BorderWidth = 1
            };

            foreach(CommonValue value in valueSet.valuesCompare)
            {
             
                dataset2.Add(value.value);
            }

             

            // For example, a type of "el" and a unit of "kWh" give the title "el (kWh)".
            _config.Options.Title.Text = type + " (" + valueSet.unit + ")";
            _config.Data.Datasets.Add(dataset1);
             _config.Data.Datasets.Add(dataset2);
            StateHasChanged();
            // Always returns an empty string, and no caller uses the result.
            return "";
        }

      
       
        /// <summary>
        /// A negative direction moves back and a positive one moves forward. A week step is seven
        /// days, so direction -1 takes 14 March to 7 March. An interval other than week, month or
        /// year leaves the date as it is but still refetches.
        /// </summary>
        private async void ChangeDate(int direction)
        {
            switch(inteval)
            {
                case "week":
                    date = date.AddDays(7*direction);
                    break;
                case "month":
                    date = date.AddMonths(direction);
                    break;
                case "year":
                    date = date.AddYears(direction);
                    break;
            }
            await GetValueSet();
            StateHasChanged();
        }

        public void Dispose()
        {
            // Stops later navigation from calling into a disposed page. Removing a handler that
            // was never added has no effect.
            NavigationManager.LocationChanged -= LocationChanged;
        }
        
    }
}
