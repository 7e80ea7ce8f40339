// Stand-in for .NET MAUI's binding core (Microsoft.Maui.Controls): bindable properties, bindings that follow
// INotifyPropertyChanged along their path, value converters and commands.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace Microsoft.Maui.Controls;

public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

public interface IValueConverter
{
    object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
}

public sealed class BindableProperty
{
    BindableProperty(string name, Type type, object? defaultValue, BindingMode mode, BindingPropertyChangedDelegate? changed)
    {
        PropertyName = name;
        ReturnType = type;
        DefaultValue = defaultValue ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
        DefaultBindingMode = mode;
        Changed = changed;
    }

    public string PropertyName { get; }
    public Type ReturnType { get; }
    public object? DefaultValue { get; }
    public BindingMode DefaultBindingMode { get; }
    internal BindingPropertyChangedDelegate? Changed { get; }

    public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object? defaultValue = null,
        BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate? propertyChanged = null)
        => new(propertyName, returnType, defaultValue, defaultBindingMode, propertyChanged);

    public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object? defaultValue = null,
        BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate? propertyChanged = null)
        => new(propertyName, returnType, defaultValue, defaultBindingMode, propertyChanged);
}

public class BindableObject : INotifyPropertyChanged
{
    public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object),
        typeof(BindableObject), propertyChanged: (b, o, n) => b.OnBindingContextChanged());

    readonly Dictionary<BindableProperty, object?> _values = new();
    readonly Dictionary<BindableProperty, BindingExpression> _bindings = new();
    internal bool InheritsContext { get; private set; } = true;

    public event PropertyChangedEventHandler? PropertyChanged;

    public object? BindingContext
    {
        get => GetValue(BindingContextProperty);
        set => SetValue(BindingContextProperty, value);
    }

    public object? GetValue(BindableProperty property) => _values.TryGetValue(property, out var value) ? value : property.DefaultValue;

    public void SetValue(BindableProperty property, object? value)
    {
        if (property == BindingContextProperty)
        {
            InheritsContext = false;
        }
        SetValueCore(property, value, false);
    }

    internal void SetValueCore(BindableProperty property, object? value, bool fromBinding)
    {
        var old = GetValue(property);
        if (Equals(old, value))
        {
            return;
        }
        _values[property] = value;
        property.Changed?.Invoke(this, old!, value!);
        OnPropertyChanged(property.PropertyName);
        if (!fromBinding && _bindings.TryGetValue(property, out var binding))
        {
            binding.PushBack(value);
        }
    }

    public void SetBinding(BindableProperty targetProperty, string path) => SetBinding(targetProperty, new Binding(path));

    public void SetBinding(BindableProperty targetProperty, BindingBase binding)
    {
        if (targetProperty == BindingContextProperty)
        {
            InheritsContext = false;
        }
        // Only Binding is accepted: any other BindingBase, such as a MultiBinding, throws
        // InvalidCastException here, where MAUI would apply it.
        var expression = new BindingExpression(this, targetProperty, (Binding)binding);
        _bindings[targetProperty] = expression;
        expression.Apply();
    }

    internal void ApplyBindings(bool includeContext)
    {
        foreach (var (property, binding) in _bindings.ToList())
        {
            if (includeContext || property != BindingContextProperty)
            {
                binding.Apply();
            }
        }
    }

    protected virtual void OnBindingContextChanged() => ApplyBindings(false);

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}

public abstract class BindingBase
{
    public BindingMode Mode { get; set; }
    public string? StringFormat { get; set; }
}

public sealed class RelativeSource
{
    public Type? AncestorType { get; set; }
}

public class Binding : BindingBase
{
    public Binding()
    {
    }

    public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter? converter = null,
        object? converterParameter = null, string? stringFormat = null, object? source = null)
    {
        Path = path;
        Mode = mode;
        Converter = converter;
        ConverterParameter = converterParameter;
        StringFormat = stringFormat;
        Source = source;
    }

    public string Path { get; set; } = ".";
    public IValueConverter? Converter { get; set; }
    public object? ConverterParameter { get; set; }
    public object? Source { get; set; }
}

// One live binding: reads its path from the source, follows every object on the path, and writes back when two-way.
sealed class BindingExpression
{
    static readonly Regex Segment = new(@"^(\w*)(?:\[(\w+)\])?$");
    readonly BindableObject _target;
    readonly BindableProperty _property;
    readonly Binding _binding;
    readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> _followed = new();
    object? _leafOwner;
    PropertyInfo? _leafProperty;

    public BindingExpression(BindableObject target, BindableProperty property, Binding binding)
    {
        _target = target;
        _property = property;
        _binding = binding;
    }

