/*
 * Shows the signed-in user's reward history in a modal page, listed by the XAML-declared
 * RewardHistoryListView. Every appearance loads the list's first page. When a NoRewardHistory
 * message arrives, a centered upper-case label styled from the reward history stylesheet is added
 * to Container and faded in.
 */
using System;
using Xamarin.Forms;
using ElteVan.GUI.Services.Implementations;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain;
using ElteVan.Mobile.Localization;

using ElteVan.GUI.Helpers;
using ElteVan.GUI.Contracts;

using Xamarin.Forms.Xaml;

/// <summary>
/// Reward history page.
/// </summary>
namespace ElteVan.Template.Feature.RewardHistory
{
	public partial class RewardHistoryPage : GeneralNavigationPage, IAuthPage
	{
		public RewardHistoryPage()
		{
			InitializeComponent();
			Title = AppResources.RewardHistoryTitle;
			// The template factory reads CellTemplate once per created cell, so each cell gets its
			// own view and a subclass can supply a different cell type.
			RewardHistoryListView.ItemTemplate = new DataTemplate(() => CellTemplate);

			MessagingCenter.Subscribe<object>(this, Constants.NoRewardHistory, (sender) =>
				{
					// The label starts at opacity 0 and is faded in over 250 ms after it is added.
					Label noRewardsLabel = new Label()
					{
						Text = AppResources.NoRewardHistory.ToUpper(),
						HorizontalOptions = LayoutOptions.CenterAndExpand,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						FontSize = TemplateFeatureRewardHistoryStylesheet.TitleFontSize,
						FontFamily = TemplateFeatureRewardHistoryStylesheet.TitleFont,
						FontAttributes = TemplateFeatureRewardHistoryStylesheet.TitleFontAttribute,
						TextColor = TemplateFeatureRewardHistoryStylesheet.FontColor,
						Opacity = 0
					};

					// Position-proportional flags with (0.5, 0.5) and auto size center the label
					// at its natural size.
					AbsoluteLayout.SetLayoutFlags(noRewardsLabel, AbsoluteLayoutFlags.PositionProportional);
					AbsoluteLayout.SetLayoutBounds(noRewardsLabel, new Rectangle(0.5f,0.5f,AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

					Container.Children.Add(noRewardsLabel);

					noRewardsLabel.FadeTo(1, 250, Easing.Linear);
				});
		}

		protected virtual ViewCell CellTemplate
		{
			get
			{
				return new RewardHistoryViewCell(); 
			}

		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// The first page is requested again on every appearance.
			RewardHistoryListView.LoadFirstPage();
		}

		#region IPresentationStyle implementation
		public override PresentationStyle PreferredPresentationStyle
		{
			get
			{
				return PresentationStyle.Modal;
			}
		}
		#endregion

		#region IAuthPage
		public bool PageRequiresAuth
		{
			get
			{
				return true;
			}
		}
		#endregion	

	}
}
