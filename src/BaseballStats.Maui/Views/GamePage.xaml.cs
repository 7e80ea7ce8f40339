/*
 * Builds a baseball game screen entirely in code and binds every control to a GameViewModel that
 * the constructor creates. The screen holds a ten-inning visitor/home grid, a tappable outs
 * indicator, runner check boxes, score buttons, win-probability and leverage labels, and an ad
 * area. AdaptLayout moves the era label, era picker and scoreboard panel between a narrow and a
 * wide arrangement, based on the page width divided by the picker's font size. The era index flows
 * both ways: picker changes go to the view model through MauiUtils, and view-model changes come
 * back to the picker. A flag stops the second direction from echoing back into the first.
 */
namespace BaseballStats.Maui.Views;
using BaseballStats.Maui.ViewModels;
using BaseballStats.Maui.Utilities;
using BaseballStats.Maui.Models;
using BaseballStats.Maui.Controls;
using BaseballStats.Maui.ValueConverters;
using Microsoft.Maui.Controls;

public partial class GamePage : ContentPage
{
    /// <summary>
    /// Same object as BindingContext, because the constructor assigns both in one statement.
    /// </summary>
    GameViewModel _viewModel;
    Picker EraPicker;
    Label EraLabel;
    Grid EraPanel;
    View OutsAndDiamondPanel;

    public GamePage()
    {
        // Must run first, because the PropertyChanged handler and AdaptLayout use EraPicker and
        // the other controls created here.
        InitializeComponent();

        BindingContext = _viewModel = new GameViewModel();
        _viewModel.PropertyChanged += _viewModel_PropertyChanged;
    }

    /// <summary>
    /// True only while the picker is being set from the view model, so Picker_SelectedIndexChanged
    /// can ignore that change.
    /// </summary>
    bool _updatingEraIndexFromViewModel;
    /// <summary>
    /// Ensures tap recognizers are added to the inning boxes only once, although the grid can raise
    /// LayoutChanged many times.
    /// </summary>
    bool _haveSetUpInningGrid;

    protected override void OnAppearing()
    {
        // Subscribed here and removed in OnDisappearing, so repeated appearances leave exactly one
        // subscription.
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
        // AdaptLayout is also triggered by SizeChanged; calling it twice is harmless because it
        // only sets the same attached properties again.
        AdaptLayout();
    }

    private void GamePage_SizeChanged(object? sender, EventArgs e)
    {
        AdaptLayout();
    }

