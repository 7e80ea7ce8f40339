// Stand-in for .NET MAUI's XAML loader (Microsoft.Maui.Controls.Xaml): builds a page from its embedded .xaml at
// run time, with elements, attributes, attached properties, property elements, content properties, events wired to
// the code-behind, resources (a missing StaticResource key throws, as in MAUI), AppThemeBinding and bindings.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls.Xaml;

public class XamlParseException : Exception
{
    public XamlParseException(string message) : base(message)
    {
    }
}

public static class Extensions
{
    public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType) where TXaml : notnull
    {
        using var stream = callingType.Assembly.GetManifestResourceStream(callingType.FullName + ".xaml")
            ?? throw new XamlParseException($"No XAML embedded for {callingType.FullName}");
        var root = XDocument.Load(stream).Root!;
        var loader = new XamlLoader(view);
        if (view is Element element)
        {
            element.NameScope = loader.Names;
        }
        loader.Fill(view, root);
        return view;
    }
}

sealed class XamlLoader
{
    const string X = "http://schemas.microsoft.com/winfx/2009/xaml";
    const string Maui = "http://schemas.microsoft.com/dotnet/2021/maui";
    static readonly string[] MauiNamespaces = { "Microsoft.Maui.Controls", "Microsoft.Maui.Controls.Shapes", "Microsoft.Maui.Graphics" };

    readonly object _root;
    readonly List<object> _building = new();

    public XamlLoader(object root) => _root = root;

    public Dictionary<string, object> Names { get; } = new();

    object Create(XElement e)
    {
        var type = ResolveType(e.Name.NamespaceName, e.Name.LocalName);
        if (type == typeof(DataTemplate))
        {
            var content = e.Elements().Single();
            return new DataTemplate(() => new XamlLoader(_root).Create(content));
        }
        if (!e.HasElements && e.Value.Trim().Length > 0)
        {
            return ConvertString(e.Value.Trim(), type) ?? throw new XamlParseException($"Cannot read \"{e.Value}\" as {type.Name}");
        }
        var created = Activator.CreateInstance(type)!;
        Fill(created, e);
        return created;
    }

