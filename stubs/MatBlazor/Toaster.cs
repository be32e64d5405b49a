// Stand-in for the MatBlazor package (not served by the package registry), written from the client's uses.
// IMatToaster keeps the current toasts in Toasts; MatToastContainer shows them and removes each one after
// its VisibleStateDuration (unless it requires interaction).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;

namespace MatBlazor
{
    public class MatToastConfiguration
    {
        public MatToastPosition Position { get; set; } = MatToastPosition.TopCenter;
        public bool PreventDuplicates { get; set; }
        public bool NewestOnTop { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool RequireInteraction { get; set; }
        /// <summary>How long a toast stays, in milliseconds.</summary>
        public int VisibleStateDuration { get; set; } = 5000;
        /// <summary>
        /// MaximumOpacity and the show and hide step and transition durations below are kept but
        /// never read here, so toasts appear and vanish at once. MatBlazor fades each toast in and
        /// out using these values.
        /// </summary>
        public int MaximumOpacity { get; set; } = 100;
        public int ShowStepDuration { get; set; }
        public int ShowTransitionDuration { get; set; }
        public int HideStepDuration { get; set; }
        public int HideTransitionDuration { get; set; }
        public string Class { get; set; }
    }

    /// <summary>One toast. The configuration in force when it was added is copied into it.</summary>
    public class MatToast
    {
        public string Message { get; init; }
        public MatToastType Type { get; init; }
        public string Title { get; init; }
        public string Icon { get; init; }
        public string Class { get; init; }
        public int VisibleStateDuration { get; init; }
        public bool RequireInteraction { get; init; }
        public bool ShowCloseButton { get; init; }
    }

    public interface IMatToaster
    {
        /// <summary>Settings used for toasts added from now on.</summary>
        MatToastConfiguration Configuration { get; }

        /// <summary>The toasts currently shown, in display order.</summary>
        IReadOnlyList<MatToast> Toasts { get; }

        /// <summary>Raised after a toast is added or removed.</summary>
        event Action ToastsChanged;

        MatToast Add(string message, MatToastType type, string title = null, string icon = null);

        void Remove(MatToast toast);

        void Clear();
    }

    public class MatToaster : IMatToaster
    {
        private readonly List<MatToast> toasts = new();

        public MatToaster(MatToastConfiguration configuration = null) =>
            Configuration = configuration ?? new MatToastConfiguration();

        public MatToastConfiguration Configuration { get; }

        public IReadOnlyList<MatToast> Toasts
        {
            get { lock (toasts) return toasts.ToList(); }
        }

        public event Action ToastsChanged;

        public MatToast Add(string message, MatToastType type, string title = null, string icon = null)
        {
            var config = Configuration;
            MatToast toast;
            lock (toasts)
            {
                if (config.PreventDuplicates)
                {
                    var shown = toasts.FirstOrDefault(t => t.Message == message && t.Type == type);
                    if (shown != null) return shown;
                }
                toast = new MatToast
                {
                    Message = message,
                    Type = type,
                    Title = title,
                    Icon = icon,
                    Class = config.Class,
                    VisibleStateDuration = config.VisibleStateDuration,
                    RequireInteraction = config.RequireInteraction,
                    ShowCloseButton = config.ShowCloseButton
                };
                if (config.NewestOnTop) toasts.Insert(0, toast);
                else toasts.Add(toast);
            }
            ToastsChanged?.Invoke();
            return toast;
        }

        public void Remove(MatToast toast)
        {
            bool removed;
            lock (toasts) removed = toasts.Remove(toast);
            if (removed) ToastsChanged?.Invoke();
        }

        public void Clear()
        {
            lock (toasts) toasts.Clear();
            ToastsChanged?.Invoke();
        }
    }

    public static class MatToasterServiceCollectionExtensions
    {
        public static IServiceCollection AddMatToaster(this IServiceCollection services, Action<MatToastConfiguration> configure)
        {
            return services.AddScoped<IMatToaster>(_ =>
            {
                var configuration = new MatToastConfiguration();
                configure?.Invoke(configuration);
                return new MatToaster(configuration);
            });
        }
    }

    /// <summary>Shows the toaster's toasts and removes each after its duration.</summary>
    public class MatToastContainer : ComponentBase, IDisposable
    {
        [Inject] private IMatToaster Toaster { get; set; }

        private readonly HashSet<MatToast> timed = new();
        private readonly CancellationTokenSource disposed = new();

        protected override void OnInitialized()
        {
            Toaster.ToastsChanged += OnToastsChanged;
            StartTimers();
        }

        private void OnToastsChanged() => _ = InvokeAsync(() =>
        {
            if (disposed.IsCancellationRequested) return;
            StartTimers();
            StateHasChanged();
        });

        private void StartTimers()
        {
            var current = Toaster.Toasts;
            timed.IntersectWith(current);
            foreach (var toast in current)
                if (!toast.RequireInteraction && timed.Add(toast))
                    _ = RemoveLaterAsync(toast);
        }

        private async Task RemoveLaterAsync(MatToast toast)
        {
            try
            {
                await Task.Delay(Math.Max(0, toast.VisibleStateDuration), disposed.Token);
            }
            catch (TaskCanceledException)
            {
                return;
            }
            Toaster.Remove(toast);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var toasts = Toaster.Toasts;
            builder.OpenElement(0, "div");
            // The placement class is always top centre, because Configuration.Position is never
            // read. MatBlazor places the container according to that setting.
            builder.AddAttribute(1, "class", "mat-toast-container mat-toast-top-center");
            foreach (var toast in toasts)
            {
                builder.OpenElement(2, "div");
                builder.SetKey(toast);
                builder.AddAttribute(3, "role", "alert");
                builder.AddAttribute(4, "class", $"mat-toast mat-toast-{toast.Type.ToString().ToLowerInvariant()} {toast.Class}".TrimEnd());
                if (!string.IsNullOrEmpty(toast.Title))
                {
                    builder.OpenElement(5, "div");
                    builder.AddAttribute(6, "class", "mat-toast-title");
                    builder.AddContent(7, toast.Title);
                    builder.CloseElement();
                }
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "mat-toast-message");
                builder.AddContent(10, toast.Message);
                builder.CloseElement();
                if (toast.ShowCloseButton || toast.RequireInteraction)
                {
                    builder.OpenElement(11, "button");
                    builder.AddAttribute(12, "type", "button");
                    builder.AddAttribute(13, "class", "mat-toast-close");
                    builder.AddAttribute(14, "aria-label", "close");
                    builder.AddAttribute(15, "onclick", EventCallback.Factory.Create(this, () => Toaster.Remove(toast)));
                    builder.AddContent(16, "×");
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        public void Dispose()
        {
            Toaster.ToastsChanged -= OnToastsChanged;
            disposed.Cancel();
        }
    }
}
