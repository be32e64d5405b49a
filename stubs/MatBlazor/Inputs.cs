// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
// Text field, date picker, checkbox and slide toggle. All bind both ways through Value/ValueChanged.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MatBlazor
{
    public abstract class MatInputBase<TValue> : MatComponentBase
    {
        [Parameter] public TValue Value { get; set; }
        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
        [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }
        [Parameter] public string Label { get; set; }

        /// <summary>Converts what the element sent and, when it is a new value, reports it.</summary>
        protected Task SetValueAsync(object raw) =>
            MatValue.TryParse(raw, out TValue value) ? SetParsedValueAsync(value) : Task.CompletedTask;

        protected async Task SetParsedValueAsync(TValue value)
        {
            if (EqualityComparer<TValue>.Default.Equals(value, Value))
                return;
            Value = value;
            await ValueChanged.InvokeAsync(value);
        }

        /// <summary>
        /// A label and an input in a div. The input takes the captured attributes and reacts to both
        /// "change" and "input".
        /// </summary>
        protected void RenderField(RenderTreeBuilder builder, string wrapperClass, string type, string inputClass,
            bool required, bool readOnly, string icon, bool iconTrailing, EventCallback<FocusEventArgs> focusOut, RenderFragment childContent)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", wrapperClass);
            builder.AddAttribute(2, "style", Style);
            if (!string.IsNullOrEmpty(Label))
            {
                builder.OpenElement(3, "label");
                builder.AddAttribute(4, "class", "mat-field-label");
                builder.AddAttribute(5, "for", Id);
                builder.AddContent(6, Label);
                builder.CloseElement();
            }
            if (!iconTrailing) MatIcon.Render(builder, 7, icon, "mat-field-icon");
            builder.OpenElement(8, "input");
            builder.AddAttribute(9, "type", type);
            builder.AddMultipleAttributes(10, Attributes);
            builder.AddAttribute(11, "id", Id);
            builder.AddAttribute(12, "class", inputClass);
            builder.AddAttribute(13, "value", MatValue.Format(Value));
            builder.AddAttribute(14, "required", required);
            builder.AddAttribute(15, "readonly", readOnly);
            builder.AddAttribute(16, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value)));
            builder.AddAttribute(17, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value)));
            if (focusOut.HasDelegate) builder.AddAttribute(18, "onfocusout", focusOut);
            builder.CloseElement();
            if (iconTrailing) MatIcon.Render(builder, 19, icon, "mat-field-icon");
            builder.AddContent(20, childContent);
            builder.CloseElement();
        }

        /// <summary>A labelled checkbox input, used by MatCheckbox and MatSlideToggle.</summary>
        protected void RenderCheck(RenderTreeBuilder builder, string cssClass, string role)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", Css(cssClass, Class));
            builder.AddAttribute(3, "style", Style);
            // A click here must not also toggle an expansion panel summary around it.
            builder.AddEventStopPropagationAttribute(4, "onclick", true);
            builder.OpenElement(5, "label");
            builder.OpenElement(6, "input");
            builder.AddAttribute(7, "type", "checkbox");
            builder.AddAttribute(8, "role", role);
            builder.AddMultipleAttributes(9, Attributes);
            builder.AddAttribute(10, "checked", Value is bool on && on);
            builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value)));
            builder.CloseElement();
            if (!string.IsNullOrEmpty(Label))
            {
                builder.OpenElement(12, "span");
                builder.AddAttribute(13, "class", "mat-check-label");
                builder.AddContent(14, Label);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class MatTextField<TValue> : MatInputBase<TValue>
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string Type { get; set; }
        [Parameter] public string InputClass { get; set; }
        [Parameter] public string Icon { get; set; }
        [Parameter] public bool IconTrailing { get; set; }
        [Parameter] public bool Required { get; set; }
        [Parameter] public bool ReadOnly { get; set; }
        [Parameter] public bool Outlined { get; set; }
        [Parameter] public bool FullWidth { get; set; }
        /// <summary>
        /// Accepted but ignored, as no helper text is rendered; in MatBlazor it keeps the field's
        /// helper text shown rather than only while the field has focus.
        /// </summary>
        [Parameter] public bool HelperTextPersistent { get; set; }
        [Parameter] public EventCallback<FocusEventArgs> OnFocusOut { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) =>
            RenderField(builder,
                Css("mat-text-field", Outlined ? "mat-text-field-outlined" : null, FullWidth ? "mat-text-field-fullwidth" : null),
                Type ?? "text", Css("mat-text-field-input", Class, InputClass), Required, ReadOnly, Icon, IconTrailing,
                OnFocusOut, ChildContent);
    }

    public class MatStringField : MatTextField<string>
    {
    }

    /// <summary>An &lt;input type="date"&gt; for DateTime or DateTime?. Format is kept but the browser shows the date.</summary>
    public class MatDatePicker<TValue> : MatInputBase<TValue>
    {
        [Parameter] public string Format { get; set; }
        [Parameter] public bool Outlined { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) =>
            RenderField(builder, Css("mat-date-picker", Outlined ? "mat-text-field-outlined" : null),
                "date", Css("mat-date-picker-input", Class), false, false, null, false, default, null);
    }

    public class MatCheckbox<TValue> : MatInputBase<TValue>
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder) => RenderCheck(builder, "mat-checkbox", null);
    }

    public class MatSlideToggle<TValue> : MatInputBase<TValue>
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder) => RenderCheck(builder, "mat-slide-toggle", "switch");
    }
}
