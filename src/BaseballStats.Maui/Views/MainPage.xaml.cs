/*
 * Builds the tabbed main page from its markup, then binds it to a new MainViewModel that it also
 * keeps in a field.
 */
using BaseballStats.Maui.ViewModels;


using Microsoft.Maui.Controls;

namespace BaseballStats.Maui.Views;

public partial class MainPage : TabbedPage
{
    private MainViewModel _viewModel;

    public MainPage()
    {
        InitializeComponent();
        BindingContext = _viewModel = new MainViewModel();
    }
}