    void AdaptLayout() // while this still seems sometimes broken (what's the right sequence of triggers?), sufficiently good for now
    {
        // Width and font size can be zero before the first layout; returning early also avoids
        // dividing by zero.
        double fontSize = EraPicker.FontSize;
        if (Width <= 0 || fontSize <= 0)
        {
            return;
        }

        // Example: with font size 14, a width of 250 gives about 17.9, so the page uses the narrow
        // layout; a width of 300 gives about 21.4, so it uses the wide layout. The switch happens
        // at about 260 units.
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
            // The label stays at row 0, column 0 from InitializeComponent, so the picker moves
            // beside it in column 1.
            Grid.SetRow(EraPicker, 0);
            Grid.SetColumn(EraPicker, 1);
            Grid.SetColumnSpan(EraPicker, 1);

            // Centres the label against the picker, which now shares its row.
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
            // Puts the picker back under the label, spanning the two columns that the label also
            // spans.
            Grid.SetRow(EraPicker, 1);
            Grid.SetColumn(EraPicker, 0);
            Grid.SetColumnSpan(EraPicker, 2);

            EraLabel.VerticalOptions = LayoutOptions.Start;
        }
    }

    private void _viewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only EraIndex is mirrored; all other property changes are ignored here.
        if (e.PropertyName == "EraIndex")
        {
            // Setting SelectedIndex raises SelectedIndexChanged synchronously, so the flag must be
            // set before the assignment and cleared after it.
            _updatingEraIndexFromViewModel = true;
            EraPicker.SelectedIndex = _viewModel.EraIndex;
            _updatingEraIndexFromViewModel = false;
        }
    }

    private async void About_Clicked(Object sender, EventArgs e)
    {
        // Navigates by a route string equal to the AboutPage type name, so that route must be
        // registered with Shell.
        await Shell.Current.GoToAsync(nameof(AboutPage));
    }

    private void InningGrid_LayoutChanged(object? sender, EventArgs args) // adding children automatically causes a layout change event pertaining to the grid
    {
        var grid = (Grid)sender!;
        // The first layout change that finds children triggers the set-up; later events are
        // skipped by the flag.
        if (_haveSetUpInningGrid == false && grid.Children.Count > 0)
        {
            _haveSetUpInningGrid = true;
            // The V and H prefixes match the StyleIds from BuildInningIndicators, giving 2 × 10 =
            // 20 boxes; First() throws if any name is missing.
            foreach (var prefix in new string[] { "V", "H" })
            {
                for (var i = 1; i <= InningCount; i++)
                {
                    string name = prefix + i;
                    View inningChild = grid.Children.OfType<View>().Where(v => v.StyleId == name).First();
                    // The tapped box itself is the command parameter, so the command receives the
                    // view whose StyleId names the half-inning.
                    inningChild.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = _viewModel.InningClickedCommand.Value,
                        CommandParameter = inningChild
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

        // Two callbacks go to the helper: one writes the chosen index to the view model found
        // through the picker's inherited BindingContext, and the other re-evaluates the view
        // model.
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

	/// <summary>
	/// Grid.Add takes the column before the row, so the picker sits in row 1 under the label and
	/// EraPanel sits in column 1. This matches the wide arrangement that AdaptLayout restores.
	/// </summary>
	private void InitializeComponent()
	{
		EraLabel = new Label { Text = "Era" };
		EraPicker = new Picker();
		EraPicker.SelectedIndexChanged += Picker_SelectedIndexChanged;
		EraPanel = new Grid();
		EraPanel.Add(EraLabel, 0, 0);
		EraPanel.Add(EraPicker, 0, 1);
		OutsAndDiamondPanel = BuildScoreboard();
		var scoreboardGrid = new Grid();
		scoreboardGrid.Add(OutsAndDiamondPanel, 0, 0);
		scoreboardGrid.Add(EraPanel, 1, 0);
		var aboutItem = new ToolbarItem { Text = "About" };
		aboutItem.Clicked += About_Clicked;
		ToolbarItems.Add(aboutItem);

		var winResultView = new ContentView();
		winResultView.SetBinding(BindableObject.BindingContextProperty, nameof(GameViewModel.WinResult));

		var homeOrVisitorLabel = new Label();
		homeOrVisitorLabel.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.HomeOrVisitorDisplayProb)}");
		homeOrVisitorLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(GameViewModel.WinResult), converter: new ResultProbToColorConverter()));

		var friendlyProbabilityLabel = new Label();
		friendlyProbabilityLabel.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.FriendlyProbabilityString)}");

		var rawNumbersLabel = new Label();
		rawNumbersLabel.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.RawNumbersString)}");

		var leverageIndexLabel = new Label();
		leverageIndexLabel.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.LeverageIndex)}");

		var leverageCategoryLabel = new Label();
		leverageCategoryLabel.SetBinding(Label.TextProperty, new Binding($"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.LeverageIndex)}", converter: new LeverageToDescriptionConverter()));
		leverageCategoryLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding($"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.LeverageIndex)}", converter: new LeverageToBackgroundColorConverter()));

		var winProbabilityBar = new ProgressBar();
		winProbabilityBar.SetBinding(ProgressBar.ProgressProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.ProbForHome)}");

		var resultLayout = new VerticalStackLayout
		{
			Children =
			{
				homeOrVisitorLabel,
				friendlyProbabilityLabel,
				rawNumbersLabel,
				leverageIndexLabel,
				leverageCategoryLabel,
				winProbabilityBar
			}
		};
		resultLayout.SetBinding(VisualElement.IsVisibleProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.IsValid)}");

		var adContainer = new ContentView { Content = new AdControlView() };
		adContainer.SetBinding(VisualElement.IsVisibleProperty, nameof(GameViewModel.AdIsVisible));

		Content = new VerticalStackLayout
		{
			Children =
			{
				scoreboardGrid,
				winResultView,
				resultLayout,
				adContainer
			}
		};
	}

    /// <summary>
    /// Sets both the number of grid columns and the number of boxes that get tap recognizers; each
    /// inning needs matching V and H properties on InningGridViewModel.
    /// </summary>
    private const int InningCount = 10;

    private GameViewModel ViewModel => (GameViewModel)BindingContext;

    /// <summary>
    /// The order of the children sets the vertical order of the scoreboard sections.
    /// </summary>
    private View BuildScoreboard() {
        var layout = new VerticalStackLayout();
        layout.Add(BuildInningIndicators());
        layout.Add(BuildOutsIndicator());
        layout.Add(BuildRunners());
        layout.Add(BuildScoreControls());
        layout.Add(BuildWinResult());
        return layout;
    }

    private View BuildInningIndicators() {
        var grid = new Grid();
        // The handler is attached before any boxes are added, so the LayoutChanged raised by
        // adding them reaches it.
        grid.LayoutChanged += InningGrid_LayoutChanged;
        grid.RowDefinitions.Add(new RowDefinition());
        grid.RowDefinitions.Add(new RowDefinition());
        // Inning n goes in column n-1, with the visitor box in row 0 and the home box in row 1;
        // for example, inning 3 gives column 2 with StyleIds V3 and H3.
        for (var inning = 1; inning <= InningCount; inning++) {
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            var visitor = new BoxView { StyleId = $"V{inning}" };
            // The box's own name is passed as the converter parameter, alongside the bound V or H
            // property.
            visitor.SetBinding(BoxView.ColorProperty, new Binding($"{nameof(GameViewModel.InningGridViewModel)}.V{inning}", converter: new InningSelectedToColorConverter(), converterParameter: $"V{inning}"));
            grid.Add(visitor, inning - 1, 0);

            var home = new BoxView { StyleId = $"H{inning}" };
            home.SetBinding(BoxView.ColorProperty, new Binding($"{nameof(GameViewModel.InningGridViewModel)}.H{inning}", converter: new InningSelectedToColorConverter(), converterParameter: $"H{inning}"));
            grid.Add(home, inning - 1, 1);
        }
        return grid;
    }

    private View BuildOutsIndicator() {
        var outs = new HorizontalStackLayout();

        var tap = new TapGestureRecognizer();
        // The command is bound by name on the whole stack, so a tap anywhere on the outs indicator
        // runs OutsAdvanceCommand.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(GameViewModel.OutsAdvanceCommand));
        outs.GestureRecognizers.Add(tap);

        var firstOut = new BoxView();
        // With one out only this box takes the lit colour; with two outs both boxes do.
        firstOut.SetBinding(BoxView.ColorProperty, new Binding(nameof(GameViewModel.OutsGreaterThan0), converter: new InningSelectedToColorConverter()));
        outs.Add(firstOut);

        var secondOut = new BoxView();
        secondOut.SetBinding(BoxView.ColorProperty, new Binding(nameof(GameViewModel.OutsGreaterThan1), converter: new InningSelectedToColorConverter()));
        outs.Add(secondOut);

        return outs;
    }

    private View BuildRunners() {
        var runners = new HorizontalStackLayout();

        var first = new CheckBox();
        first.SetBinding(CheckBox.IsCheckedProperty, $"{nameof(GameViewModel.RunnersViewModel)}.First");
        runners.Add(first);

        var second = new CheckBox();
        second.SetBinding(CheckBox.IsCheckedProperty, $"{nameof(GameViewModel.RunnersViewModel)}.Second");
        runners.Add(second);

        var third = new CheckBox();
        third.SetBinding(CheckBox.IsCheckedProperty, $"{nameof(GameViewModel.RunnersViewModel)}.Third");
        runners.Add(third);

        return runners;
    }

    private View BuildScoreControls() {
        var score = new HorizontalStackLayout();

        var texts = new[] { "Reset score", "Home team scores", "Visitors score" };
        for (var i = 0; i < texts.Length; i++) {
            // The parameter is the button's index as a string: "0" for reset, "1" for the home
            // team and "2" for the visitors.
            var button = new Button { Text = texts[i], CommandParameter = i.ToString() };
            button.SetBinding(Button.CommandProperty, nameof(GameViewModel.ChangeScoreCommand));
            score.Add(button);
        }

        var homeVisitor = new Label();
        homeVisitor.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.ScoreDiff)}.{nameof(ScoreDiff.HomeVisitorText)}");
        score.Add(homeVisitor);

        var homeScoreDiff = new Label();
        homeScoreDiff.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.ScoreDiff)}.{nameof(ScoreDiff.HomeScoreDiff)}");
        homeScoreDiff.SetBinding(Label.TextColorProperty, new Binding($"{nameof(GameViewModel.ScoreDiff)}.{nameof(ScoreDiff.HomeScoreDiff)}", converter: new ScoreDiffToColorConverter()));
        score.Add(homeScoreDiff);

        var diffText = new Label();
        diffText.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.ScoreDiff)}.{nameof(ScoreDiff.DiffText)}");
        score.Add(diffText);

        return score;
    }

    private View BuildWinResult() {
        var result = new Label();
        // Hidden whenever the win result is not valid, the same rule that hides resultLayout.
        result.SetBinding(VisualElement.IsVisibleProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.IsValid)}");
        result.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.HomeOrVisitor)}");
        return result;
    }
}
