using BaseballStats.Maui.Utilities;
using BaseballStats.Maui.ViewModels;
using System.ComponentModel;

namespace BaseballStats.Maui.Views;

public partial class InningPage : ContentPage
{
    private InningViewModel _viewModel;
    private bool _updatingEraIndexFromViewModel;

    public InningPage()
    {
        InitializeComponent();

        BindingContext = _viewModel = new InningViewModel();
        _viewModel.PropertyChanged += _viewModel_PropertyChanged;

        MauiUtils.PageWithEraPicker_Appearing(EraPicker);
    }

    void _viewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        _updatingEraIndexFromViewModel = true; // Necessary because setting SelectedIndex also notifies the Picker_SelectedIndexChanged method.
        EraPicker.SelectedIndex = _viewModel.EraIndex; // Forces picker (maybe) to display current era, in case it was changed from the EraPickerVM.
        _updatingEraIndexFromViewModel = false;
    }

    private async void About_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(AboutPage));
    }

    private void Picker_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Don't take action when picker's selected index is updated from [PropertyChanged]->[_viewModel_PropertyChanged].
        // (Else, we'd get an endless stack of notifications!)
        if (_updatingEraIndexFromViewModel) return;

        // Hand-off to MauiUtils, defining callbacks to be sent 'downstream'.
        var picker = ((Picker)sender);
        MauiUtils.HandleEraPicker_SelectedIndexChanged
        (
            picker,
            this,
            setEraIndex                : (eraIndex) => ((InningViewModel)((Picker)sender).BindingContext).EraIndex = eraIndex,
            reevaluateAfterUpgrade     : () => _viewModel.ReevaluateAfterUpgrade()
        );
    }
}
