// Stand-in for the Android device: it does the host's part and no more. It starts the app as Android does
// (MainApplication, then MainActivity), gives the shown page a phone's screen size, creates the registered handler
// of each view shown, prints the screen, and takes a person's taps, picks, tabs, back and alert answers.
using System.Globalization;
using System.Text;
using BaseballStats.Maui;
using BaseballStats.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;

namespace AndroidHost;

public sealed class Device
{
    readonly MainActivity _activity = new();
    readonly List<Element> _numbered = new();

    Device()
    {
    }

    public Shell Shell => (Shell)MauiApplication.Current.Application!.MainPage!;

    public static Device Start()
    {
        new MainApplication(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer).OnCreate();
        var device = new Device();
        device._activity.PerformCreate(null);
        device._activity.PerformResume();
        device.Shell.SendAppearing();
        return device;
    }

    public void Run(string command)
    {
        var verb = command.Trim().Split(' ', 2)[0];
        var argument = command.Trim()[verb.Length..].Trim();
        switch (verb)
        {
            case "tap":
                Tap(Find(argument));
                break;
            case "pick":
                var space = argument.LastIndexOf(' ');
                ((Picker)Find(argument[..space])).SelectedIndex = int.Parse(argument[(space + 1)..], CultureInfo.InvariantCulture);
                break;
            case "tab":
                var content = Shell.Items.SelectMany(i => i.Items).SelectMany(s => s.Items).FirstOrDefault(c => c.Title == argument)
                    ?? throw new ArgumentException($"no tab {argument}");
                ((ShellSection)content.Parent!).CurrentItem = content;
                break;
            case "back":
                Shell.GoToAsync("..");
                break;
            case "accept":
            case "cancel":
                (Alert.Shown ?? throw new ArgumentException("no alert on screen")).Answer(verb == "accept");
                break;
            default:
                throw new ArgumentException($"unknown command {verb}: use tap, pick, tab, back, accept or cancel");
        }
    }

    public string Screen()
    {
        var page = Shell.CurrentPage!;
        page.Layout(new Rect(0, 0, 411, 891));
        _numbered.Clear();
        var screen = new StringBuilder($"== {page.Title ?? Shell.CurrentContent?.Title} ==\n");
        if (Alert.Shown is { } alert)
        {
            screen.Append($"ALERT {alert.Title}: {alert.Message} [{alert.Accept}] [{alert.Cancel}]\n");
        }
        foreach (var element in Visible(page))
        {
            if (element is View view)
            {
                Connect(view);
            }
            if (Shows(element) is { } shows)
            {
                _numbered.Add(element);
                screen.Append($"{_numbered.Count,3}. {shows}\n");
            }
        }
        return screen.ToString();
    }

    void Connect(View view)
    {
        // Handlers are made only for views that come up in a Screen listing, taking the first
        // registered type found from the view's own type up through its base types. A view that
        // has stayed hidden so far has no handler here, whereas MAUI gives each view of a shown
        // page a handler whether or not it is visible.
        for (var type = view.GetType(); view.Handler == null && type != null; type = type.BaseType)
        {
            if (MauiApplication.Current.Handlers.TryGetValue(type, out var handlerType))
            {
                var handler = (ViewHandler)Activator.CreateInstance(handlerType)!;
                handler.Context = _activity;
                handler.SetVirtualView(view);
                view.Handler = handler;
            }
        }
    }

    static IEnumerable<Element> Visible(Element element)
    {
        if (element is VisualElement { IsVisible: false })
        {
            yield break;
        }
        yield return element;
        foreach (var descendant in element.LogicalChildren.SelectMany(Visible))
        {
            yield return descendant;
        }
    }

    static string? Shows(Element element)
    {
        string Named(string what) => element.StyleId == null ? what : $"{element.StyleId}: {what}";
        switch (element)
        {
            case Label label:
                var text = label.Text ?? string.Concat(label.FormattedText?.Spans.Select(s => s.Text) ?? Array.Empty<string>());
                if (text.Length == 0)
                {
                    return null;
                }
                var textColor = label.TextColor == null ? "" : $" (colour {label.TextColor.ToHex()})";
                var background = label.BackgroundColor == null ? "" : $" (background {label.BackgroundColor.ToHex()})";
                return text + textColor + background;
            case Button button:
                return $"[{button.Text}]";
            case ToolbarItem item:
                return $"[{item.Text}] (toolbar)";
            case Picker picker:
                return Named($"{(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")} (picker)");
            case CheckBox checkBox:
                return Named(checkBox.IsChecked ? "[x]" : "[ ]");
            case ProgressBar bar:
                return $"progress {bar.Progress:F3}";
            case SelectableRectangle rectangle:
                return Named($"selected {rectangle.Selected}");
            case BoxView box:
                return Named($"colour {box.Color?.ToArgbHex(true)}");
            case Shape { Fill: SolidColorBrush fill }:
                return Named($"fill {fill.Color.ToHex()}");
            case AdControlView ad:
                return ad.Handler == null ? null : "(banner ad)";
            default:
                return null;
        }
    }

    Element Find(string what)
    {
        if (int.TryParse(what, out var number))
        {
            return number >= 1 && number <= _numbered.Count ? _numbered[number - 1] : throw new ArgumentException($"no element {number}");
        }
        var visible = Visible(Shell.CurrentPage!).ToList();
        return visible.FirstOrDefault(e => e.StyleId == what)
            ?? visible.FirstOrDefault(e => Shows(e) is { } shows && (shows == what || shows == $"[{what}]" || shows == $"[{what}] (toolbar)" || shows.StartsWith(what + " (")))
            ?? throw new ArgumentException($"nothing on screen is {what}");
    }

    static void Tap(Element element)
    {
        for (Element? e = element; e != null; e = e.Parent)
        {
            switch (e)
            {
                case Button button:
                    button.SendClicked();
                    return;
                case ToolbarItem item:
                    item.Activate();
                    return;
                case CheckBox checkBox:
                    checkBox.IsChecked = !checkBox.IsChecked;
                    return;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    {
                        // Each tap recognizer fires on a single tap whatever its
                        // NumberOfTapsRequired; MAUI fires a recognizer only after the number of
                        // taps it requires.
                        recognizer.SendTapped(view);
                    }
                    return;
            }
        }
        throw new ArgumentException("nothing there answers a tap");
    }
}
