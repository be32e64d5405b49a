/*
 * Shows one activity, chosen by the numeric id in the route: its title, attached files,
 * registration count, an Outlook calendar download and, when the activity has a form, a sign-up
 * form. OnInitializedAsync runs in sequence. It loads the activity, then its files (only when
 * FileIds is non-empty), then the count, then the user container from session storage, and it
 * pre-fills an ActivityRegistration from that container. FormRenderer edits formFields through a
 * two-way binding, and HandleRegisterClick serializes those fields into the registration before
 * saving it. Nothing renders below the heading until activity is set.
 */
#pragma warning disable 1591

namespace Beboerweb.Client.Pages
{
	using System;
	using System.Collections.Generic;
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
	using global::Beboerweb.Shared.Models.NemLeje;
	using global::Beboerweb.Client.Services;
	using global::Beboerweb.Client;
	using global::Beboerweb.Client.Custom_Components.Language;
	using global::Beboerweb.Client.Shared;
	using Newtonsoft.Json;
	using global::Beboerweb.Shared;
	[RouteAttribute("/activity/{id}")]
	public class Activity : LanguageSettingsComponent
	{
		/// <summary>
		/// Route text parsed with int.Parse each time it is used, in initialization and in the
		/// download handler. For example, "/activity/42" gives 42.
		/// </summary>
		[Parameter]
		public string id { get; set; }
		#pragma warning disable 1998
		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			__builder.AddMarkupContent(0, "<h3>aktivitet</h3>\r\n");
			// Null until GetActivityByIdAsync returns, so the first render shows only the heading.
			if (activity != null)
			{
				__builder.AddContent(1, "    ");
				__builder.OpenElement(2, "p");
				__builder.AddContent(3, activity.Title);
				__builder.CloseElement();
				__builder.AddMarkupContent(4, "\r\n");
				// Text for the key IMPORTANT from the language table inherited from
				// LanguageSettingsComponent.
				__builder.AddContent(5, CurrentLanguageHashtable["IMPORTANT"]);
				__builder.AddContent(6, "    ");
				__builder.OpenElement(7, "button");
				__builder.AddAttribute(8, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, HandleDownloadClick));
				__builder.AddContent(9, "Download til Outlook");
				__builder.CloseElement();
				__builder.AddMarkupContent(10, "\r\n");
				// The file section needs both a non-null collection and at least one item. Each
				// file renders as three plain-text paragraphs: its friendly name, its file name
				// and its download URL, which is shown as text, not as a link.
				if (activity.FileItemCollection != null && activity.FileItemCollection.fileitems.Count > 0)
				{
					foreach (var fileitem in activity.FileItemCollection.fileitems)
					{
						__builder.AddContent(11, "            ");
						__builder.OpenElement(12, "p");
						__builder.AddContent(13, fileitem.FriendlyName);
						__builder.CloseElement();
						__builder.AddMarkupContent(14, "\r\n            ");
						__builder.OpenElement(15, "p");
						__builder.AddContent(16, fileitem.FileName);
						__builder.CloseElement();
						__builder.AddMarkupContent(17, "\r\n            ");
						__builder.OpenElement(18, "p");
						__builder.AddContent(19, fileitem.DownloadUrl);
						__builder.CloseElement();
						__builder.AddMarkupContent(20, "\r\n");
					}
				}
				__builder.AddContent(21, "    ");
				__builder.OpenElement(22, "p");
				__builder.AddContent(23, "Antal tilmeldinger ");
				// Fetched once during initialization. Registering through HandleRegisterClick does
				// not update it.
				__builder.AddContent(24, count);
				__builder.CloseElement();
				__builder.AddMarkupContent(25, "\r\n");
				if (activity.Form != null)
				{
					__builder.AddContent(26, "        ");
					__builder.OpenComponent<global::Beboerweb.Client.Shared.FormRenderer>(27);
					__builder.AddAttribute(28, "id", activity.Form.LookupId);
					__builder.AddAttribute(29, "FormFields", formFields);
					// The child writes its edited list back into formFields through this callback,
					// so HandleRegisterClick sends what the user entered. The form's LookupId is
					// passed to the child as its id.
					__builder.AddAttribute(30, "FormFieldsChanged", EventCallback.Factory.Create<List<global::Beboerweb.Shared.Models.Eltevia.FormField>>(this, EventCallback.Factory.CreateInferred(this, __value => formFields = __value, formFields)));
					__builder.CloseComponent();
					__builder.AddMarkupContent(31, "\r\n        ");
					__builder.OpenElement(32, "button");
					__builder.AddAttribute(33, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, HandleRegisterClick));
					__builder.AddContent(34, "Tilmeld!");
					__builder.CloseElement();
					__builder.AddMarkupContent(35, "\r\n");
				}
				__builder.AddContent(36, "    ");
				__builder.OpenElement(37, "p");
				// Rendered as the text True or False.
				__builder.AddContent(38, amIRegistered);
				__builder.CloseElement();
				__builder.AddMarkupContent(39, "\r\n");
			}
		}
		#pragma warning restore 1998
		private global::Beboerweb.Shared.Models.Eltevia.Activity activity;
		private int count;
		private EgUserContainer egusercontainer;
		private ActivityRegistration activityRegistration;
		private List<FormField> formFields;
		private bool amIRegistered { get; set; }
		protected override async Task OnInitializedAsync()
		{
			activity = await client.GetActivityByIdAsync(int.Parse(id));
			// The activity's ID, the strings "activity" and "ActivityFiles" and the id list are
			// passed as they stand, and the result is stored on the activity so rendering can read
			// the file items.
			if (activity.FileIds != null && activity.FileIds.Count > 0)
			{
				activity.FileItemCollection = await fileClient.GetFilesByIdsAsync(activity.ID, "activity", activity.FileIds, "ActivityFiles");
			}
			count = await activityRegistrationClient.GetActivityRegistrationCountAsync(activity.ID);
			// The user container comes from session storage under the key "EgUserContainer". It is
			// null when nothing is stored there, which the check below handles.
			egusercontainer = await sessionStorage.GetItemAsync<EgUserContainer>(
			"EgUserContainer");
			// A registration always exists once initialization completes, linked to this activity
			// by its ID. HandleRegisterClick relies on it being non-null.
			activityRegistration = new ActivityRegistration();
			activityRegistration.Activity = new FieldLookupValue { LookupId = activity.ID };
			// Without an InternetNo the registration carries only the activity lookup. With no
			// Tenant, or no CompanyNo on it, the numbers default to 0.
			if (egusercontainer != null && !string.IsNullOrEmpty(egusercontainer.InternetNo))
			{
				activityRegistration.Adress = egusercontainer.Address;
				activityRegistration.City = egusercontainer.ZipCity;
				activityRegistration.CompanyNumber = (egusercontainer.Tenant == null) ? 0 : egusercontainer.Tenant.CompanyNo ?? 0;
				activityRegistration.DepartmentNumber = (egusercontainer.Tenant == null) ? 0 : egusercontainer.Tenant.DepartmentNo;
				activityRegistration.Email = egusercontainer.Email;
				activityRegistration.FullName = egusercontainer.Name;
				activityRegistration.InteressentNumber = (egusercontainer.Tenant != null) ? egusercontainer.Tenant.InteressentNo : 0;
				activityRegistration.MobileNumber = egusercontainer.MobilePhone;
				activityRegistration.PhoneNumber = egusercontainer.Phone;
				activityRegistration.TenancyNumber = (egusercontainer.Tenant == null) ? 0 : egusercontainer.Tenant.TenancyNo;
				activityRegistration.TenantNumber = (egusercontainer.Tenant == null) ? 0 : egusercontainer.Tenant.TenantNo;
				// Every pre-filled registration gets the same fixed title.
				activityRegistration.Title = "Activity";
			}
		}

		private async Task HandleDownloadClick()
		{
			// Opens the calendar file from the app's own server in a new window and then also
			// calls client.ICS for the same id.
			await JSRuntime.InvokeVoidAsync("window.open", NavigationManager.BaseUri + "api/activity/ics/" + int.Parse(id));
			await client.ICS(int.Parse(id));
		}

		private async Task HandleRegisterClick()
		{
			// The same fields are stored twice: as Newtonsoft JSON text and as the object list. A
			// null formFields serializes to the text "null".
			activityRegistration.RegistrationJsonString = JsonConvert.SerializeObject(formFields);
			activityRegistration.RegistrationJson = formFields;
			// Set only when the save succeeded (a failed save gives null), and never loaded from
			// the server, so it is false again after a reload.
			amIRegistered = await activityRegistrationClient.SaveActivityRegistrationAsync(activityRegistration) != null;
		}
		[Inject]
		private IJSRuntime JSRuntime { get; set; }
		[Inject]
		private NavigationManager NavigationManager { get; set; }
		[Inject]
		private ISessionStorageService sessionStorage { get; set; }

		[Inject]
		private ActivityRegistrationClient activityRegistrationClient { get; set; }
		[Inject]
		private FileClient fileClient { get; set; }
		[Inject]
		private ActivityClient client { get; set; }

	}
}
#pragma warning restore 1591
