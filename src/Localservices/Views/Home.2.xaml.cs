using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Home : ContentPage
	{
		private DataTemplate CreateCarouselItemTemplate()
		{
			// The factory runs once per banner, so every item gets its own views.
			return new DataTemplate(() =>
			{
				var itemLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				var itemRelativeLayout = new RelativeLayout();

				var bannerImage = new Image
				{
					Aspect = Aspect.Fill,
					HeightRequest = 150
				};
				bannerImage.SetBinding(Image.SourceProperty, "image");
				itemRelativeLayout.Children.Add(bannerImage,
					widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

				var detailsLayout = new StackLayout
				{
					Padding = new Thickness(10),
					Margin = new Thickness(0, 1, 0, 0),
					VerticalOptions = LayoutOptions.EndAndExpand
				};

				var textLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					Padding = new Thickness(0, 5, 0, 0)
				};

				var countLabel = new Label
				{
					FontSize = 14,
					Style = GetStyle("FontLabelBold"),
					VerticalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					TextColor = Color.White
				};
				countLabel.SetBinding(Label.TextProperty, "adcnttext");
				textLayout.Children.Add(countLabel);

				var descriptionLabel = new Label
				{
					FontSize = 12,
					Style = GetStyle("FontRegular"),
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White
				};
				descriptionLabel.SetBinding(Label.TextProperty, "text");
				textLayout.Children.Add(descriptionLabel);

				var detailsButton = new Button
				{
					Text = "Check details here",
					TextColor = Color.FromHex("#000F10"),
					BackgroundColor = Color.FromHex("#C3E9FD"),
					BorderColor = Color.FromHex("#C3E9FD"),
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Center
				};
				// Item views inherit the banner as BindingContext, so the command is read through
				// the carousel's BindingContext to reach the page-level Taphomebtnclick, while "."
				// passes the tapped banner itself as the parameter.
				detailsButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.Taphomebtnclick", source: MainCarouselView));
				detailsButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
				textLayout.Children.Add(detailsButton);

				detailsLayout.Children.Add(textLayout);
				// Added after the image with no x or y constraint, so the text block sits at the
				// same origin and draws on top of the banner.
				itemRelativeLayout.Children.Add(detailsLayout,
					widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

				itemLayout.Children.Add(itemRelativeLayout);
				return itemLayout;
			});
		}

		/// <summary>
		/// Looks in the page's resources before the application's; returns null when the key is
		/// absent or not a Style, leaving the label's default style.
		/// </summary>
		private Style GetStyle(string key)
		{
			object style;
			if (Resources != null && Resources.TryGetValue(key, out style))
				return style as Style;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out style))
				return style as Style;
			return null;
		}
	}
}
