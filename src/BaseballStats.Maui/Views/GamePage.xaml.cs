namespace BaseballStats.Maui.Views;
using BaseballStats.Maui.ViewModels;
using BaseballStats.Maui.Utilities;

public partial class GamePage : ContentPage
{
    GameViewModel _viewModel;

    public GamePage()
    {
        InitializeComponent();

        BindingContext = _viewModel = new GameViewModel();
        _viewModel.PropertyChanged += _viewModel_PropertyChanged;
    }

    bool _updatingEraIndexFromViewModel;
    bool _haveSetUpInningGrid;

    protected override void OnAppearing()
    {
        SizeChanged += GamePage_SizeChanged;

        base.OnAppearing();

        MauiUtils.PageWithEraPicker_Appearing(EraPicker);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        SizeChanged -= GamePage_SizeChanged;
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        AdaptLayout();
    }

    private void GamePage_SizeChanged(object? sender, EventArgs e)
    {
        AdaptLayout();
    }

    void AdaptLayout() // while this still seems sometimes broken (what's the right sequence of triggers?), sufficiently good for now
    {
        double fontSize = EraPicker.FontSize;
        if (Width <= 0 || fontSize <= 0)
        {
            return;
        }

        if ((Width / fontSize) < 18.6) // should reflect what's needed to allow the Era picker to display its selection in a row below its label
        {
            // In narrow layout:
            // Era picker and label go in a second row, possibly spanning both columns, or not.
            // Outs and Diamond are by default in the first column.
            // (Line scores are by default in the second column, left abutting Outs and Diamond)

            // Set Outs and diamond to span both columns:
            Grid.SetColumnSpan(OutsAndDiamondPanel, 2);

            // Set Era label and picker row (but not Era label column span):
            Grid.SetRow(EraPanel, 1);
            Grid.SetColumn(EraPanel, 0); // in case of view model reload without recent smaller AppWindow size
            Grid.SetColumnSpan(EraPanel, 2);

            // Set Era label and picker span only:
            Grid.SetColumnSpan(EraLabel, 1);
            Grid.SetRow(EraPicker, 0);
            Grid.SetColumn(EraPicker, 1);
            Grid.SetColumnSpan(EraPicker, 1);

            EraLabel.VerticalOptions = LayoutOptions.Center;
        }
        else
        {
            // In full-sized layout:
            // Line scores go in the first column.
            // Era picker is by default in the second column, next to Outs and Diamond but in the second row.
            // Era label is by default in the first column but needs to span two columns.

            // Restore Outs and diamond to default span:
            Grid.SetColumnSpan(OutsAndDiamondPanel, 1);

            // Restore Era label and picker row (but not Era label column span)
            Grid.SetRow(EraPanel, 0);
            Grid.SetColumn(EraPanel, 1); // in case of view model reload without recent smaller AppWindow size
            Grid.SetColumnSpan(EraPanel, 1);

            // Restore Era label and picker span only
            Grid.SetColumnSpan(EraLabel, 2);
            Grid.SetRow(EraPicker, 1);
            Grid.SetColumn(EraPicker, 0);
            Grid.SetColumnSpan(EraPicker, 2);

            EraLabel.VerticalOptions = LayoutOptions.Start;
        }
    }

    private void _viewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "EraIndex")
        {
            _updatingEraIndexFromViewModel = true;
            EraPicker.SelectedIndex = _viewModel.EraIndex;
            _updatingEraIndexFromViewModel = false;
        }
    }

    private async void About_Clicked(Object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync($"AboutPage");
    }

    private void InningGrid_LayoutChanged(object? sender, EventArgs args) // adding children automatically causes a layout change event pertaining to the grid
    {
        var grid = (Grid)sender!;
        if (_haveSetUpInningGrid == false && grid.Children.Count > 0)
        {
            _haveSetUpInningGrid = true;
            foreach (var prefix in new string[] { "V", "H" })
            {
                for (var i = 1; i <= 10; i++)
                {
                    string name = prefix + i;
                    View invChild = grid.Children.OfType<View>().Where(v => v.StyleId == name).First();
                    invChild.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = _viewModel.InningClickedCommand.Value,
                        CommandParameter = invChild
                    });
                }
            }
        }
    }

    void Picker_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_updatingEraIndexFromViewModel)
        {
            return;
        }

        var picker = (Picker)sender!;

        MauiUtils.HandleEraPicker_SelectedIndexChanged(picker, this, (eraIndex) =>
        {
            var viewModel = (GameViewModel)picker.BindingContext;
            viewModel.EraIndex = eraIndex;
        },
        () =>
        {
            _viewModel.ReevaluateAfterUpgrade();
        });
    }
}
