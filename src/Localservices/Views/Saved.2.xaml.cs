using System;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using VelroMex.Constants;
using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json;
using VelroMex.Helpers;
using VelroMex.PopUps;
using Plugin.Connectivity;
using Acr.UserDialogs;
using Plugin.Settings;
using VelroMex.GlobalData;
using System.Linq;
using Plugin.FirebasePushNotification;
using VelroMex.Helpers.LeadsHelpers;

namespace VelroMex.Localservices.Views
{
    public partial class Saved : ContentPage
    {
		private StackLayout stacklist;
		private ListView listdata;
		private StackLayout Nolistblk;
		private StackLayout footertab;

		public Saved()
        {
            InitializeComponent();
			NavigationPage.SetHasBackButton(this, false);
        }

		private void InitializeComponent()
		{
			NavigationPage.SetHasBackButton(this, false);

			var busyFooter = new Grid
			{
				Padding = new Thickness(6)
			};
			busyFooter.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			var hiddenTrigger = new Trigger(typeof(Grid))
			{
				Property = VisualElement.IsVisibleProperty,
				Value = false
			};
			hiddenTrigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d });
			busyFooter.Triggers.Add(hiddenTrigger);

			var busyIndicator = new ActivityIndicator
			{
				Color = Color.Gray
			};
			busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
			busyFooter.Children.Add(busyIndicator);

			listdata = new ListView
			{
				HasUnevenRows = true,
				SeparatorVisibility = SeparatorVisibility.None
			};
			listdata.ItemTapped += Listdata_ItemTapped;
			listdata.SetBinding(ListView.ItemsSourceProperty, "Responsedata");
			listdata.Behaviors.Add(new InfiniteScrollBehavior());
			listdata.ItemTemplate = new DataTemplate(LoadDataTemplate);
			listdata.Footer = busyFooter;

			stacklist = new StackLayout
			{
				Padding = new Thickness(10),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			stacklist.Children.Add(listdata);

			var noListMessage = new Label
			{
				Text = "You don't have any job at this time.",
				FontSize = 14,
				Style = FontRegularStyle,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				TextColor = Color.FromHex("#E30045")
			};
			var noListText = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(15)
			};
			noListText.Children.Add(noListMessage);

			Nolistblk = new StackLayout
			{
				IsVisible = false,
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				BackgroundColor = Color.White,
				Margin = new Thickness(5, 0, 5, 10)
			};
			Nolistblk.Children.Add(new BoxView
			{
				BackgroundColor = Color.FromHex("#E30045"),
				WidthRequest = 2,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Start
			});
			Nolistblk.Children.Add(noListText);

			var contentArea = new StackLayout
			{
				BackgroundColor = Color.FromHex("#ECF2F4"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			contentArea.Children.Add(stacklist);
			contentArea.Children.Add(Nolistblk);

			var contentHolder = new StackLayout
			{
				Margin = new Thickness(0, 0, 0, 62),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			AbsoluteLayout.SetLayoutBounds(contentHolder, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(contentHolder, AbsoluteLayoutFlags.All);
			contentHolder.Children.Add(contentArea);

			var tabGrid = new Grid
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, -6, 0, 0),
				Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 0, 0, 15) : new Thickness(0)
			};
			for (int column = 0; column < 5; column++)
			{
				tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			}
			tabGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			tabGrid.Children.Add(CreateFooterTab(0, "homeIcon.png", "Home", Redirecttohome));
			tabGrid.Children.Add(CreateFooterTab(1, "LeadIcon.png", "Responses", Clickedjobs));
			tabGrid.Children.Add(CreateFooterTab(2, "SaveIconactive.png", "Favourite", null));
			tabGrid.Children.Add(CreateFooterTab(3, "ProfileIcon.png", "Profile", Taponprofile));
			tabGrid.Children.Add(CreateFooterTab(4, "MoreIcon1.png", "More", Taponmore));

			footertab = new StackLayout
			{
				Margin = new Thickness(0, -10, 0, 0),
				VerticalOptions = LayoutOptions.End,
				BackgroundColor = Color.White,
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			AbsoluteLayout.SetLayoutBounds(footertab, new Rectangle(0, 1, 1, 1));
			AbsoluteLayout.SetLayoutFlags(footertab, AbsoluteLayoutFlags.All);
			footertab.Children.Add(new BoxView
			{
				HeightRequest = 1,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(0),
				BackgroundColor = Color.FromHex("#4A4A4A")
			});
			footertab.Children.Add(tabGrid);

			var root = new AbsoluteLayout();
			root.Children.Add(contentHolder);
			root.Children.Add(footertab);

			Content = root;
		}

		private static Style FontRegularStyle
		{
			get { return (Style)Application.Current.Resources["FontRegular"]; }
		}

		/// <summary>
		/// A null tapped handler leaves the tab with no gesture recognizer, which is how the
		/// current page's own tab is made inert.
		/// </summary>
		private StackLayout CreateFooterTab(int column, string icon, string text, EventHandler tapped)
		{
			var tab = new StackLayout
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0, 5, 0, 0)
			};
			// The column must be 0 to 4 to land in one of the five star-width columns built for
			// the tab bar.
			Grid.SetColumn(tab, column);
			Grid.SetRow(tab, 0);
			if (tapped != null)
			{
				var tap = new TapGestureRecognizer();
				tap.Tapped += tapped;
				tab.GestureRecognizers.Add(tap);
			}
			tab.Children.Add(new Image
			{
				Source = icon,
				HeightRequest = 32,
				WidthRequest = 32,
				Margin = new Thickness(0)
			});
			tab.Children.Add(new Label
			{
				Text = text,
				FontSize = 10,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Style = FontRegularStyle,
				TextColor = Color.FromHex("#474747"),
				Margin = new Thickness(0, -5, 0, 10)
			});
			return tab;
		}

		/// <summary>
		/// Clearing the selection lets the same row be tapped again and keeps it from staying
		/// highlighted.
		/// </summary>
		private void Listdata_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
		}

		public async void Clickedjobs(object sender, EventArgs args)
        {
			// Clearing the stored push payload keeps a pending notification from being handled
			// again when the new page loads.
			FirebasePushNotificationManager.CurrentNotificationPayload = null;
			
			App.Current.Resources["Logout"] = "1";
			// Replacing Detail with a fresh NavigationPage resets the navigation stack rather than
			// pushing onto it.
			App.MasterDetailPage.Detail = new NavigationPage(new MyLocalServices());

		}
		public async void Taponprofile(object sender, EventArgs args)
        {
			FirebasePushNotificationManager.CurrentNotificationPayload = null;
			
			App.Current.Resources["Logout"] = "1";
			App.MasterDetailPage.Detail = new NavigationPage(new EditMyProfile());

		}
		public async void Taponmore(object sender, EventArgs args)
        {
			FirebasePushNotificationManager.CurrentNotificationPayload = null;
			
			App.Current.Resources["Logout"] = "1";
			App.MasterDetailPage.Detail = new NavigationPage(new Morescreen());
		}
		public async void Redirecttohome(object sender, EventArgs args)
        {
			FirebasePushNotificationManager.CurrentNotificationPayload = null;
			
			App.MasterDetailPage.Detail = new NavigationPage(new Welocme());
		}
	}
}
