/*
 * Renders a page that shows server-built HTML from the signed-in user's data, or a loading
 * skeleton in its place. OnInitializedAsync loads the tenant settings and the current user. With a
 * valid user, it gathers the member and tenancy data and, when a custom template name is
 * configured, asks the HTML client to render that template. With no valid user, it redirects to
 * the login page. BuildRenderTree decides what to show from the two flags, loadingUser and
 * useCustomHtml, that OnInitializedAsync sets.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Blazored.SessionStorage;
using Beboerweb.Shared.Models;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.NemLeje;
using Microsoft.Extensions.Configuration;
using Beboerweb.Client.Custom_Components;
using Beboerweb.Client.Custom_Components.Language;
using MatBlazor;
using System.Text.Encodings.Web;
using Beboerweb.Client.Services.externalview;
using Microsoft.AspNetCore.Components.Forms;
using Newtonsoft.Json.Linq;

namespace Beboerweb.Client.Pages
{
  [Route("/custompage")]
  public class CustomPage : LanguageSettingsComponent
  {
    /// <summary>
    /// Empty skeleton layout whose "loading" classes style the blank header; it is shown while
    /// loading and whenever no custom HTML has been produced.
    /// </summary>
    private const string LoadingPlaceholderMarkup =
      "<div role=\"contentinfo\" aria-label=\"item details\" class=\"item-details__section animate__animated animate__fadeIn\">" +
        "<div class=\"mat-layout-grid\">" +
          "<div class=\"mat-layout-grid-inner\">" +
            "<div class=\"mat-layout-grid-cell mat-layout-grid-cell-span-1  mat-layout-grid-cell-span-1__custom\"></div>" +
            "<div class=\"mat-layout-grid-cell mat-layout-grid-cell-span-10 profile-page__span-10 loading\">" +
              "<div class=\"component accordion-component in-profile loading\">" +
                "<div>" +
                  "<div>" +
                    "<div class=\"profile-page__panelSummary loading\">" +
                      "<div class=\"profile-page__header loading\">" +
                        "<span class=\"profile-page__panelHeader loading\">" +
                          "<span class=\"profile-page__panelHeader-text loading\">" +
                          "</span>" +
                        "</span>" +
                      "</div>" +
                    "</div>" +
                  "</div>" +
                "</div>" +
              "</div>" +
            "</div>" +
            "<div class=\"mat-layout-grid-cell mat-layout-grid-cell-span-1  mat-layout-grid-cell-span-1__custom\"></div>" +
          "</div>" +
        "</div>" +
      "</div>";

    [Inject] private HtmlClient htmlClient { get; set; }
    [Inject] ITenantSettingsClient settingsClient { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }
    [Inject] private IMatToaster Toaster { get; set; }
    [Inject] NavigationManager navigationManager { get; set; }
    [Inject] private ISessionStorageService sessionStorage { get; set; }
    [Inject] private TenantClient tenantClient { get; set; }
    private string userName = string.Empty;
    private string userNameToShow = "ikke logget ind";
    private string serialisedUser = "";
    private string cookieValue = "sasa";
    private ConsentInfo consentInfo = new ConsentInfo()
    { };
    private MemberContainer member = new MemberContainer() { };
    private Tenant tenant = new Tenant()
    { };
    private List<TenantAndTenancy> userTenancies = new List<TenantAndTenancy>()
    { };
    private EgUserContainer egusercontainer = new EgUserContainer()
    { };
    /// <summary>
    /// True from the start of initialisation until the user data and any custom HTML are loaded;
    /// while it is true, the placeholder is shown.
    /// </summary>
    private bool loadingUser;

      private bool useCustomHtml;
    /// <summary>
    /// Held as a MarkupString so that AddContent inserts it as raw markup instead of encoded text.
    /// </summary>
    private MarkupString customHtml;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenElement(0, "main");
      builder.AddAttribute(1, "class", "pattern-background minbolig");
      builder.OpenElement(2, "div");
      builder.AddAttribute(3, "class", "base-layout");
      // Custom HTML appears only when it was produced and loading has finished; if no template is
      // configured, useCustomHtml stays false and the placeholder remains.
      if (useCustomHtml && !loadingUser)
      {
        builder.AddContent(4, customHtml);
      }
      else
      {
        builder.AddMarkupContent(5, LoadingPlaceholderMarkup);
      }
      builder.CloseElement();
      builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
      loadingUser = true;

      // Settings are read first because the template name comes from them.
      System.Collections.Hashtable settingsHashtable = await settingsClient.GetSettings();

      egusercontainer = await tenantClient.GetCurrentEGUserAsync(false).ConfigureAwait(false);
      // A container with a non-null PasswordEnc counts as a signed-in user; anything else,
      // including a null container, leads to the redirect below.
      if (egusercontainer != null && egusercontainer.PasswordEnc != null)
      {
        member = await tenantClient.GetEGUserMemberContainer();
        tenant = egusercontainer.Tenant;
        // Tenancies are fetched only when the user has a tenant; otherwise userTenancies stays the
        // empty list it started as.
        if (tenant != null)
        {
          userTenancies = await tenantClient.GetEGUserTenanciesContainer();
          // loadingUser is still true here, so this re-render still shows the placeholder.
          StateHasChanged();
        }

        // The template name must be longer than two characters: "ab" is skipped, while "abc" is
        // used.
        if (settingsHashtable["CustomPageTemplate"] != null && settingsHashtable["CustomPageTemplate"].ToString().Length > 2)
        {

          // Bundles the user, member and tenancy data into one model sent with the template
          // request.
          var model = new
          {
            EgUserContainer = egusercontainer,
            MemberContainer = member,
            UserTenancies = userTenancies
          };

          this.customHtml = await htmlClient.GetHtmlAsync("custompage", settingsHashtable["CustomPageTemplate"].ToString(), model);
          this.useCustomHtml = true;
        }

        // Cleared only on the signed-in branch; after a redirect it stays true.
        loadingUser = false;
        StateHasChanged();
      }
      else
      {
        navigationManager.NavigateTo("/Login");
      }

      // Runs on both branches, so the final state is rendered whether or not a redirect occurred.
      StateHasChanged();
    }
  }
}
