using BaseballStats.Maui.Models;
using BaseballStats.Maui.ViewModels;

namespace BaseballStats.Maui.Views;

public partial class GamePage : ContentPage {
    private const int InningCount = 10;

    private GameViewModel ViewModel => (GameViewModel)BindingContext;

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
        grid.RowDefinitions.Add(new RowDefinition());
        grid.RowDefinitions.Add(new RowDefinition());
        for (var inning = 1; inning <= InningCount; inning++) {
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            var visitor = new BoxView();
            visitor.SetBinding(VisualElement.IsVisibleProperty, $"{nameof(GameViewModel.InningGridViewModel)}.V{inning}");
            grid.Add(visitor, inning - 1, 0);

            var home = new BoxView();
            home.SetBinding(VisualElement.IsVisibleProperty, $"{nameof(GameViewModel.InningGridViewModel)}.H{inning}");
            grid.Add(home, inning - 1, 1);
        }
        return grid;
    }

    private View BuildOutsIndicator() {
        var outs = new HorizontalStackLayout();

        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(GameViewModel.OutsAdvanceCommand));
        outs.GestureRecognizers.Add(tap);

        var firstOut = new BoxView();
        firstOut.SetBinding(VisualElement.IsVisibleProperty, nameof(GameViewModel.OutsGreaterThan0));
        outs.Add(firstOut);

        var secondOut = new BoxView();
        secondOut.SetBinding(VisualElement.IsVisibleProperty, nameof(GameViewModel.OutsGreaterThan1));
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

        for (var i = 0; i < 3; i++) {
            var button = new Button();
            button.SetBinding(Button.CommandProperty, nameof(GameViewModel.ChangeScoreCommand));
            score.Add(button);
        }

        var homeVisitor = new Label();
        homeVisitor.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.ScoreDiff)}.{nameof(ScoreDiff.HomeVisitorText)}");
        score.Add(homeVisitor);

        var homeScoreDiff = new Label();
        homeScoreDiff.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.ScoreDiff)}.{nameof(ScoreDiff.HomeScoreDiff)}");
        score.Add(homeScoreDiff);

        var diffText = new Label();
        diffText.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.ScoreDiff)}.{nameof(ScoreDiff.DiffText)}");
        score.Add(diffText);

        return score;
    }

    private View BuildWinResult() {
        var result = new Label();
        result.SetBinding(VisualElement.IsVisibleProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.IsValid)}");
        result.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.HomeOrVisitor)}");
        return result;
    }
}