    public void Fill(object target, XElement e)
    {
        _building.Add(target);
        var name = e.Attribute(XName.Get("Name", X))?.Value;
        if (name != null)
        {
            Names[name] = target;
            if (target is Element named)
            {
                named.StyleId ??= name;
            }
        }
        foreach (var attribute in e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.NamespaceName != X))
        {
            // Any value starting with '{' is read as markup; MAUI's "{}" escape for a literal
            // brace is not recognized and fails as an unknown extension.
            var value = attribute.Value.StartsWith('{') ? Markup(attribute.Value, e) : attribute.Value;
            SetMember(target, attribute.Name.LocalName, value, e);
        }
        foreach (var child in e.Elements())
        {
            var dot = child.Name.LocalName.LastIndexOf('.');
            if (dot < 0)
            {
                AddContent(target, Create(child), child);
                continue;
            }
            var owner = ResolveType(child.Name.NamespaceName, child.Name.LocalName[..dot]);
            var member = child.Name.LocalName[(dot + 1)..];
            var values = child.Elements().Select(Create).ToList();
            var attached = !owner.IsInstanceOfType(target);
            var property = attached ? null : target.GetType().GetProperty(member);
            if (property?.GetValue(target) is IList list && !(values.Count == 1 && property.PropertyType.IsInstanceOfType(values[0])))
            {
                values.ForEach(v => list.Add(v));
            }
            else
            {
                SetMember(target, attached ? child.Name.LocalName : member, values.Single(), child);
            }
        }
        _building.RemoveAt(_building.Count - 1);
    }

    void AddContent(object target, object value, XElement e)
    {
        if (target is ResourceDictionary dictionary)
        {
            // Implicit styles keyed by TargetType are stored, but no Style's setters are ever
            // applied to an element as MAUI would apply them.
            dictionary[e.Attribute(XName.Get("Key", X))?.Value ?? e.Attribute("TargetType")!.Value] = value;
            return;
        }
        var contentName = target.GetType().GetCustomAttribute<ContentPropertyAttribute>(true)?.Name
            ?? throw new XamlParseException($"{target.GetType().Name} takes no content");
        if (target.GetType().GetProperty(contentName)!.GetValue(target) is IList list)
        {
            list.Add(value);
        }
        else
        {
            SetMember(target, contentName, value, e);
        }
    }

    void SetMember(object target, string member, object? value, XElement e)
    {
        var type = target.GetType();
        var dot = member.LastIndexOf('.');
        if (dot >= 0)
        {
            type = ResolveType(e.GetDefaultNamespace().NamespaceName, member[..dot]);
            member = member[(dot + 1)..];
        }
        var bindable = type.GetField(member + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty;
        if (value is BindingBase binding)
        {
            if (bindable != null && target is BindableObject bo)
            {
                bo.SetBinding(bindable, binding);
            }
            else
            {
                ((Element)target).Raw[member] = value;
            }
            return;
        }
        var evt = dot < 0 ? type.GetEvent(member) : null;
        if (evt != null)
        {
            var handler = _root.GetType().GetMethod((string)value!, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new XamlParseException($"No method {value} on {_root.GetType().Name}");
            evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType!, _root, handler));
            return;
        }
        var property = dot < 0 ? type.GetProperty(member) : null;
        var setter = dot >= 0 ? type.GetMethod("Set" + member, BindingFlags.Public | BindingFlags.Static) : null;
        var valueType = bindable?.ReturnType ?? property?.PropertyType ?? setter?.GetParameters()[1].ParameterType;
        var converted = valueType == null ? null : Convert(value, valueType);
        if (bindable != null && converted != null && target is BindableObject bindableTarget)
        {
            bindableTarget.SetValue(bindable, converted);
        }
        else if (setter != null && converted != null)
        {
            setter.Invoke(null, new[] { target, converted });
        }
        else if (property is { CanWrite: true } && converted != null)
        {
            property.SetValue(target, converted);
        }
        else if (target is Element element)
        {
            element.Raw[dot < 0 ? member : $"{type.Name}.{member}"] = value;
        }
    }

    static object? Convert(object? value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        if (value is Color color && type == typeof(Brush))
        {
            return new SolidColorBrush(color);
        }
        return value is string text ? ConvertString(text, type) : null;
    }

    static object? ConvertString(string text, Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (type == typeof(string) || type == typeof(object))
        {
            return text;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type == typeof(Color))
        {
            return Color.Parse(text);
        }
        if (type == typeof(Brush))
        {
            return new SolidColorBrush(Color.Parse(text));
        }
        if (typeof(IConvertible).IsAssignableFrom(type))
        {
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        return type.GetField(text, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
    }

    Type ResolveType(string xmlNamespace, string name)
    {
        var prefix = name.IndexOf(':');
        if (prefix >= 0)
        {
            xmlNamespace = _currentScope!.GetNamespaceOfPrefix(name[..prefix])!.NamespaceName;
            name = name[(prefix + 1)..];
        }
        var candidates = xmlNamespace == Maui ? MauiNamespaces.Select(n => $"{n}.{name}")
            : xmlNamespace.StartsWith("clr-namespace:") ? new[] { $"{xmlNamespace["clr-namespace:".Length..].Split(';')[0]}.{name}" }
            : throw new XamlParseException($"Unknown XML namespace {xmlNamespace}");
        return candidates.SelectMany(c => AppDomain.CurrentDomain.GetAssemblies().Append(typeof(Color).Assembly).Select(a => a.GetType(c))).FirstOrDefault(t => t != null)
            ?? throw new XamlParseException($"Type {name} not found");
    }

    XElement? _currentScope;

    // A markup extension: {Name positional, Key=value, Key={Nested ...}}
    object? Markup(string text, XElement scope)
    {
        _currentScope = scope;
        var position = 0;
        return ParseMarkup(text, ref position);
    }

    object? ParseMarkup(string text, ref int position)
    {
        position++; // '{'
        var start = position;
        while (!" ,}".Contains(text[position]))
        {
            position++;
        }
        var extension = text[start..position];
        var positional = new List<object?>();
        var named = new Dictionary<string, object?>();
        while (text[position] != '}')
        {
            if (text[position] is ' ' or ',')
            {
                position++;
                continue;
            }
            string? key = null;
            var equals = text.IndexOf('=', position);
            var stop = text.IndexOfAny(new[] { ',', '}', '{', '\'' }, position);
            if (equals >= 0 && equals < stop)
            {
                key = text[position..equals].Trim();
                position = equals + 1;
                while (text[position] == ' ')
                {
                    position++;
                }
            }
            object? value;
            if (text[position] == '{')
            {
                value = ParseMarkup(text, ref position);
            }
            else if (text[position] == '\'')
            {
                var close = text.IndexOf('\'', position + 1);
                value = text[(position + 1)..close];
                position = close + 1;
            }
            else
            {
                var end = text.IndexOfAny(new[] { ',', '}' }, position);
                value = text[position..end].Trim();
                position = end;
            }
            if (key == null)
            {
                positional.Add(value);
            }
            else
            {
                named[key] = value;
            }
        }
        position++; // '}'
        return Provide(extension, positional, named);
    }

    object? Provide(string extension, List<object?> positional, Dictionary<string, object?> named)
    {
        string Arg(string key) => (string)(positional.Count > 0 ? positional[0] : named[key])!;
        switch (extension)
        {
            case "StaticResource":
                return FindResource(Arg("Key")) ?? throw new XamlParseException($"StaticResource not found for key {Arg("Key")}");
            case "DynamicResource":
                // Looked up once at load; unlike MAUI, the target is not updated when the resource
                // changes later.
                return FindResource(Arg("Key"));
            case "AppThemeBinding":
                // The theme is chosen once at load and a Default value is not consulted, so the
                // result does not follow later theme changes as MAUI's AppThemeBinding does.
                return named[Application.Current?.RequestedTheme == AppTheme.Dark ? "Dark" : "Light"];
            case "x:Type":
                return ResolveType(_currentScope!.GetDefaultNamespace().NamespaceName, Arg("TypeName"));
            case "x:Reference":
                return Names[Arg("Name")];
            case "DataTemplate":
                return new DataTemplate(ResolveType(_currentScope!.GetDefaultNamespace().NamespaceName, Arg("Type")));
            case "RelativeSource":
                // Only AncestorType is read: a positional mode such as Self is ignored and a
                // missing AncestorType throws, whereas MAUI supports Self and other modes.
                return new RelativeSource { AncestorType = (Type?)named["AncestorType"] };
            case "Binding":
                var binding = new Binding(positional.Count > 0 ? (string)positional[0]! : ".");
                foreach (var (key, value) in named)
                {
                    var property = typeof(Binding).GetProperty(key)!;
                    property.SetValue(binding, value is string s && property.PropertyType != typeof(object) ? ConvertString(s, property.PropertyType) : value);
                }
                return binding;
            default:
                throw new XamlParseException($"Unknown markup extension {extension}");
        }
    }

    object? FindResource(string key)
    {
        foreach (var building in Enumerable.Reverse(_building))
        {
            var resources = building switch
            {
                ResourceDictionary dictionary => dictionary,
                VisualElement element => element.Resources,
                Application application => application.Resources,
                _ => null,
            };
            if (resources != null && resources.TryGetValue(key, out var found))
            {
                return found;
            }
        }
        return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var app) ? app : null;
    }
}
