/*
 * Lists the current user's activities as links to their detail pages. On initialization it loads
 * the current user through tenantClient. Only when that user exists and has a non-null PasswordEnc
 * does it ask the activity client for the activities of the user's groups. Until that fetch ends,
 * and for good if the check fails, activities stays null and the page shows the Loading text.
 */
#pragma warning disable 1591

namespace Beboerweb.Client.Pages
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net.Http;
	using System.Text.Json;
	using System.Text.Json.Serialization;
	using System.Threading.Tasks;
	using Microsoft.AspNetCore.Components;
	using Microsoft.AspNetCore.Components.Forms;
	using Microsoft.AspNetCore.Components.Rendering;
	using Microsoft.AspNetCore.Components.Routing;
	using Microsoft.AspNetCore.Components.Web;
	using Microsoft.AspNetCore.Components.Web.Virtualization;
	using Microsoft.AspNetCore.Components.WebAssembly.Http;
	using Microsoft.JSInterop;
	using global::Blazored.SessionStorage;
	using global::Beboerweb.Shared.Models.Eltevia;
	using global::Beboerweb.Client.Services;
	using global::Beboerweb.Shared;
	using global::Beboerweb.Shared.Models.NemLeje;
	[RouteAttribute("/activities")]
	public class Activities : ComponentBase
	{
		/// <summary>
		/// Null means not loaded. Rendering tests for null, not for emptiness, so an empty list
		/// renders an empty table rather than the Loading text.
		/// </summary>
		private List<global::Beboerweb.Shared.Models.Eltevia.Activity> activities;
		#pragma warning disable 1998
		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			__builder.AddMarkupContent(0, "<h1>Aktiviteter</h1>\r\n");
			if (activities == null)
			{
				__builder.AddContent(1, "    ");
				__builder.AddMarkupContent(2, "<p><em>Loading...</em></p>\r\n");
			}
			else
			{
				__builder.AddContent(3, "    ");
				__builder.OpenElement(4, "table");
				__builder.AddMarkupContent(5, "\r\n");
				// Each activity becomes one row holding a single link to its detail route. For
				// example, ID 7 gives "/activity/7", which the Activity page's route takes as its
				// id.
				foreach (var a in activities)
				{
					__builder.AddContent(6, "            ");
					__builder.OpenElement(7, "tr");
					__builder.AddMarkupContent(8, "\r\n                ");
					__builder.OpenElement(9, "td");
					__builder.OpenElement(10, "a");
					__builder.AddAttribute(11, "href", "/activity/" + a.ID);
					__builder.AddContent(12, a.Title);
					__builder.CloseElement();
					__builder.CloseElement();
					__builder.AddMarkupContent(13, "\r\n            ");
					__builder.CloseElement();
					__builder.AddMarkupContent(14, "\r\n");
				}
				__builder.AddContent(15, "    ");
				__builder.CloseElement();
				__builder.AddMarkupContent(16, "\r\n");
			}
		}
		#pragma warning restore 1998
		/// <summary>
		/// Overwritten at the start of initialization. The null check that follows covers the case
		/// where the tenant client returns null.
		/// </summary>
		private EgUserContainer egusercontainer = new EgUserContainer();

		protected override async Task OnInitializedAsync()
		{
			egusercontainer = await tenantClient.GetCurrentEGUserAsync(false);
			if (egusercontainer != null && egusercontainer.PasswordEnc != null)
				activities = await client.GetActivitiesAsync(egusercontainer.UserGroups.ToArray(), 0, true, true);
			// Requests a re-render so the table replaces the Loading text once the fetch has
			// finished.
			StateHasChanged();
		}
		[Inject]
		private ISessionStorageService sessionStorage { get; set; }
		[Inject]
		private TenantClient tenantClient { get; set; }
		[Inject]
		private ActivityClient client { get; set; }

	}
}
#pragma warning restore 1591
