/*
 * Renders a plain text input and reports its value only once typing pauses. Each keyup restarts a
 * one-shot timer. When the timer fires, the current text is read through the JavaScript function
 * GetValue for the element with id "text" and passed to OnUserFinishedTyping. Dispose unhooks and
 * releases the timer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;

namespace Beboerweb.Client.Custom_Components.PartialViews
{
    public class DebounceInputText : ComponentBase, IDisposable
    {
        [Inject]
        private IJSRuntime jsRuntime { get; set; }

        private System.Timers.Timer timer = new System.Timers.Timer();
        [Parameter]  public string Placeholder { get; set; }
        [Parameter] public int DebounceTimeMilliseconds { get; set; }
        [Parameter] public EventCallback<string> OnUserFinishedTyping { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "class", "mat-text-field-input mdc-text-field__input");
            builder.AddAttribute(2, "id", "text");
            builder.AddAttribute(3, "placeholder", Placeholder);
            builder.AddAttribute(4, "type", "text");
            builder.AddAttribute(5, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnInternalInput));
            builder.CloseElement();
        }
        
        protected override void OnInitialized() {
            // Read once at initialization, so later changes to DebounceTimeMilliseconds have no
            // effect; System.Timers.Timer rejects a zero or negative interval here.
            timer.Interval = DebounceTimeMilliseconds;
            // One-shot mode: the timer fires once per restart rather than repeatedly.
            timer.AutoReset = false;
            timer.Elapsed += OnInternalElapsed;
        }
        
        private async void OnInternalElapsed(object sender, System.Timers.ElapsedEventArgs args)
        {
            // The input has no value binding, so the text is read from the DOM at the moment the
            // timer fires.
            var result = await jsRuntime.InvokeAsync<string>("GetValue", "text");
            
            await OnUserFinishedTyping.InvokeAsync(result);
        }

        private void OnInternalInput() {
            // Stop then Start resets the countdown. With 300 ms and keys 100 ms apart, the
            // callback fires once, 300 ms after the last key.
            timer.Stop();
            timer.Start();
        }

        public void Dispose() {
            timer.Elapsed -= OnInternalElapsed;
            timer.Dispose();
        }
    }
}