    public void Apply()
    {
        foreach (var (source, handler) in _followed)
        {
            source.PropertyChanged -= handler;
        }
        _followed.Clear();
        _leafProperty = null;

        var source0 = ResolveSource();
        if (source0 == null || !TryWalk(source0, out var value))
        {
            _target.SetValueCore(_property, _property.DefaultValue, true);
            return;
        }
        if (_binding.Converter != null)
        {
            value = _binding.Converter.Convert(value!, _property.ReturnType, _binding.ConverterParameter!, CultureInfo.CurrentUICulture);
        }
        if (_binding.StringFormat != null)
        {
            value = string.Format(CultureInfo.CurrentCulture, _binding.StringFormat, value);
        }
        _target.SetValueCore(_property, Coerce(value, _property.ReturnType), true);
    }

    public void PushBack(object? value)
    {
        // Only TwoWay bindings, whether set that way or by default, write back here. MAUI's
        // OneWayToSource mode also writes the target's value to the source and never reads the
        // source, which Apply here always does.
        var twoWay = _binding.Mode == BindingMode.TwoWay || (_binding.Mode == BindingMode.Default && _property.DefaultBindingMode == BindingMode.TwoWay);
        if (!twoWay || _leafProperty is not { CanWrite: true })
        {
            return;
        }
        if (_binding.Converter != null)
        {
            value = _binding.Converter.ConvertBack(value!, _leafProperty.PropertyType, _binding.ConverterParameter!, CultureInfo.CurrentUICulture);
        }
        _leafProperty.SetValue(_leafOwner, Coerce(value, _leafProperty.PropertyType));
    }

    object? ResolveSource()
    {
        if (_binding.Source is RelativeSource relative)
        {
            for (var element = (_target as Element)?.Parent; element != null; element = element.Parent)
            {
                if (relative.AncestorType!.IsInstanceOfType(element))
                {
                    return element;
                }
                // An ancestor type that is not an Element is matched against each ancestor's
                // BindingContext, as MAUI's FindAncestorBindingContext mode does. With no Mode or
                // AncestorLevel here, the nearest match always wins.
                if (!typeof(Element).IsAssignableFrom(relative.AncestorType) && relative.AncestorType.IsInstanceOfType(element.BindingContext))
                {
                    return element.BindingContext;
                }
            }
            return null;
        }
        if (_binding.Source != null)
        {
            return _binding.Source;
        }
        return _property == BindableObject.BindingContextProperty ? (_target as Element)?.Parent?.BindingContext : _target.BindingContext;
    }

    bool TryWalk(object current, out object? value)
    {
        value = current;
        var path = _binding.Path.Trim();
        if (path is "" or ".")
        {
            return true;
        }
        foreach (var part in path.Split('.'))
        {
            var match = Segment.Match(part.Trim());
            var name = match.Groups[1].Value;
            if (name.Length > 0)
            {
                if (value == null)
                {
                    return false;
                }
                Follow(value, name);
                _leafOwner = value;
                _leafProperty = value.GetType().GetProperty(name);
                if (_leafProperty == null)
                {
                    return false;
                }
                value = _leafProperty.GetValue(value);
            }
            if (match.Groups[2].Success)
            {
                if (value == null)
                {
                    return false;
                }
                _leafProperty = null;
                var index = match.Groups[2].Value;
                value = value is System.Collections.IList list ? list[int.Parse(index, CultureInfo.InvariantCulture)]
                    : value.GetType().GetProperty("Item")!.GetValue(value, new object[] { index });
            }
        }
        return true;
    }

    void Follow(object source, string name)
    {
        // Sources are followed in every mode, so a OneTime binding here still updates when its
        // source changes; MAUI applies a OneTime binding only once.
        if (source is INotifyPropertyChanged notifying)
        {
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                {
                    Apply();
                }
            };
            notifying.PropertyChanged += handler;
            _followed.Add((notifying, handler));
        }
    }

    internal static object? Coerce(object? value, Type type)
    {
        if (value == null)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        if (type.IsInstanceOfType(value))
        {
            return value;
        }
        if (type == typeof(string))
        {
            return System.Convert.ToString(value, CultureInfo.CurrentCulture);
        }
        if (type == typeof(Brush) && value is Microsoft.Maui.Graphics.Color color)
        {
            return new SolidColorBrush(color);
        }
        return System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.CurrentCulture);
    }
}

public sealed class Command : ICommand
{
    readonly Action<object?> _execute;

    public Command(Action execute) => _execute = _ => execute();

    public Command(Action<object> execute) => _execute = parameter => execute(parameter!);

    public event EventHandler? CanExecuteChanged { add { } remove { } }

    /// <summary>
    /// Always true here, and CanExecuteChanged is never raised; MAUI's Command can take a
    /// canExecute function and raises the event from ChangeCanExecute.
    /// </summary>
    public bool CanExecute(object? parameter) => true;

    public void Execute(object? parameter) => _execute(parameter);
}
