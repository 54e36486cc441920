// The phone platform's part, done on a machine without one: an immediate dispatcher, a window whose
// handler carries the MauiContext, the page that Shell has on screen, and one UI thread for the host.
using Microsoft.Maui;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

namespace Timestamp.Host;

public static class HeadlessPlatform
{
    public static Window Start()
    {
        DispatcherProvider.SetCurrent(new ImmediateDispatcher());
        var app = MauiProgram.CreateMauiApp();
        var context = new MauiContext(app.Services);
        var window = (Window)app.Services.GetRequiredService<IApplication>().CreateWindow(new ActivationState(context));
        var handler = new WindowHandler();
        handler.SetMauiContext(context);
        window.Handler = handler;
        return window;
    }

    /// <summary>The page on screen, built and sent its appearing as the platform does when it shows.</summary>
    public static Page CurrentPage()
    {
        var page = Shell.Current.CurrentPage
            ?? (Page)((IShellContentController)Shell.Current.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
        ((IPageController)page).SendAppearing();
        return page;
    }

    /// <summary>Runs the host on one UI thread, as a phone does: every continuation of the app's awaits
    /// comes back to it, so the app and the host never touch the page at the same time.</summary>
    public static void RunOnUiThread(Func<Task> main)
    {
        var queue = new System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback, object?)>();
        SynchronizationContext.SetSynchronizationContext(new UiContext(queue));
        var task = main();
        task.ContinueWith(_ => queue.CompleteAdding());
        foreach (var (callback, state) in queue.GetConsumingEnumerable())
            callback(state);
        task.GetAwaiter().GetResult();
    }

    class UiContext(System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback, object?)> queue) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object? state) => queue.Add((callback, state));
    }

    class WindowHandler : ElementHandler<IElement, object>
    {
        public WindowHandler() : base(new PropertyMapper<IElement, WindowHandler>()) { }
        protected override object CreatePlatformElement() => new object();
    }

    class ImmediateDispatcher : IDispatcher, IDispatcherProvider
    {
        public bool IsDispatchRequired => false;
        public bool Dispatch(Action action) { action(); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) { Task.Delay(delay).ContinueWith(_ => action()); return true; }
        public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
        public IDispatcher? GetForCurrentThread() => this;
    }
}
