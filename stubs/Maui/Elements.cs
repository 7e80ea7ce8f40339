// Stand-in for .NET MAUI's element tree (Microsoft.Maui.Controls): elements with a parent and logical children
// (the BindingContext flows down it), visual elements with size and visibility, layouts and the views the app uses.
// It draws nothing: AndroidHost prints what a screen shows.
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;

namespace Microsoft.Maui
{
    public interface IView
    {
    }
}

namespace Microsoft.Maui.Controls
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) => Name = name;
        public string Name { get; }
    }

    public class Element : BindableObject
    {
        readonly List<Element> _logicalChildren = new();

        public Element? Parent { get; private set; }
        public string? StyleId { get; set; }
        public IReadOnlyList<Element> LogicalChildren => _logicalChildren;

        // What the XAML sets that nothing reads: kept as written.
        internal Dictionary<string, object?> Raw { get; } = new();
        internal Dictionary<string, object>? NameScope { get; set; }

        internal void Adopt(Element? child)
        {
            if (child == null)
            {
                return;
            }
            child.Parent = this;
            _logicalChildren.Add(child);
            child.Refresh();
        }

        internal void Replace<T>(ref T? child, T? value) where T : Element
        {
            Disown(child);
            child = value;
            Adopt(value);
        }

        internal void Disown(Element? child)
        {
            if (child != null && _logicalChildren.Remove(child))
            {
                child.Parent = null;
            }
        }

        void Refresh()
        {
            if (InheritsContext)
            {
                SetValueCore(BindingContextProperty, Parent?.BindingContext, true);
            }
            ApplyBindings(true);
            foreach (var child in _logicalChildren.ToList())
            {
                child.Refresh();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in _logicalChildren.Where(c => c.InheritsContext).ToList())
            {
                child.SetValueCore(BindingContextProperty, BindingContext, true);
            }
        }
    }

    // A child list that makes its owner the parent of what it holds.
    sealed class ElementCollection<T> : Collection<T>
    {
        readonly Element _owner;

        public ElementCollection(Element owner) => _owner = owner;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _owner.Adopt(item as Element);
        }

        protected override void RemoveItem(int index)
        {
            _owner.Disown(this[index] as Element);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                _owner.Disown(item as Element);
            }
            base.ClearItems();
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e.NameScope != null && e.NameScope.TryGetValue(name, out var found))
                {
                    return (T)found;
                }
            }
            return default!;
        }
    }

    public class ResourceDictionary : Dictionary<string, object>
    {
    }

    [ContentProperty(nameof(Setters))]
    public class Style
    {
        public object? TargetType { get; set; }
        public Style? BasedOn { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public class Setter
    {
        public string? Property { get; set; }
        public object? Value { get; set; }
    }

    public class DataTemplate
    {
        readonly Func<object> _create;

        public DataTemplate(Type type) => _create = () => Activator.CreateInstance(type)!;

        public DataTemplate(Func<object> loadTemplate) => _create = loadTemplate;

        public object CreateContent() => _create();
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) => Color = color;
        public Color Color { get; }
        public override bool Equals(object? obj) => obj is SolidColorBrush other && Equals(other.Color, Color);
        public override int GetHashCode() => Color.GetHashCode();
    }

    public struct LayoutOptions
    {
        /// <summary>
        /// Start and Center are both the default value here, so they compare equal and neither
        /// changes anything; in MAUI they carry different alignments.
        /// </summary>
        public static readonly LayoutOptions Start = new();
        public static readonly LayoutOptions Center = new();
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement));
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(double), typeof(VisualElement), -1d);

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty)!;
            set => SetValue(IsVisibleProperty, value);
        }

        public Color? BackgroundColor
        {
            get => (Color?)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public double Width => (double)GetValue(WidthProperty)!;
        public double Height => (double)GetValue(HeightProperty)!;
        public ResourceDictionary Resources { get; set; } = new();

        public event EventHandler? SizeChanged;

        // The device's layout pass: this element gets the bounds, each child its requested size or the same.
        public void Layout(Rect bounds)
        {
            var changed = bounds.Width != Width || bounds.Height != Height;
            SetValueCore(WidthProperty, bounds.Width, true);
            SetValueCore(HeightProperty, bounds.Height, true);
            if (changed)
            {
                OnSizeAllocated(bounds.Width, bounds.Height);
                SizeChanged?.Invoke(this, EventArgs.Empty);
            }
            foreach (var child in LogicalChildren.OfType<VisualElement>())
            {
                // Every child is placed at 0,0 with its WidthRequest and HeightRequest or else the
                // parent's full size, whatever the layout type, whereas MAUI's stacks and grids
                // measure their children and arrange them side by side, in rows or in columns.
                child.Layout(new Rect(0, 0, child.Requested("WidthRequest", bounds.Width), child.Requested("HeightRequest", bounds.Height)));
            }
            OnLayoutDone();
        }

        /// <summary>
        /// WidthRequest and HeightRequest are read only as invariant-culture strings that the XAML
        /// left in Raw, since there are no such bindable properties here as MAUI has; a bound or
        /// unparsable value falls back to the parent's size.
        /// </summary>
        double Requested(string name, double otherwise)
            => Raw.TryGetValue(name, out var value) && double.TryParse(value as string, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : otherwise;

        protected virtual void OnSizeAllocated(double width, double height)
        {
        }

        private protected virtual void OnLayoutDone()
        {
        }
    }

    public class View : VisualElement, IView
    {
        public View() => GestureRecognizers = new ElementCollection<GestureRecognizer>(this);

        public IList<GestureRecognizer> GestureRecognizers { get; }
        public LayoutOptions VerticalOptions { get; set; }
        public ViewHandler? Handler { get; set; }
    }

    public class GestureRecognizer : Element
    {
    }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(TapGestureRecognizer));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer));

        public System.Windows.Input.ICommand? Command
        {
            get => (System.Windows.Input.ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object? CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public event EventHandler? Tapped;

        // What the platform calls when the view is tapped.
        public void SendTapped(View sender)
        {
            Tapped?.Invoke(sender, EventArgs.Empty);
            // The command runs without asking CanExecute first, whereas MAUI's tap recognizer
            // executes it only when CanExecute returns true.
            Command?.Execute(CommandParameter);
        }
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : View
    {
        View? _content;

        public View? Content
        {
            get => _content;
            set => Replace(ref _content, value);
        }
    }

    public class Frame : ContentView
    {
    }

    public class ScrollView : ContentView
    {
    }

    [ContentProperty(nameof(Children))]
    public class Layout : View
    {
        public Layout() => Children = new ElementCollection<IView>(this);

        public IList<IView> Children { get; }

        public event EventHandler? LayoutChanged;

        public void Add(IView child) => Children.Add(child);

        private protected override void OnLayoutDone() => LayoutChanged?.Invoke(this, EventArgs.Empty);
    }

    public class StackLayout : Layout
    {
    }

    public class VerticalStackLayout : Layout
    {
    }

    public class HorizontalStackLayout : Layout
    {
    }

    public class AbsoluteLayout : Layout
    {
    }

    public class RowDefinition
    {
    }

    public class ColumnDefinition
    {
    }

    public class Grid : Layout
    {
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public void Add(IView view, int column = 0, int row = 0)
        {
            SetColumn((BindableObject)view, column);
            SetRow((BindableObject)view, row);
            Children.Add(view);
        }

        /// <summary>
        /// Row, column and span are only recorded in Raw and nothing reads them back, so they do
        /// not position the child as they would in a MAUI Grid.
        /// </summary>
        public static void SetRow(BindableObject bindable, int value) => ((Element)bindable).Raw["Grid.Row"] = value;
        public static void SetColumn(BindableObject bindable, int value) => ((Element)bindable).Raw["Grid.Column"] = value;
        public static void SetColumnSpan(BindableObject bindable, int value) => ((Element)bindable).Raw["Grid.ColumnSpan"] = value;
    }

    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable),
            typeof(BindableLayout), propertyChanged: (b, o, n) => Fill((Layout)b));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate),
            typeof(BindableLayout), propertyChanged: (b, o, n) => Fill((Layout)b));

        /// <summary>
        /// Children are rebuilt only when ItemsSource or ItemTemplate is set; changes inside an
        /// observable collection are not followed as they are in MAUI.
        /// </summary>
        static void Fill(Layout layout)
        {
            layout.Children.Clear();
            if (layout.GetValue(ItemsSourceProperty) is IEnumerable items && layout.GetValue(ItemTemplateProperty) is DataTemplate template)
            {
                foreach (var item in items)
                {
                    var view = (View)template.CreateContent();
                    view.BindingContext = item;
                    layout.Children.Add(view);
                }
            }
        }
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label));
        FormattedString? _formattedText;

        public string? Text
        {
            get => (string?)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color? TextColor
        {
            get => (Color?)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public FormattedString? FormattedText
        {
            get => _formattedText;
            set => Replace(ref _formattedText, value);
        }
    }

    [ContentProperty(nameof(Spans))]
    public class FormattedString : Element
    {
        public FormattedString() => Spans = new ElementCollection<Span>(this);

        public IList<Span> Spans { get; }
    }

    public class Span : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Span));

        public string? Text
        {
            get => (string?)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }

    public class Button : View
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(Button));

        /// <summary>
        /// Text and CommandParameter are plain properties here, not bindable ones as in MAUI, so a
        /// XAML binding on them ends up in Raw and is never applied.
        /// </summary>
        public string? Text { get; set; }
        public object? CommandParameter { get; set; }

        public System.Windows.Input.ICommand? Command
        {
            get => (System.Windows.Input.ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public event EventHandler? Clicked;

        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
            Command?.Execute(CommandParameter);
        }
    }

    public class Picker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IList), typeof(Picker),
            propertyChanged: (b, o, n) => ((Picker)b).Items = ((IList?)n)?.Cast<object>().Select(i => i.ToString()!).ToList() ?? new List<string>());
        /// <summary>
        /// Items holds each source item's ToString text, and SelectedIndex is not coerced into the
        /// range of Items as MAUI's Picker does.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1,
            BindingMode.TwoWay, (b, o, n) => ((Picker)b).SelectedIndexChanged?.Invoke(b, EventArgs.Empty));

        public IList<string> Items { get; private set; } = new List<string>();
        public double FontSize { get; set; } = 14;

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty)!;
            set => SetValue(SelectedIndexProperty, value);
        }

        public event EventHandler? SelectedIndexChanged;
    }

    public class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay);

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty)!;
            set => SetValue(IsCheckedProperty, value);
        }
    }

    public class ProgressBar : View
    {
        /// <summary>
        /// Progress is not clamped to 0 through 1 here and has no public setter, unlike MAUI's
        /// ProgressBar.
        /// </summary>
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(ProgressBar));

        public double Progress => (double)GetValue(ProgressProperty)!;
    }

    public class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(BoxView));

        public Color? Color => (Color?)GetValue(ColorProperty);
    }

    public class Image : View
    {
    }
}

namespace Microsoft.Maui.Controls.Shapes
{
    public class Shape : View
    {
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(Shape));

        public Brush? Fill
        {
            get => (Brush?)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }
    }

    public class Ellipse : Shape
    {
    }

    public class Line : Shape
    {
    }

    public class Rectangle : Shape
    {
    }

    public class Polygon : Shape
    {
        public List<Point> Points { get; } = new();
    }
}
