/*
 * Renders a fixed file-upload block: a browse link with a cloud icon, a text area and a file input
 * that allows several files to be selected.
 */
#pragma warning disable 1591

namespace Beboerweb.Client.Shared
{
	using System.Net.Http;
	using System.Text.Json;
	using System.Text.Json.Serialization;
	using Microsoft.AspNetCore.Components;
	using Microsoft.AspNetCore.Components.Forms;
	using Microsoft.AspNetCore.Components.Rendering;
	using Microsoft.AspNetCore.Components.Routing;
	using Microsoft.AspNetCore.Components.Web;
	using Microsoft.AspNetCore.Components.Web.Virtualization;
	using Microsoft.AspNetCore.Components.WebAssembly.Http;
	using Microsoft.JSInterop;
	using global::Beboerweb.Client;
	/// <summary>
	/// Has no parameters, fields or event handlers, so every instance renders the same output.
	/// </summary>
	public class Upload : ComponentBase
	{
		#pragma warning disable 1998
		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			// The whole block is added as a single markup frame. The ng- attributes and the
			// placeholders in double braces go to the browser unchanged, and no code here reads
			// the input's selection.
			__builder.AddMarkupContent(0, "<div class=\"file-upload\">\r\n    <a href=\"javascript:void(0);\" class=\"browse\"><md-icon md-font-icon=\"cloud_upload\">cloud_upload</md-icon></a>\r\n    <span ng-show=\"!uploadinprogress\"><span ng-bind=\"initialText\"></span>&nbsp;<span class=\"upload\"><a href=\"javascript:void(0)\">{{::browseText}}</a><input type=\"file\" id=\"fileinput\" ng-model=\"file\" multiple accept=\"{{acceptedFiles}}\" aria-label=\"file\"></span></span>\r\n    <span ng-show=\"uploadinprogress\">{{ 'UPLOADNOW' | translate }} {{totalFilesUploadedCount}} {{ 'OUTOF' | translate }} {{totalFilesSelectedCount}}</span>\r\n</div>");
		}
		#pragma warning restore 1998
	}
}
#pragma warning restore 1591
