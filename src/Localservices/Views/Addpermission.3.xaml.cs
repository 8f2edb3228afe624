using Localization;
using VelroMex.Controls;
using VelroMex.Helpers;
using VelroMex.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Addpermission : ContentPage
	{
		public Addpermission()
		{
			InitializeComponent ();
		}

		// Item template for the role list: a tappable row with a check image and the role name.
		private DataTemplate CreateRoleItemTemplate()
		{
			// The factory runs once per realized row, so each row gets its own gesture recognizer
			// and views.
			return new DataTemplate(() =>
			{
				var tapRole = new TapGestureRecognizer();
				// The binding source is the list view, not the row: a row's own BindingContext is
				// its role item, so the command is read from the list's BindingContext instead.
				tapRole.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Taprole", source: listdata));
				// Passes the tapped role item itself to the command.
				tapRole.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

				var checkImage = new Image
				{
					HeightRequest = 20,
					WidthRequest = 20,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.Start
				};
				checkImage.SetBinding(Image.SourceProperty, new Binding("checkimg"));

				var roleLabel = new Label
				{
					Style = FindStyle("FontRegular"),
					FontSize = 14,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					TextColor = Color.FromHex("#212121")
				};
				roleLabel.SetBinding(Label.TextProperty, new Binding("rolename"));

				var rowLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Padding = new Thickness(2)
				};
				rowLayout.GestureRecognizers.Add(tapRole);
				rowLayout.Children.Add(checkImage);
				rowLayout.Children.Add(roleLabel);

				var separator = new BoxView
				{
					HeightRequest = 1,
					BackgroundColor = Color.FromHex("#E0E0E0"),
					VerticalOptions = LayoutOptions.StartAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};

				var outerLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					Padding = new Thickness(10, 5, 10, 10)
				};
				outerLayout.Children.Add(rowLayout);
				outerLayout.Children.Add(separator);

				var frame = new Frame
				{
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					HasShadow = false,
					Content = outerLayout
				};

				return new ViewCell { View = frame };
			});
		}

		private Style FindStyle(string key)
		{
			// Page resources are checked before application resources, so a page-level style
			// overrides an app-wide one with the same key.
			if (Resources != null && Resources.TryGetValue(key, out var pageStyle))
				return pageStyle as Style;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appStyle))
				return appStyle as Style;
			// A missing key, or a resource that is not a Style, yields null and leaves the label
			// unstyled.
			return null;
		}
	}
}
