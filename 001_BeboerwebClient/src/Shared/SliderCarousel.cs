/*
 * Renders a button that opens a dialog carousel of a tenancy's department pictures or floor plans.
 * Opening calls Togheader, which runs the toggleHeader script and then showDetailx. On its first
 * call showDetailx fetches the tenancy's details by CompanyNo, DepartmentNo and TenancyNo,
 * replaces ListImages with the tenancy's files, re-renders and runs the slidercarousel script.
 * Closing through OkClick runs the same pair again, so the header toggles back and the details are
 * cleared; it then empties ListImages. Because showDetailx alternates between fetching and
 * clearing on each call, opening and closing must stay paired.
 */
#pragma warning disable 1591

namespace Beboerweb.Client.Shared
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
	using global::Beboerweb.Client;
	using global::Beboerweb.Client.Services;
	using global::Beboerweb.Shared;
	using MatBlazor;
	using global::Beboerweb.Shared.Models.NemLeje;
	using global::Beboerweb.Client.Custom_Components.Language;
	public class SliderCarousel : LanguageSettingsComponent
	{
		/// <summary>
		/// Bound two ways to the dialog's IsOpen, so the dialog's own changes are written back
		/// here.
		/// </summary>
		private bool dialogIsOpen;

		private int howmany;

		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			// A caller-supplied class is put in front of the base class. For example, btnClass
			// "big" gives "big slider-carousel__open-btn"; null or empty gives the base class
			// alone.
			string modifierClass = !string.IsNullOrEmpty(btnClass) ? (btnClass + " slider-carousel__open-btn") : "slider-carousel__open-btn";
			__builder.OpenComponent<MatThemeProvider>(0);
			// The theme provider wraps only the open button, giving it the colors from
			// sliderCarouselThemeBtn.
			__builder.AddAttribute(1, "Theme", (object)sliderCarouselThemeBtn);
			__builder.AddAttribute(2, "ChildContent",
			(RenderFragment)((__builder2) =>
			{
				__builder2.AddMarkupContent(3, "\r\n    ");
				__builder2.OpenComponent<MatButton>(4);
				__builder2.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDialog));
				__builder2.AddAttribute(6, "Raised", true);
				__builder2.AddAttribute(7, "Label", (object)BtnOpenName);
				__builder2.AddAttribute(8, "Class", (object)modifierClass);
				__builder2.CloseComponent();
				__builder2.AddMarkupContent(9, "\r\n");
			}
			));
			__builder.CloseComponent();
			__builder.AddMarkupContent(10, "\r\n\r\n");
			__builder.OpenComponent<MatDialog>(11);
			// The dialog's own close is turned off. The close button in the header area and the
			// footer button both call OkClick, which keeps the header toggle and detail state in
			// step.
			__builder.AddAttribute(12, "CanBeClosed", false);
			__builder.AddAttribute(13, "Class", "slider-carousel");
			__builder.AddAttribute(14, "IsOpen", (object)dialogIsOpen);
			__builder.AddAttribute(15, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, EventCallback.Factory.CreateInferred(this, __value => dialogIsOpen = __value, dialogIsOpen)));
			__builder.AddAttribute(16, "ChildContent",
			(RenderFragment)((__builder2) =>
			{
				__builder2.AddMarkupContent(17, "\r\n");
				// The title bar renders only for a non-empty Title.
				if (!string.IsNullOrEmpty(Title))
				{
					__builder2.AddContent(18, "        ");
					__builder2.OpenComponent<MatDialogTitle>(19);
					__builder2.AddAttribute(20, "ChildContent",
					(RenderFragment)((__builder3) =>
					{
						__builder3.AddContent(21, Title);
					}
					));
					__builder2.CloseComponent();
					__builder2.AddMarkupContent(22, "\r\n");
				}
				__builder2.OpenComponent<MatDialogContent>(23);
				__builder2.AddAttribute(24, "Class", "slider-carousel__dialogContent");
				__builder2.AddAttribute(25, "ChildContent",
				(RenderFragment)((__builder3) =>
				{
					__builder3.AddMarkupContent(26, "\r\n\r\n");
					// With ListImages null, no swiper container, navigation or slides render, but
					// the footer still does. After an open, the list is the tenancy's files.
					if (ListImages != null)
					{
						__builder3.AddMarkupContent(27, "        <div class=\"swiper-button-prev slider-carousel__nav\"></div>\r\n        <div class=\"swiper-button-next slider-carousel__nav\"></div>\r\n");
						__builder3.AddContent(28, "        ");
						__builder3.OpenElement(29, "div");
						__builder3.AddAttribute(30, "class", "swiper-container slider-carousel__container " + (isPlantegninger ? "slider-carousel__container--plant" : ""));
						__builder3.AddMarkupContent(31, "\r\n            ");
						__builder3.OpenComponent<MatFAB>(32);
						__builder3.AddAttribute(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OkClick));
						__builder3.AddAttribute(34, "Icon", "close");
						__builder3.AddAttribute(35, "Class", "slider-carousel__close-btn");
						__builder3.CloseComponent();
						__builder3.AddMarkupContent(36, "\r\n            ");
						__builder3.OpenElement(37, "div");
						__builder3.AddAttribute(38, "class", "swiper-wrapper slider-carousel__wrapper");
						__builder3.AddMarkupContent(39, "\r\n");
						if (ListImages.Any())
						{
							// The choice of slides depends on TypeName. Pictures use
							// "departmentPictures" at width 1200, floor plans use "EGBluePrint" at
							// width 800, and files of any other type are left out.
							if (!isPlantegninger)
							{
								foreach (var file in ListImages.Where((x) => x.TypeName == "departmentPictures"))
								{
									// For example, Path "p" and FileName "a.jpg" give
									// "/n/directproviders/getImage.ashx?Image=p/a.jpg&Resolution=100&Compression=100&Width=1200".
									// The parts are concatenated without escaping.
									string baseSrc = "/n/directproviders/getImage.ashx?Image=" + file.Path + "/" + file.FileName + "&Resolution=100&Compression=100&Width=1200";
									__builder3.AddContent(40, "                            ");
									__builder3.OpenElement(41, "div");
									__builder3.AddAttribute(42, "class", "swiper-slide slider-carousel__slide");
									__builder3.AddMarkupContent(43, "\r\n                                ");
									__builder3.OpenElement(44, "img");
									__builder3.AddAttribute(45, "src", baseSrc);
									__builder3.AddAttribute(46, "class", "slider-carousel__img slider-carousel__img--dep-pics");
									__builder3.AddAttribute(47, "alt", file.FileName);
									__builder3.CloseElement();
									__builder3.AddMarkupContent(48, "\r\n                            ");
									__builder3.CloseElement();
									__builder3.AddMarkupContent(49, "\r\n");
								}
							}
							else
							{
								foreach (var file in ListImages.Where((x) => x.TypeName == "EGBluePrint"))
								{
									string baseSrc = "/n/directproviders/getImage.ashx?Image=" + file.Path + "/" + file.FileName + "&Resolution=100&Compression=100&Width=800";
									__builder3.AddContent(50, "                            ");
									__builder3.OpenElement(51, "div");
									__builder3.AddAttribute(52, "class", "swiper-slide slider-carousel__slide");
									__builder3.AddMarkupContent(53, "\r\n                                ");
									__builder3.OpenElement(54, "img");
									__builder3.AddAttribute(55, "src", baseSrc);
									// Inside this branch isPlantegninger is true, so the --plant
									// modifier is always added here.
									__builder3.AddAttribute(56, "class", "slider-carousel__img " + (isPlantegninger ? "slider-carousel__img--plant" : ""));
									__builder3.AddAttribute(57, "alt", file.FileName);
									__builder3.CloseElement();
									__builder3.AddMarkupContent(58, "\r\n                            ");
									__builder3.CloseElement();
									__builder3.AddMarkupContent(59, "\r\n");
									howmany++;
								}
							}
						}
						__builder3.AddContent(60, "            ");
						__builder3.CloseElement();
						__builder3.AddMarkupContent(61, "\r\n\r\n            <div class=\"swiper-pagination\"></div>\r\n\r\n        ");
						__builder3.CloseElement();
						__builder3.AddMarkupContent(62, "\r\n");
					}
					__builder3.AddMarkupContent(63, "\r\n\r\n\r\n        ");
					__builder3.OpenElement(64, "div");
					__builder3.AddAttribute(65, "class", "slider-carousel__footer");
					__builder3.AddMarkupContent(66, "\r\n            ");
					__builder3.OpenComponent<MatButton>(67);
					__builder3.AddAttribute(68, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OkClick));
					__builder3.AddAttribute(69, "Class", "slider-carousel__close-btn-footer");
					// The label comes from the inherited language table under the key CLOSE.
					__builder3.AddAttribute(70, "Label", CurrentLanguageHashtable["CLOSE"].ToString());
					__builder3.AddAttribute(71, "Outlined", true);
					__builder3.AddAttribute(72, "TrailingIcon", "close");
					__builder3.CloseComponent();
					__builder3.AddMarkupContent(73, "\r\n        ");
					__builder3.CloseElement();
					__builder3.AddMarkupContent(74, "\r\n\r\n    ");
				}
				));
				__builder2.CloseComponent();
				__builder2.AddMarkupContent(75, "\r\n\r\n");
			}
			));
			__builder.CloseComponent();

		}
		#pragma warning restore 1998
		/// <summary>
		/// Colors are given as CSS variables, so the page's stylesheet decides the actual values.
		/// </summary>
		private MatTheme sliderCarouselThemeBtn = new MatTheme{
			Primary = "var(--color-blue29);",
			OnPrimary =	"var(--color-white)"
			};
		[Parameter]
		public string Title { get; set; }
		[Parameter]
		public List<File> ListImages { get; set; }
		[Parameter]
		public bool isPlantegninger { get; set; }
		[Parameter]
		public string btnClass { get; set; }
		/// <summary>
		/// Used as the button label when the caller passes none.
		/// </summary>
		[Parameter]
		public string BtnOpenName { get; set; } = "Open slider";

		/// <summary>
		/// The flag is set before Togheader, so the re-render inside showDetailx shows the dialog
		/// along with the new slides.
		/// </summary>
		public async Task OpenDialog()
		{
			dialogIsOpen = true;
			if (dialogIsOpen)
				await Togheader();
		}
		/// <summary>
		/// The order matters. The dialog is closed first, then Togheader toggles the header back
		/// and, because the details are loaded, clears them. Last, the image list is emptied so a
		/// later open starts from freshly fetched files. Clear empties the list object that
		/// ListImages refers to, which after an open is the tenancy's Files list.
		/// </summary>
		public async Task OkClick()
		{
			dialogIsOpen = false;
			await Togheader();
			ListImages.Clear();
			howmany = 0;
		}
		/// <summary>
		/// The header toggle and the detail toggle always run together, in this order, for both
		/// opening and closing.
		/// </summary>
		public async Task Togheader()
		{
			await JSRuntime.InvokeVoidAsync("toggleHeader");
			await showDetailx();
		}
		/// <summary>
		/// CompanyNo, DepartmentNo and TenancyNo are read on each fetch in showDetailx to look up
		/// the tenancy.
		/// </summary>
		[Parameter]
		public int CompanyNo { get; set; }

		[Parameter]
		public int DepartmentNo { get; set; }

		[Parameter]
		public int TenancyNo { get; set; }
		/// <summary>
		/// Details being null marks the closed state; showDetailx uses it to decide between
		/// fetching and clearing.
		/// </summary>
		private TenancyNemlejeBase data = new TenancyNemlejeBase();

		/// <summary>
		/// The first call, or any call after a clear, fetches the tenancy detail and adopts its
		/// files as ListImages. The next call sets Details back to null. In both cases the
		/// component re-renders and the slidercarousel script runs again.
		/// </summary>
		public async Task showDetailx()
		{
			if (data.Details == null)
			{
				data.Details = await tenanciesClient.getTenancyDetail(CompanyNo, DepartmentNo, TenancyNo).ConfigureAwait(false);

				ListImages = data.Details.Tenancy.Files;

			}
			else
			{
				data.Details = null;
			}
			StateHasChanged();
			// Runs after both the fetch and the clear, so the script is invoked on every open and
			// every close.
			await JSRuntime.InvokeVoidAsync("slidercarousel");
		}
		[Inject]
		private TenanciesClient tenanciesClient { get; set; }
		[Inject]
		private IJSRuntime JSRuntime { get; set; }


	}
}
#pragma warning restore 1591
