// Stand-in for .NET MAUI's pages, Shell navigation and Application (Microsoft.Maui.Controls).
// An alert waits on screen until the device (AndroidHost) answers it.
using Microsoft.Maui.ApplicationModel;

namespace Microsoft.Maui.Controls;

public class Page : VisualElement
{
    public Page() => ToolbarItems = new ElementCollection<ToolbarItem>(this);

    public string? Title { get; set; }
    public IList<ToolbarItem> ToolbarItems { get; }

    public void SendAppearing() => OnAppearing();

    public void SendDisappearing() => OnDisappearing();

    protected virtual void OnAppearing()
    {
    }

    protected virtual void OnDisappearing()
    {
    }

    public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
    {
        var alert = new Alert(title, message, accept, cancel);
        Alert.Shown = alert;
        return alert.Answered.Task;
    }
}

public sealed class Alert
{
    internal Alert(string title, string message, string accept, string cancel)
    {
        Title = title;
        Message = message;
        Accept = accept;
        Cancel = cancel;
    }

    public static Alert? Shown { get; internal set; }
    public string Title { get; }
    public string Message { get; }
    public string Accept { get; }
    public string Cancel { get; }
    internal TaskCompletionSource<bool> Answered { get; } = new();

    public void Answer(bool accepted)
    {
        Shown = null;
        Answered.SetResult(accepted);
    }
}

[ContentProperty(nameof(Content))]
public class ContentPage : Page
{
    View? _content;

    public View? Content
    {
        get => _content;
        set => Replace(ref _content, value);
    }
}

[ContentProperty(nameof(Children))]
public class TabbedPage : Page
{
    public TabbedPage() => Children = new ElementCollection<Page>(this);

    public IList<Page> Children { get; }
}

public class ToolbarItem : Element
{
    public string? Text { get; set; }

    public event EventHandler? Clicked;

    public void Activate() => Clicked?.Invoke(this, EventArgs.Empty);
}

public static class Routing
{
    internal static Dictionary<string, Type> Routes { get; } = new();

    public static void RegisterRoute(string route, Type type) => Routes[route] = type;
}

[ContentProperty(nameof(Items))]
public class Shell : Page
{
    readonly List<Page> _stack = new();
    ShellContent? _content;

    public Shell()
    {
        // The most recently constructed Shell becomes Current, rather than the shell shown as the
        // app's main page as in MAUI.
        Current = this;
        Items = new ElementCollection<ShellItem>(this);
    }

    public static Shell? Current { get; private set; }
    public IList<ShellItem> Items { get; }
    public ShellContent? CurrentContent => _content ??= Items.SelectMany(i => i.Items).SelectMany(s => s.Items).FirstOrDefault();
    public Page? CurrentPage => _stack.Count > 0 ? _stack[^1] : CurrentContent?.Page;

    protected override void OnAppearing() => CurrentPage?.SendAppearing();

    internal void Show(ShellContent content)
    {
        var old = CurrentPage;
        _stack.Clear();
        _content = content;
        Switch(old);
    }

    public Task GoToAsync(string route)
    {
        var old = CurrentPage;
        // Only ".." or a whole registered route name is understood; MAUI's absolute "//" routes,
        // query strings and multi-segment routes make the dictionary lookup below throw here.
        if (route == "..")
        {
            _stack.RemoveAt(_stack.Count - 1);
        }
        else
        {
            _stack.Add((Page)Activator.CreateInstance(Routing.Routes[route])!);
        }
        Switch(old);
        return Task.CompletedTask;
    }

    void Switch(Page? old)
    {
        old?.SendDisappearing();
        CurrentPage?.SendAppearing();
    }
}

[ContentProperty(nameof(Items))]
public class ShellItem : Element
{
    public ShellItem() => Items = new ElementCollection<ShellSection>(this);

    public IList<ShellSection> Items { get; }
}

public class TabBar : ShellItem
{
}

[ContentProperty(nameof(Items))]
public class ShellSection : Element
{
    public ShellSection() => Items = new ElementCollection<ShellContent>(this);

    public IList<ShellContent> Items { get; }

    public ShellContent? CurrentItem
    {
        get => Shell.Current?.CurrentContent;
        set => Shell.Current?.Show(value!);
    }
}

public class Tab : ShellSection
{
}

public class ShellContent : Element
{
    Page? _page;

    public string? Title { get; set; }
    public DataTemplate? ContentTemplate { get; set; }
    public Page? Page => _page ??= (Page?)ContentTemplate?.CreateContent();
}

public class Application : Element
{
    public Application() => Current = this;

    public static Application? Current { get; set; }
    public ResourceDictionary Resources { get; set; } = new();
    /// <summary>
    /// Always Light here, whereas MAUI reports the device's current theme.
    /// </summary>
    public AppTheme RequestedTheme => AppTheme.Light;
    public Page? MainPage { get; set; }
}
