// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
// MatSelect renders a native <select>. Its MatOption children register themselves through a cascading
// value and render nothing; the select renders one <option> per registered child. Anything else in the
// ChildContent (the client puts checkboxes there) is rendered below the select.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MatBlazor
{
    internal interface IMatOption
    {
        object OptionValue { get; }
        string Id { get; }
        string Class { get; }
        string Style { get; }
        Dictionary<string, object> Attributes { get; }
        RenderFragment ChildContent { get; }
    }

    internal interface IMatSelect
    {
        void Add(IMatOption option);
        void Remove(IMatOption option);
        void Refresh();
    }

    public class MatSelect<TValue> : MatInputBase<TValue>, IMatSelect
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public bool Outlined { get; set; }
        [Parameter] public bool FullWidth { get; set; }

        private readonly List<IMatOption> options = new();

        // Simple values (strings, numbers, ...) are their own option value; others are mapped by index.
        private static readonly bool simple = MatValue.IsSimple(typeof(TValue));

        private string KeyOf(int index) => simple ? MatValue.Format(options[index].OptionValue) : index.ToString();

        private string CurrentKey =>
            simple ? MatValue.Format(Value)
            : options.FindIndex(o => Equals(o.OptionValue, Value)) is var i && i >= 0 ? i.ToString() : null;

        void IMatSelect.Add(IMatOption option)
        {
            options.Add(option);
            StateHasChanged();
        }

        void IMatSelect.Remove(IMatOption option)
        {
            if (options.Remove(option)) StateHasChanged();
        }

        void IMatSelect.Refresh() => StateHasChanged();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", Css("mat-select", Outlined ? "mat-select-outlined" : null,
                FullWidth ? "mat-select-fullwidth" : null, Class));
            builder.AddAttribute(3, "style", Style);
            if (!string.IsNullOrEmpty(Label))
            {
                builder.OpenElement(4, "label");
                builder.AddAttribute(5, "class", "mat-field-label");
                builder.AddContent(6, Label);
                builder.CloseElement();
            }
            if (options.Count > 0)
            {
                var current = CurrentKey;
                var matched = Enumerable.Range(0, options.Count).Any(i => KeyOf(i) == current);
                // This draws a native <select> with one <option> per registered option.
                // MatBlazor's own MatSelect instead draws a Material dropdown: an anchor plus a
                // menu of list items.
                builder.OpenElement(7, "select");
                builder.AddMultipleAttributes(8, Attributes);
                builder.AddAttribute(9, "class", "mat-select-input");
                builder.AddAttribute(10, "value", matched ? current : "");
                builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeAsync));
                if (!matched)
                {
                    // Nothing chosen yet: an empty, unselectable first entry.
                    builder.OpenElement(12, "option");
                    builder.AddAttribute(13, "value", "");
                    builder.AddAttribute(14, "disabled", true);
                    builder.CloseElement();
                }
                for (var i = 0; i < options.Count; i++)
                {
                    var option = options[i];
                    var key = KeyOf(i);
                    builder.OpenElement(16, "option");
                    // The option's own onclick is raised by OnChangeAsync instead (see there).
                    builder.AddMultipleAttributes(17, option.Attributes?.Where(a => !IsOnClick(a.Key)));
                    builder.AddAttribute(18, "value", key);
                    builder.AddAttribute(20, "id", option.Id);
                    builder.AddAttribute(21, "class", option.Class);
                    builder.AddAttribute(22, "style", option.Style);
                    builder.AddContent(23, option.ChildContent);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "mat-select-items");
            builder.OpenComponent<CascadingValue<IMatSelect>>(26);
            builder.AddComponentParameter(27, "Value", this);
            builder.AddComponentParameter(28, "IsFixed", true);
            builder.AddComponentParameter(29, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        private async Task OnChangeAsync(ChangeEventArgs e)
        {
            var raw = MatValue.Format(e.Value);
            var index = Enumerable.Range(0, options.Count).FirstOrDefault(i => KeyOf(i) == raw, -1);
            if (index < 0)
            {
                await SetValueAsync(raw);
                return;
            }
            var option = options[index];
            if (option.OptionValue is TValue typed) await SetParsedValueAsync(typed);
            else if (option.OptionValue == null) await SetParsedValueAsync(default);
            else await SetValueAsync(option.OptionValue);

            // A native <option> gets no click in most browsers, so an onclick given to the chosen
            // option (the client's language options use one) is raised here, after the new value.
            var onClick = option.Attributes?.FirstOrDefault(a => IsOnClick(a.Key)).Value;
            switch (onClick)
            {
                case EventCallback<MouseEventArgs> callback: await callback.InvokeAsync(new MouseEventArgs()); break;
                case EventCallback callback: await callback.InvokeAsync(); break;
                case MulticastDelegate handler:
                    await new EventCallback<MouseEventArgs>(handler.Target as IHandleEvent, handler).InvokeAsync(new MouseEventArgs());
                    break;
            }
        }

        private static bool IsOnClick(string name) => string.Equals(name, "onclick", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Registers itself with the enclosing MatSelect, which renders it as an &lt;option&gt;.</summary>
    public class MatOption<TValue> : MatComponentBase, IMatOption, IDisposable
    {
        [Parameter] public TValue Value { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [CascadingParameter] private IMatSelect Select { get; set; }

        private IMatSelect registeredWith;
        private TValue shownValue;

        object IMatOption.OptionValue => Value;

        protected override void OnParametersSet()
        {
            if (registeredWith == null && Select != null)
            {
                registeredWith = Select;
                shownValue = Value;
                Select.Add(this);
            }
            else if (registeredWith != null && !EqualityComparer<TValue>.Default.Equals(shownValue, Value))
            {
                shownValue = Value;
                registeredWith.Refresh();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Select != null) return;
            // Outside a MatSelect: a plain option.
            builder.OpenElement(0, "option");
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "value", MatValue.Format(Value));
            builder.AddAttribute(3, "id", Id);
            builder.AddAttribute(4, "class", Class);
            builder.AddAttribute(5, "style", Style);
            builder.AddContent(6, ChildContent);
            builder.CloseElement();
        }

        public void Dispose() => registeredWith?.Remove(this);
    }

    public class MatOptionString : MatOption<string>
    {
    }
}
