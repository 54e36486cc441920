// The Timestamp app as text: prints the page on screen, and takes one line at a time:
// "N" taps button N, "N text" types text into entry N, "N K" picks item K of list N, "q" quits.
using CommunityToolkit.Mvvm.Input;
using System.Text;
using Timestamp.Host;

// Run and all of its awaits, including those inside the app's commands, resume on the single UI
// thread that RunOnUiThread drives, so they never touch the page at the same time.
HeadlessPlatform.RunOnUiThread(Run);

static async Task Run()
{
    HeadlessPlatform.Start();
    // The first page is settled and printed before any input is read.
    await Show(Task.CompletedTask);
    // ReadLine runs on a pool thread, so the UI thread keeps running the app's continuations while
    // it waits. End of input (null) or "q" ends the loop.
    while (await Task.Run(Console.ReadLine) is { } line && line.Trim() != "q")
    {
        // At most two parts are split off, so typed text may contain spaces: "2 hello world" gives
        // control 2 and the text "hello world".
        var parts = line.Trim().Split(' ', 2);
        // Controls are renumbered from the current page on every line, in the same order Render
        // printed them for that page.
        var controls = Controls(HeadlessPlatform.CurrentPage());
        if (!int.TryParse(parts[0], out var number) || number < 1 || number > controls.Count)
        {
            Console.WriteLine("?");
            continue;
        }
        var run = Task.CompletedTask;
        var text = parts.Length > 1 ? parts[1] : "";
        switch (controls[number - 1])
        {
            case Entry entry:
                entry.Text = text;
                break;
            // Items are shown from 1, so "3 2" selects index 1. Text that is not a number matches
            // no case and leaves the picker as it was.
            case Picker picker when int.TryParse(text, out var item):
                picker.SelectedIndex = item - 1;
                break;
            // An async command's task is handed to Show, so the screen is printed only once the
            // command has ended.
            case Button button when button.Command is IAsyncRelayCommand command:
                run = command.ExecuteAsync(button.CommandParameter);
                break;
            case Button button:
                button.Command?.Execute(button.CommandParameter);
                break;
        }
        await Show(run);
    }
}

// Waits until the tapped command and the page's own commands have ended, printing the screen when it
// has settled: unchanged for half a second with nothing running, or for a second while a command runs.
static async Task Show(Task run)
{
    string shown = "", last = "";
    var unchanged = 0;
    while (true)
    {
        // While the tapped command runs, a pass ends early when it completes; otherwise each pass
        // waits 500 ms.
        await (run.IsCompleted ? Task.Delay(500) : Task.WhenAny(run, Task.Delay(500)));
        var page = HeadlessPlatform.CurrentPage();
        var screen = Render(page);
        // Busy also counts any IAsyncRelayCommand property of the page model that is still
        // running, so commands the page starts itself hold back the print.
        var busy = !run.IsCompleted || (page.BindingContext?.GetType().GetProperties()
            .Where(p => typeof(IAsyncRelayCommand).IsAssignableFrom(p.PropertyType))
            .Any(p => ((IAsyncRelayCommand)p.GetValue(page.BindingContext)!).IsRunning) ?? false);
        // Example: passes that give screen A and then A again, with nothing busy, reach unchanged
        // 1, print A and return. While busy, A is printed only at unchanged 2, one pass later.
        unchanged = screen == last ? unchanged + 1 : 0;
        if (screen != shown && (unchanged >= 2 || unchanged == 1 && !busy))
        {
            Console.Write(screen);
            shown = screen;
        }
        if (unchanged >= 1 && !busy)
            return;
        last = screen;
    }
}

static string Render(Page page)
{
    var text = new StringBuilder($"\n=== {page.GetType().Name} ===\n");
    var controls = Controls(page);
    foreach (var view in AllVisible(page))
    {
        // IndexOf gives -1 for views that are not controls, but only the control cases print the
        // number.
        var number = controls.IndexOf(view) + 1;
        text.AppendLine(view switch
        {
            Label label => label.Text,
            Entry entry => $"[{number}] entry ({entry.Placeholder}): {entry.Text}",
            Button button => $"[{number}] button: {button.Text}",
            Picker picker => $"[{number}] {picker.Title}: " + string.Join("  ", picker.Items.Select((name, i) =>
                (i == picker.SelectedIndex ? "*" : "") + $"{i + 1}) {name}")),
            _ => view.GetType().Name,
        });
    }
    return text.ToString();
}

static List<View> Controls(Page page) => AllVisible(page).Where(v => v is Entry or Button or Picker).ToList();

static List<View> AllVisible(Page page)
{
    var views = new List<View>();
    void Walk(IView? view)
    {
        switch (view)
        {
            // A hidden view is dropped together with everything inside it, so controls in a hidden
            // layout get no number.
            case View { IsVisible: false }:
                break;
            case ScrollView scroll:
                Walk(scroll.Content);
                break;
            case Layout layout:
                foreach (var child in layout.Children)
                    Walk(child);
                break;
            // Empty labels are skipped, so a blank message area prints no empty line.
            case Label { Text: null or "" }:
                break;
            case View visible:
                views.Add(visible);
                break;
        }
    }
    // Only a ContentPage's content is walked; any other page prints just its heading.
    Walk((page as ContentPage)?.Content);
    return views;
}
