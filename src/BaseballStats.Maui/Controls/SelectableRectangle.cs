/*
 * Fills a rectangle shape according to its selection. Changes to Selected, OnBrush and OffBrush
 * all go to one shared callback. That callback ignores the old and new values passed in and
 * recomputes Fill from the current values of all three, so a page may set them in any order.
 * Selected binds two-way by default, so a binding with no mode writes a value set on the control
 * back to its source. BorderBrush and BorderThickness are only stored: they have no callback, and
 * nothing in this class applies them to the shape.
 */
using Microsoft.Maui.Controls.Shapes;

namespace BaseballStats.Maui.Controls;

// A base on the diamond: filled with OnBrush while Selected, else with OffBrush.
public class SelectableRectangle : Rectangle
{
    public static readonly BindableProperty SelectedProperty = BindableProperty.Create(
        nameof(Selected), typeof(bool), typeof(SelectableRectangle), false, BindingMode.TwoWay, propertyChanged: OnLookChanged);

    public static readonly BindableProperty OnBrushProperty = BindableProperty.Create(
        nameof(OnBrush), typeof(Brush), typeof(SelectableRectangle), null, BindingMode.OneWay, propertyChanged: OnLookChanged);

    public static readonly BindableProperty OffBrushProperty = BindableProperty.Create(
        nameof(OffBrush), typeof(Brush), typeof(SelectableRectangle), null, BindingMode.OneWay, propertyChanged: OnLookChanged);

    public static readonly BindableProperty BorderBrushProperty = BindableProperty.Create(
        nameof(BorderBrush), typeof(Brush), typeof(SelectableRectangle));

    public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
        nameof(BorderThickness), typeof(double), typeof(SelectableRectangle));

    public bool Selected {
        get { return (bool)GetValue(SelectedProperty)!; }
        set { SetValue(SelectedProperty, value); }
    }

    public Brush? OnBrush {
        get { return (Brush?)GetValue(OnBrushProperty); }
        set { SetValue(OnBrushProperty, value); }
    }

    public Brush? OffBrush {
        get { return (Brush?)GetValue(OffBrushProperty); }
        set { SetValue(OffBrushProperty, value); }
    }

    public Brush? BorderBrush {
        get { return (Brush?)GetValue(BorderBrushProperty); }
        set { SetValue(BorderBrushProperty, value); }
    }

    public double BorderThickness {
        get { return (double)GetValue(BorderThicknessProperty)!; }
        set { SetValue(BorderThicknessProperty, value); }
    }

    static void OnLookChanged(BindableObject bindable, object oldValue, object newValue) {
        var rectangle = (SelectableRectangle)bindable;
        // Runs only when one of the three properties gets a value different from the one it held,
        // so Fill keeps whatever it had until then. With no brush for the current state, as with
        // Selected true and OnBrush never set, Fill becomes null.
        rectangle.Fill = rectangle.Selected ? rectangle.OnBrush : rectangle.OffBrush;
    }
}
