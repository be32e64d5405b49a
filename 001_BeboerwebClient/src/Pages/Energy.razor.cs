/*
 * Renders a Blazor page of a tenant's energy use, with the markup built by hand in
 * BuildRenderTree. On start it loads the current tenant and user, asks the energy service to
 * prepare data, and, once that reports ready, fetches an overview whose entries become small
 * two-bar charts comparing the last seven days with the seven before. When the route carries an
 * interval and a type, it instead fetches one value set and draws a detail chart with raw values,
 * which the back and forward icons move through time via ChangeDate. The flags and config fields
 * are the shared state the render pass reads. The LocationChanged handler, added only for tenant
 * users and removed in Dispose, reloads that state when the route changes.
 */
using Beboerweb.Client.Services;
using Beboerweb.Client.Services.tenants;
using Beboerweb.Shared.Models;
using Beboerweb.Shared.Models.Energy;
using Beboerweb.Shared.Models.NemLeje;
using Blazored.SessionStorage;
using ChartJs.Blazor;
using ChartJs.Blazor.BarChart;
using ChartJs.Blazor.Common;
using ChartJs.Blazor.Common.Axes;
using ChartJs.Blazor.Common.Enums;
using ChartJs.Blazor.Util;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Beboerweb.Client.Pages
{
    /// <summary>
    /// Blazor binds route segments to the parameter properties by name, so the segment names
    /// inteval, type and meterid must match the properties below.
    /// </summary>
    [Route("/energy")]
    [Route("/energy/{inteval}/{type}")]
    [Route("/energy/{inteval}/{type}/{meterid}")]
    public class Energy : ComponentBase, IDisposable
    {
        /// <summary>
        /// Date the detail value set is fetched for; it starts as the default value, is moved by
        /// ChangeDate and is kept across route changes.
        /// </summary>
        public DateTime date { get; set; }
        /// <summary>
        /// Empty on the plain /energy route, which shows the overview charts; a value switches the
        /// page to the detail view.
        /// </summary>
        [Parameter]
        public string type { get; set; }
        /// <summary>
        /// ChangeDate understands week, month and year; the value is also passed unchanged to the
        /// energy service.
        /// </summary>
        [Parameter]
        public string inteval { get; set; }
        /// <summary>
        /// Null unless the third route is used; passed through to the value set request.
        /// </summary>
        [Parameter]
        public string meterid { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private HttpClient httpClient { get; set; }
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }
        [Inject]
        private DepartmentClient departmentClient { get; set; } 
        [Inject]
        private EnergyServiceClient energyClient { get; set; } 
        [Inject]
        private TenantClient tenantClient { get; set; }
        [Inject]
        private ICurrentTenantClient currentTenantClient { get; set; }
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Section for creating the Graphs
        /// </summary>

        //Charts for the resumes (most recent week compared to previous)
        BarConfig _config;
        /// <summary>
        /// _config holds the detail chart built by GetValueSet, and _chart receives the Chart
        /// component that renders it.
        /// </summary>
        Chart _chart;

        /// <summary>
        /// config0 to config6 back the first seven overview charts: RenderResumeSet fills them and
        /// GetResumeConfig reads them, while chart0 to chart6 receive the rendered Chart references
        /// through SetResumeChart.
        /// </summary>
        BarConfig config0;
        Chart chart0;

        BarConfig config1;
        Chart chart1;

        BarConfig config2;
        Chart chart2;

        BarConfig config3;
        Chart chart3;

        BarConfig config4;
        Chart chart4;

        BarConfig config5;
        Chart chart5;

        BarConfig config6;
        Chart chart6;

        BarConfig config7;
        Chart chart7;

        List<string> ResumeTitles = new List<string>();
        List<BarConfig> ResumeConfigs = new List<BarConfig>();
        List<Chart> ResumeCharts = new List<Chart>();

        /// <summary>
        /// These start as empty instances so the render pass can read them before any fetch
        /// completes; the loaded values replace them.
        /// </summary>
        EgUserContainer egusercontainer = new EgUserContainer();
        CommonOverview overview = new CommonOverview();
        CommonValueSet valueSet = new CommonValueSet();
        BasicElteviaTenant currentTenant = new BasicElteviaTenant();

        /// <summary>
        /// loaded marks that UpdateView finished, prepared that PrepareData returned, and
        /// sorrynocigar that it did not report ready; OnInitializedAsync and LocationChanged reset
        /// all three before loading.
        /// </summary>
        bool loaded = false;
        bool prepared = false;
        bool sorrynocigar = false;

        /// <summary>
        /// Sequence numbers are fixed per source position, as Blazor's diffing expects, so the
        /// frames emitted by BuildResume reuse 20 to 29 on each loop pass.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "main");
            builder.AddAttribute(1, "class", "random-background-1");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mat-layout-grid");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "mat-layout-grid-inner");
            builder.AddMarkupContent(6, "<div class=\"mat-layout-grid-cell mat-layout-grid-cell-span-4\"><section class=\"component icon-banner-component container\"><div class=\"circle-container\"><span class=\"fas fa-user\"></span><h1>Energi/Forbrug</h1></div></section></div>");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-8");
            builder.AddAttribute(9, "style", "background-color:whitesmoke");
            builder.OpenElement(10, "section");
            builder.AddAttribute(11, "class", "component");

            // The waiting text shows until PrepareData returns; for a user who fails the tenant
            // check in OnInitializedAsync, prepared is never set, so this text stays.
            if (!prepared)
            {
                builder.AddMarkupContent(12, "<h3>Vent venligst</h3><p>Vi henter data til dig</p>");
            }
            if (sorrynocigar)
            {
                builder.AddMarkupContent(13, "<h3>Desværre</h3><p>Det ser ikke ud til, at dit lejemål har målere vi kan hente data fra</p>");
            }

            if (loaded && prepared && !sorrynocigar && overview.Resumes != null && string.IsNullOrEmpty(type))
            {
                builder.AddMarkupContent(14, "<h3>Overblik, denne uge/sidste</h3>");
                //Only the first 7 resumes get a chart on the page
                int shown = Math.Min(overview.Resumes.Count(), 7);
                // With 9 resumes, shown is 7, so indexes 0 to 6 render, which are exactly the
                // indexes GetResumeConfig has a config for.
                for (int i = 0; i < shown; i++)
                {
                    BuildResume(builder, overview.Resumes[i], i);
                }
            }

            // valueSet starts as an empty instance without raw values, so this detail block waits
            // for a fetched set. LocationChanged sets it to null.
            if (valueSet?.valuesRaw != null)
            {
                builder.AddMarkupContent(30, "<h3>Detaljer for </h3>");
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "row");
                builder.AddAttribute(33, "style", "font-weight:bold");

                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "col-4");
                builder.OpenElement(36, "i");
                builder.AddAttribute(37, "class", "fas fa-calendar-minus");
                // Back passes -1 to ChangeDate; EventCallback.Factory with this as receiver makes
                // Blazor re-render the component after the click.
                builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeDate(-1)));
                builder.CloseElement();
                builder.AddContent(39, "bagud");
                builder.CloseElement();

                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "col-4");
                builder.AddContent(42, "fremad   ");
                builder.OpenElement(43, "i");
                builder.AddAttribute(44, "class", "fas fa-calendar-minus");
                builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeDate(1)));
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();

                builder.OpenComponent<Chart>(46);
                // Each fetch builds a config with a new canvas id, so each one gets its own Chart.
                builder.SetKey(_config);
                builder.AddAttribute(47, "Config", _config);
                // The capture runs after the Chart is rendered and keeps its instance in _chart.
                builder.AddComponentReferenceCapture(48, value => _chart = (Chart)value);
                builder.CloseComponent();

                builder.OpenElement(49, "div");
                builder.AddContent(50, valueSet.description);
                builder.AddContent(51, " ");
                builder.CloseElement();

                builder.OpenElement(52, "h3");
                builder.AddMarkupContent(53, "Rå værdier ");
                builder.AddContent(54, valueSet.valuesRaw.Count());
                builder.AddContent(55, " - til debug, evt. til data tjek");
                builder.CloseElement();

                // Raw readings are listed in the order the service returned them, each as
                // corrected value, value and measurement time.
                foreach (RawValue rv in valueSet.valuesRaw)
                {
                    builder.OpenElement(56, "div");
                    builder.OpenElement(57, "div");
                    builder.AddContent(58, rv.CorrectedValue);
                    builder.CloseElement();
                    builder.OpenElement(59, "div");
                    builder.AddContent(60, rv.Value);
                    builder.CloseElement();
                    builder.OpenElement(61, "div");
                    builder.AddContent(62, rv.MeasuredAt.ToString());
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits a heading that links to the weekly detail route for the resume's type, then a
        /// Chart using the config stored for its list index; following the link changes the route,
        /// which the LocationChanged handler reacts to.
        /// </summary>
        void BuildResume(RenderTreeBuilder builder, EnergyTypeResumeListEntry resume, int ListIndex)
        {
            builder.OpenElement(20, "h3");
            builder.OpenElement(21, "a");
            builder.AddAttribute(22, "href", "/energy/week/" + resume.Type);
            builder.AddContent(23, resume.Type);
            builder.AddContent(24, " seneste 7 dage (");
            builder.AddContent(25, resume.unit);
            builder.AddContent(26, ")");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<Chart>(27);
            builder.AddAttribute(28, "Config", GetResumeConfig(ListIndex));
            builder.AddComponentReferenceCapture(29, value => SetResumeChart(ListIndex, (Chart)value));
            builder.CloseComponent();
        }

        /// <summary>
        /// Maps index 0 to 6 onto config0 to config6; any other index yields null.
        /// </summary>
        BarConfig GetResumeConfig(int ListIndex)
        {
            switch (ListIndex)
            {
                case 0:
                    return config0;
                case 1:
                    return config1;
                case 2:
                    return config2;
                case 3:
                    return config3;
                case 4:
                    return config4;
                case 5:
                    return config5;
                case 6:
                    return config6;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Stores the captured Chart for index 0 to 6 and ignores any other index.
        /// </summary>
        void SetResumeChart(int ListIndex, Chart chart)
        {
            switch (ListIndex)
            {
                case 0:
                    chart0 = chart;
                    break;
                case 1:
                    chart1 = chart;
                    break;
                case 2:
                    chart2 = chart;
                    break;
                case 3:
                    chart3 = chart;
                    break;
                case 4:
                    chart4 = chart;
                    break;
                case 5:
                    chart5 = chart;
                    break;
                case 6:
                    chart6 = chart;
                    break;
            }
        }

        /// <summary>
        /// Runs on every navigation while subscribed. It clears the flags, fetches a detail set
        /// when type is set or drops the old one, reloads the overview, then marks the page ready.
        /// GetValueSet and UpdateView call StateHasChanged along the way, so the waiting text can
        /// show while this loads.
        /// </summary>
        async void LocationChanged(object sender, LocationChangedEventArgs e)
        {

            loaded = false;
            prepared = false;
            sorrynocigar = false;

            if (!string.IsNullOrEmpty(type))
            {
                await GetValueSet();
            }
            else
            {
                // Null hides the detail block, and the null-conditional check in BuildRenderTree
                // covers it.
                valueSet = null;
            }

            await UpdateView();

            loaded = true;
            prepared = true;
            StateHasChanged();
        }

        protected override async Task OnInitializedAsync()
        {

            loaded = false;
            prepared = false;
            sorrynocigar = false;

            // Loaded first because its ApiKeyName goes with every energy request below.
            currentTenant = await currentTenantClient.GetCurrentTenantAsync();

            base.OnInitialized(); 

            // The user record supplies the Tenant passed to the energy service; the check below
            // requires a stored password, the tenant role and a tenant object before anything
            // loads.
            egusercontainer = await tenantClient.GetCurrentEGUserAsync(false);
            if (egusercontainer != null && egusercontainer.PasswordEnc != null && egusercontainer.IsTenant && egusercontainer.Tenant != null)
            {
                // Navigating between the /energy routes reuses this component instance, so this
                // handler is what reloads data when the route parameters change; only a tenant
                // user gets it.
                NavigationManager.LocationChanged += LocationChanged;
                EnergyImportResponse ei = new EnergyImportResponse();
                // PrepareData must finish before the overview or a value set is read; only a
                // status of exactly ready goes on to UpdateView, and any other status shows the
                // no-meters message.
                ei = await energyClient.PrepareData(egusercontainer.Tenant, currentTenant.ApiKeyName);
                prepared = true;
                if (ei.status == "ready")
                {
                    await UpdateView();

                }
                else
                {
                    sorrynocigar = true;

                }
            }

            // Renders the final flags whichever branch ran.
            StateHasChanged();

        }

        /// <summary>
        /// Always refetches the overview first, then builds either the detail set, when both type
        /// and inteval are present, or a resume config for every overview entry by index; loaded
        /// becomes true only after that, and the returned string is always empty.
        /// </summary>
        async Task<string> UpdateView()
        {

            overview = await energyClient.getEnergyOverview(egusercontainer.Tenant, currentTenant.ApiKeyName);

            if (type != null && inteval != null)
            {
                //GET NEW VALUES and replace the charts and their underlying values
                await GetValueSet();

            }
            else
            {
                //Rebuild the resume charts and their values from the list
                for (int i = 0; i < overview.Resumes.Count(); i++)
                {

                    await RenderResumeSet(overview.Resumes[i], null, null, i);
                }

            }

            loaded = true;
            StateHasChanged();
            return "";
        }

        /// <summary>
        /// Builds a horizontal bar config with two single-bar datasets, WeekValue for the last 7
        /// days in teal and WeekValueCompare for the previous 7 in gray, and stores it in the
        /// config field for ListIndex.
        /// </summary>
        async Task<string> RenderResumeSet(EnergyTypeResumeListEntry resume, BarConfig config, Chart chart, int ListIndex)
        {
            //The chart for each Resume
            BarConfig resumeConfig = new BarConfig(true)
            {
                Options = new BarOptions
                {
                    Responsive = true,
                    Legend = new Legend { Position = Position.Right },
                    Title = new OptionsTitle
                    {
                        Display = true,
                        Text = resume.Type,
                        FontColor = ColorUtil.FromDrawingColor(Color.FromName("white")),
                    },
                }
            };

            BarDataset<double> dataset0 = new BarDataset<double>(true)
            {
                Label = "Sidste 7 dage",
                BackgroundColor = ColorUtil.FromDrawingColor(Color.FromName("teal")),
                BorderColor = ColorUtil.FromDrawingColor(Color.FromName("teal")),
                BorderWidth = 1,
                BarThickness = 20
            };
            dataset0.Add(Convert.ToDouble(resume.WeekValue));


            BarDataset<double> dataset1 = new BarDataset<double>(true)
            {
                Label = "Forrige 7 dage",
                BackgroundColor = ColorUtil.FromDrawingColor(Color.FromName("gray")),
                BorderColor = ColorUtil.FromDrawingColor(Color.FromName("teal")),
                BorderWidth = 1,
                BarThickness = 20
            };
            dataset1.Add(Convert.ToDouble(resume.WeekValueCompare));

            // Clears the title text set in the initializer, so the type appears only in the
            // heading link from BuildResume.
            resumeConfig.Options.Title.Text = "";
            resumeConfig.Data.Datasets.Add(dataset0);
            resumeConfig.Data.Datasets.Add(dataset1);

            // The field chosen here is the one GetResumeConfig returns for the same index, which
            // links each overview entry to its chart.
            switch (ListIndex)
            {
                case 0:
                    this.config0 = resumeConfig;
                    break;
                case 1:
                    config1 = resumeConfig;
                    break;
                case 2:
                    config2 = resumeConfig;
                    break;
                case 3:
                    config3 = resumeConfig;
                    break;
                case 4:
                    config4 = resumeConfig;
                    break;
                case 5:
                    config5 = resumeConfig;
                    break;
                case 6:
                    config6 = resumeConfig;
                    break;
                case 7:
                    config7 = resumeConfig;
                    break;
            }

            return ""; 

        }

        /// <summary>
        /// Fetches the value set for the current date, interval, type and meter, then replaces
        /// _config with a new vertical bar config; the new object also changes the key
        /// BuildRenderTree gives the detail Chart.
        /// </summary>
        async Task<string> GetValueSet()
        {
            // A DateTime that was never set has year 1, so the first fetch uses the current time;
            // later calls keep the date that ChangeDate has moved.
            if(date.Year<1999) { date = DateTime.Now; }
                      

            valueSet = await energyClient.getEnergyValueSet(egusercontainer.Tenant, currentTenant.ApiKeyName, date, inteval, type, meterid);

            _config = new BarConfig(false)
            {
                Options = new BarOptions
                {
                    Responsive = true,
                    Legend = new Legend { Position = Position.Right },
                    Title = new OptionsTitle
                    {
                        Display = true,
                        Text = "",
                        FontColor = ColorUtil.FromDrawingColor(Color.FromName("white")),
                    },
                }
            };



            var dataset = new BarDataset<double>(false)
            {
                Label = valueSet.description,
                BackgroundColor = ColorUtil.FromDrawingColor(Color.FromName("teal")),
                BorderColor = ColorUtil.FromDrawingColor(Color.FromName("teal")),
                BorderWidth = 1,
            };


            // Labels come only from values and use day/month, so day 5 of month 3 gives 05/03; the
            // compare dataset lines up with these labels by position.
            foreach (CommonValue cv in valueSet.values)
            {
                _config.Data.Labels.Add(cv.datetime.ToString("dd/MM"));
                dataset.Add(cv.value);
            }

            BarDataset<double> dataset2 = new BarDataset<double>(false)
            {
                Label = valueSet.descriptionCompare,
                BackgroundColor = ColorUtil.FromDrawingColor(Color.FromName("gray")),
                BorderColor = ColorUtil.FromDrawingColor(Color.FromName("teal")),
                BorderWidth = 1,
            };


            foreach (CommonValue cv in valueSet.valuesCompare)
            {
                dataset2.Add(cv.value);
            }

            // For a type water with unit m3, the title reads water (m3).
            _config.Options.Title.Text = type + " (" + valueSet.unit + ")";
            _config.Data.Datasets.Add(dataset);
            _config.Data.Datasets.Add(dataset2);

            // Renders right away, which also happens partway through LocationChanged while the
            // flags are still cleared.
            StateHasChanged();
            return "";

        }

        /// <summary>
        /// Shifts date by one interval in the given direction, -1 for back and 1 for forward, then
        /// refetches. A week step of -1 subtracts 7 days, and an interval other than week, month or
        /// year leaves the date unchanged but still refetches.
        /// </summary>
        async void ChangeDate(int direction)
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
                    date= date.AddYears(direction);
                    break;
            }
            await GetValueSet();
            StateHasChanged();
        }

        public void Dispose()
        {
            // Removing a handler that was never added has no effect, which is the case for users
            // who failed the check in OnInitializedAsync.
            NavigationManager.LocationChanged -= LocationChanged;
        }




    }

}
