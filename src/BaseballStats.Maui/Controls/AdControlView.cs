namespace BaseballStats.Maui.Controls;

public interface IAdControl : IView
{
}

// Where the banner ad goes: the registered AdViewHandler makes its AdView.
public class AdControlView : View, IAdControl
{
}
