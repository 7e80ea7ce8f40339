using Microsoft.Maui.Controls;

using BaseballStats.Maui.ViewModels;
using BaseballStats.Maui.Models;

namespace BaseballStats.Maui.Views;

public partial class GamePage : ContentPage
{
	public GamePage()
	{
		InitializeComponent();
	}

	private void InitializeComponent()
	{
		var winResultView = new ContentView();
		winResultView.SetBinding(BindableObject.BindingContextProperty, nameof(GameViewModel.WinResult));

		var homeOrVisitorLabel = new Label();
		homeOrVisitorLabel.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.HomeOrVisitorDisplayProb)}");

		var friendlyProbabilityLabel = new Label();
		friendlyProbabilityLabel.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.FriendlyProbabilityString)}");

		var rawNumbersLabel = new Label();
		rawNumbersLabel.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.RawNumbersString)}");

		var leverageIndexLabel = new Label();
		leverageIndexLabel.SetBinding(Label.TextProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.LeverageIndex)}");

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
				winProbabilityBar
			}
		};
		resultLayout.SetBinding(VisualElement.IsVisibleProperty, $"{nameof(GameViewModel.WinResult)}.{nameof(ResultProb.IsValid)}");

		var adContainer = new ContentView();
		adContainer.SetBinding(VisualElement.IsVisibleProperty, nameof(GameViewModel.AdIsVisible));

		Content = new VerticalStackLayout
		{
			Children =
			{
				winResultView,
				resultLayout,
				adContainer
			}
		};
	}
}
