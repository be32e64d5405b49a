// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
// Shared base classes and the string <-> value conversion used by the input components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MatBlazor
{
    /// <summary>Id, Class, Style and the captured unmatched attributes shared by every component.</summary>
    public abstract class MatComponentBase : ComponentBase
    {
        [Parameter] public string Id { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public string Style { get; set; }
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> Attributes { get; set; }

        protected static string Css(params string[] parts) =>
            string.Join(" ", parts.Where(p => !string.IsNullOrWhiteSpace(p)));
    }

    /// <summary>A component that renders one element around its ChildContent.</summary>
    public abstract class MatContentBase : MatComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected virtual string Tag => "div";
        protected abstract string CssClass { get; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, Tag);
            builder.AddMultipleAttributes(1, Attributes);
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", Css(CssClass, Class));
            builder.AddAttribute(4, "style", Style);
            builder.AddContent(5, ChildContent);
            builder.CloseElement();
        }
    }

    /// <summary>Turns values into the strings put in inputs, and input strings back into values.</summary>
    internal static class MatValue
    {
        public static string Format(object value) => value switch
        {
            null => "",
            DateTime d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString()
        };

        /// <summary>True when values of the type can stand for themselves as option values.</summary>
        public static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(Guid);
        }

        public static bool TryParse<T>(object raw, out T result)
        {
            result = default;
            if (raw is T same)
            {
                result = same;
                return true;
            }
            var text = raw as string ?? Format(raw);
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target == typeof(string))
            {
                result = (T)(object)text;
                return true;
            }
            if (string.IsNullOrWhiteSpace(text))
            {
                // Empty input means "no value" for nullable and reference types only.
                return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            }
            try
            {
                object value;
                if (target.IsEnum) value = Enum.Parse(target, text, true);
                else if (target == typeof(DateTime)) value = DateTime.Parse(text, CultureInfo.InvariantCulture);
                else if (target == typeof(bool)) value = text == "on" || bool.Parse(text);
                else if (target == typeof(Guid)) value = Guid.Parse(text);
                else value = Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
                result = (T)value;
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}
