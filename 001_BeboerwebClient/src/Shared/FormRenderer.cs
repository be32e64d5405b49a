/*
 * Renders a form described by a list of FormField objects, emitting one wrapper div per field with
 * an HTML element chosen by the field's InputType. On initialization the component fetches the
 * form with the given id through formClient and deserializes its Json into formFields, replacing
 * any list the parent passed in, then resets choices, file collections and dates according to each
 * field's Type. Edits are written straight back into the FormField objects, and FormFieldsChanged
 * then hands the whole list to the parent. Upload fields show the files held in selectedFiles with
 * read progress, plus stored file items whose delete buttons call documentLibraryClient.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Beboerweb.Client.Services;
using Beboerweb.Shared.Models.Eltevia;
using BlazorInputFile;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;

namespace Beboerweb.Client.Shared
{
    public class FormRenderer : ComponentBase
    {
        /// <summary>
        /// Key passed to formClient.GetFormByIdAsync when the component initializes.
        /// </summary>
        [Parameter] public int id { get; set; }
        /// <summary>
        /// Declared as a parameter, but OnInitializedAsync overwrites it with the fields
        /// deserialized from the fetched form, so a value from the parent does not survive
        /// initialization.
        /// </summary>
        [Parameter] public List<FormField> formFields { get; set; }
        [Parameter] public EventCallback<List<FormField>> FormFieldsChanged { get; set; }
        [Inject] DocumentLibraryClient documentLibraryClient { get; set; }
        [Inject] FormClient formClient { get; set; }
        private Form form;
        private string status;
        /// <summary>
        /// A single array for the whole component, so every upload field renders the same file
        /// rows.
        /// </summary>
        private IFileListEntry[] selectedFiles;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>FormRenderer</h3>\r\n\r\n");

            // Blazor renders once while OnInitializedAsync is still awaiting the form, and
            // formFields can still be null at that point.
            if (formFields != null) {
                foreach (var field in formFields) {
                    // Each field gets its own div, which is closed after the switch whatever case
                    // ran.
                    builder.OpenElement(1, "div");

                    // Sequence numbers are fixed per source position, as Blazor's diffing
                    // requires, and leave gaps where AddValueBinding takes three numbers: the
                    // select binding uses 18, 19 and 20, so its options start at 21.
                    switch (field.InputType) {
                        case "header":
                            builder.OpenElement(2, "h1");
                            builder.AddContent(3, field.Label);
                            builder.CloseElement();
                            break;
                        case "paragraph":
                            builder.OpenElement(4, "p");
                            builder.AddContent(5, field.Label);
                            builder.CloseElement();
                            break;
                        case "newline":
                            // A newline field produces only an empty span and has no binding.
                            builder.AddMarkupContent(6, "<span></span>");
                            break;
                        case "checkbox":
                            builder.OpenElement(7, "input");
                            builder.AddAttribute(8, "type", "checkbox");
                            // For a checkbox, Blazor delivers a bool in ChangeEventArgs.Value, so
                            // HandleCheckboxChanged stores "True" or "False" in field.Value.
                            builder.AddAttribute(9, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, eventArgs => HandleCheckboxChanged(field, eventArgs.Value)));
                            builder.AddAttribute(10, "aria-label", field.SystemName);
                            // Blazor writes a bool attribute only when it is true, so required
                            // appears only on fields marked Required.
                            builder.AddAttribute(11, "required", field.Required);
                            // Only notifies the parent; the stored value comes from the onchange
                            // handler above.
                            builder.AddAttribute(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnFormFieldsChanged));
                            builder.CloseElement();
                            builder.AddContent(13, field.Name);
                            break;
                        case "select": //not a MatBlazor component
                            builder.OpenElement(14, "select");
                            builder.AddAttribute(15, "name", field.SystemName);
                            builder.AddAttribute(16, "placeholder", field.Name);
                            builder.AddAttribute(17, "required", field.Required);
                            AddValueBinding(builder, 18, field);
                            // Each entry in field.Values becomes one option, with its value
                            // attribute and visible label taken from the entry.
                            foreach (var item in field.Values) {
                                builder.OpenElement(21, "option");
                                builder.AddAttribute(22, "value", item.value);
                                builder.AddContent(23, item.label);
                                builder.CloseElement();
                            }
                            builder.CloseElement();
                            break;
                        case "textarea": //not a MatBlazor component
                            builder.OpenElement(24, "textarea");
                            builder.AddAttribute(25, "placeholder", field.Name);
                            builder.AddAttribute(26, "id", field.SystemName);
                            builder.AddAttribute(27, "name", field.SystemName);
                            builder.AddAttribute(28, "required", field.Required);
                            AddValueBinding(builder, 29, field);
                            builder.AddContent(32, " ");
                            builder.CloseElement();
                            break;
                        case "datetime":
                            builder.OpenElement(33, "input");
                            builder.AddAttribute(34, "placeholder", field.Name);
                            builder.AddAttribute(35, "type", "datetime");
                            builder.AddAttribute(36, "name", field.SystemName);
                            // The browser accepts only four digits, dash, two digits, dash, two
                            // digits, a space, two digits, colon, two digits.
                            builder.AddAttribute(37, "pattern", "(\\d{4})-(\\d{2})-(\\d{2}) (\\d{2}):(\\d{2})");
                            builder.AddAttribute(38, "required", field.Required);
                            AddValueBinding(builder, 39, field);
                            builder.CloseElement();
                            break;
                        case "date":
                            builder.OpenElement(42, "input");
                            builder.AddAttribute(43, "name", field.SystemName);
                            builder.AddAttribute(44, "type", "date");
                            builder.AddAttribute(45, "placeholder", field.Name);
                            builder.AddAttribute(46, "required", field.Required);
                            // Passed through unchanged as a plain attribute on the date input.
                            builder.AddAttribute(47, "md-open-on-focus", true);
                            AddValueBinding(builder, 48, field);
                            builder.CloseElement();
                            break;
                        case "email":
                            builder.OpenElement(51, "input");
                            builder.AddAttribute(52, "placeholder", field.Name);
                            builder.AddAttribute(53, "id", field.SystemName);
                            builder.AddAttribute(54, "name", field.SystemName);
                            // In this case InputType is always "email", so it becomes the input
                            // type.
                            builder.AddAttribute(55, "type", field.InputType);
                            builder.AddAttribute(56, "required", field.Required);
                            AddValueBinding(builder, 57, field);
                            builder.CloseElement();
                            break;
                        case "cpr":
                            builder.OpenElement(60, "input");
                            builder.AddAttribute(61, "placeholder", field.Name);
                            builder.AddAttribute(62, "id", field.SystemName);
                            builder.AddAttribute(63, "name", field.SystemName);
                            builder.AddAttribute(64, "type", "text");
                            builder.AddAttribute(65, "required", field.Required);
                            builder.AddAttribute(66, "trim", "true");
                            // The browser checks the text against this pattern before the form can
                            // be submitted; the value itself is stored as typed.
                            builder.AddAttribute(67, "pattern", "^(?:(?:31(?:0[13578]|1[02])|(?:30|29)(?:0[13-9]|1[0-2])|(?:0[1-9]|1[0-9]|2[0-8])(?:0[1-9]|1[0-2]))[0-9]{2}-?[0-9]|290200-?[4-9]|2902(?:(?!00)[02468][048]|[13579][26])-?[0-3])[0-9]{3}|000000-?0000$");
                            AddValueBinding(builder, 68, field);
                            builder.CloseElement();
                            break;
                        case "upload":
                            // Static markup with no handlers attached.
                            builder.AddMarkupContent(71, "<div class=\"drag-drop-zone\">\r\n                    </div>\r\n");
                            if (selectedFiles != null) {
                                foreach (var file in selectedFiles) {
                                    // A read has begun once the file's data stream position has
                                    // moved past zero.
                                    var progress = (file.Data.Position > 0);
                                    builder.OpenElement(72, "div");
                                    builder.AddAttribute(73, "class", "file-row");
                                    builder.OpenElement(74, "div");
                                    builder.OpenElement(75, "h2");
                                    builder.AddContent(76, file.Name);
                                    builder.CloseElement();
                                    builder.AddMarkupContent(77, "\r\n                                    Size: ");
                                    builder.OpenElement(78, "strong");
                                    builder.AddContent(79, file.Size);
                                    builder.AddContent(80, " bytes");
                                    builder.CloseElement();
                                    builder.AddMarkupContent(81, ";\r\n                                    Last modified: ");
                                    builder.OpenElement(82, "strong");
                                    builder.AddContent(83, file.LastModified.ToShortDateString());
                                    builder.CloseElement();
                                    builder.AddMarkupContent(84, ";\r\n                                    Type: ");
                                    builder.OpenElement(85, "strong");
                                    builder.AddContent(86, file.Type);
                                    builder.CloseElement();
                                    builder.CloseElement();
                                    builder.CloseElement();

                                    if (progress) {
                                        builder.OpenElement(87, "span");
                                        builder.AddContent(88, "Loaded ");
                                        // Worked example: with 512 bytes read of a 2048-byte file,
                                        // 100.0 * 512 / 2048 = 25, shown as "Loaded 25%".
                                        builder.AddContent(89, (100.0 * file.Data.Position / file.Size).ToString("0"));
                                        builder.AddContent(90, "%");
                                        builder.CloseElement();
                                    } else {
                                        builder.AddMarkupContent(91, "<span>Load</span>");
                                    }
                                }
                            }

                            // Both the collection and its list are checked because
                            // OnInitializedAsync sets fileitems to null for file fields.
                            if (field.FormFiles != null && field.FormFiles.fileitems != null) {
                                foreach (var fileItem in field.FormFiles.fileitems) {
                                    builder.OpenElement(92, "p");
                                    builder.AddContent(93, fileItem.FileName);
                                    builder.CloseElement();
                                    builder.OpenElement(94, "p");
                                    builder.AddContent(95, fileItem.FriendlyName);
                                    builder.CloseElement();
                                    builder.OpenElement(96, "button");
                                    // The foreach variable is new on each pass, so every button's
                                    // lambda captures its own fileItem and deletes only that item.
                                    builder.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => HandleDeleteFile(e, field, fileItem)));
                                    builder.AddContent(98, "Slet");
                                    builder.CloseElement();
                                }
                            }
                            break;
                        // Any unlisted InputType becomes a plain input that uses the InputType
                        // text as its type attribute.
                        default:
                            builder.OpenElement(99, "input");
                            builder.AddAttribute(100, "placeholder", field.Name);
                            builder.AddAttribute(101, "id", field.SystemName);
                            builder.AddAttribute(102, "name", field.SystemName);
                            builder.AddAttribute(103, "type", field.InputType);
                            builder.AddAttribute(104, "required", field.Required);
                            builder.AddAttribute(105, "trim", "true");
                            AddValueBinding(builder, 106, field);
                            builder.CloseElement();
                            break;
                    }

                    builder.CloseElement();
                }
            }
        }

        /// <summary>
        /// Takes three consecutive sequence numbers starting at sequence. Input writes the text back
        /// into field.Value and then notifies the parent, and change writes it back as well.
        /// </summary>
        private void AddValueBinding(RenderTreeBuilder builder, int sequence, FormField field)
        {
            // The lambda stores the new text before returning the notification task, so the parent
            // receives the list with the edit already applied.
            builder.AddAttribute(sequence, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, eventArgs => { field.Value = eventArgs.Value?.ToString(); return OnFormFieldsChanged(eventArgs); }));
            builder.AddAttribute(sequence + 1, "value", BindConverter.FormatValue(field.Value));
            // CreateBinder writes the changed text into field.Value, and field.Value is also the
            // current value the binder is given.
            builder.AddAttribute(sequence + 2, "onchange", EventCallback.Factory.CreateBinder(this, __value => field.Value = __value, field.Value));
            // Marks the value attribute as one the browser changes on its own, so the renderer's
            // diff accounts for the user's edits; it applies to the element that is currently
            // open.
            builder.SetUpdatesAttributeName("value");
        }

        protected override async Task OnInitializedAsync()
        {
            form = await formClient.GetFormByIdAsync(id);
            // The form stores its fields as a JSON array in form.Json, which is deserialized
            // directly into FormField objects.
            formFields = JsonConvert.DeserializeObject<List<FormField>>(form.Json);

            foreach (var field in formFields) {
                // Clears every option's selected flag for choice fields, so no option starts out
                // preselected.
                if (field.Type == "radio-group" || field.Type == "select" || field.Type == "checkbox-group") {
                    foreach (var x in field.Values) {
                        x.selected = false;
                    }
                } else if (field.Type == "file") {
                    // File fields start with an empty collection whose fileitems is null;
                    // HandleSelection creates the list on the first upload.
                    field.FormFiles = new FileItemCollection {
                        fileitems = null,
                        next = "",
                        totalrows = 0
                    };

                } else if (field.Type == "date") {
                    // Date fields default to today, stored both as text in the yyyy-MM-dd form a
                    // date input shows and writes back, and as DateValue.
                    field.Value = DateTime.Now.ToString("yyyy-MM-dd");
                    field.DateValue = DateTime.Now;
                }
            }
        }

        private async Task HandleSelection(FormField field, IFileListEntry[] files) 
        {
            // Stored for BuildRenderTree, which draws a row and progress for each of these files.
            selectedFiles = files;

            // Both levels are created lazily, so uploads work whether or not the field was
            // initialized as a file field.
            if (field.FormFiles == null) {
                field.FormFiles = new FileItemCollection();
            }
            if (field.FormFiles.fileitems == null) {
                field.FormFiles.fileitems = new List<FileItem>();
            }

            foreach (var file in selectedFiles) {
                // The read callback raises OnDataRead, and InvokeAsync runs StateHasChanged on the
                // renderer's context so the loaded percentage updates as data is read.
                file.OnDataRead += (sender, eventArgs) => { 
                    this.InvokeAsync(StateHasChanged); 
                };

                // Each upload is awaited before the next one starts, so files are sent one at a
                // time, and the FileItem returned for each is appended in that order.
                await documentLibraryClient.PutFile(file, "formfiles")
                    .ContinueWith(task => {
                        field.FormFiles.fileitems.Add(task.Result);
                    });
            }
        }

        private void HandleCheckboxChanged(FormField field, object value) {
            field.Value = value.ToString();
        }

        private async Task HandleDeleteFile(EventArgs e, FormField field, FileItem fileItemToBeDeleted) {
            // The file is deleted through the client before it is removed locally, so the list
            // changes only after the delete call has completed.
            await documentLibraryClient.DeleteFile(fileItemToBeDeleted);
            field.FormFiles.fileitems.Remove(fileItemToBeDeleted);
        }

        private Task OnFormFieldsChanged(ChangeEventArgs e)
        {
            // The event args are not used; the parent always receives the component's own
            // formFields list, including any edits made in place.
            return FormFieldsChanged.InvokeAsync(formFields);
        }
    }
}
