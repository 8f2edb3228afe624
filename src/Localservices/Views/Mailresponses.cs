namespace VelroMex.Localservices.Views
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	using VelroMex.Pages;
	using VelroMex.PreLoginPages;
	using VelroMex.Localservices.ViewModel;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Mailresponses : ContentPage
	{
		static readonly Color SeparatorColor = Color.FromHex("#E7EAEC");
		static readonly Color DetailTextColor = Color.FromHex("#333333");
		static readonly Color AccentColor = Color.FromHex("#03A497");
		static readonly Color ChipColor = Color.FromHex("#E9ECEF");
		static readonly Color ChipTextColor = Color.FromHex("#212529");

		/// <summary>
		/// Builds one list row as a card: status badge, header, separator, then details and a
		/// footer button. Every value is bound by property name, so the row's BindingContext must
		/// be a response item exposing these names; a misspelt path fails silently and leaves the
		/// view at its default.
		/// </summary>
		ViewCell CreateResponseCell()
		{
			// Lead status badge
			var statusLabel = new Label
			{
				FontSize = 11,
				TextColor = Color.White,
				Style = GetStyle("FontRegular"),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			statusLabel.SetBinding(Label.TextProperty, "leadstatus");

			var statusFrame = new Frame
			{
				Margin = new Thickness(10, 10, 0, 0),
				Padding = new Thickness(0),
				VerticalOptions = LayoutOptions.Start,
				HasShadow = false,
				HorizontalOptions = LayoutOptions.Start,
				Content = new StackLayout
				{
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Center,
					Padding = new Thickness(10, 3, 10, 3),
					Children = { statusLabel }
				}
			};
			// The badge background comes from the item, so each lead status can show its own
			// colour beside the bound text.
			statusFrame.SetBinding(VisualElement.BackgroundColorProperty, "leadstatuscolour");

			// Contact name and posting age
			var nameLabel = new Label
			{
				FontSize = 16,
				Style = GetStyle("FontLabelBold"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				TextColor = Color.FromHex("#212121"),
				Margin = new Thickness(10, 5, 10, 0)
			};
			nameLabel.SetBinding(Label.TextProperty, "contactname");

			var postedLabel = new Label
			{
				FontSize = 12,
				TextColor = Color.FromHex("#666666"),
				Style = GetStyle("FontRegular"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(10, 0, 0, 0)
			};
			postedLabel.SetBinding(Label.TextProperty, "postedago");

			var header = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Children =
				{
					new StackLayout
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.Start,
						Children = { nameLabel, postedLabel }
					}
				}
			};

			// Budget
			var budgetTextLabel = new Label
			{
				FontSize = 13,
				TextColor = DetailTextColor,
				Style = GetStyle("FontRegular"),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			budgetTextLabel.SetBinding(Label.TextProperty, "budgettext");

			var budgetPriceLabel = new Label
			{
				FontSize = 14,
				TextColor = AccentColor,
				Style = GetStyle("FontLabelBold"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			budgetPriceLabel.SetBinding(Label.TextProperty, "budgetprice");

			var budgetRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Children =
				{
					CreateIcon("coin.png"),
					new StackLayout
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.Start,
						Children = { budgetTextLabel, budgetPriceLabel }
					}
				}
			};
			// The whole budget row, icon included, hides when istag2budget is false, so an empty
			// budget leaves no coin icon behind.
			budgetRow.SetBinding(VisualElement.IsVisibleProperty, "istag2budget");

			// Tag chips
			var chipRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Padding = new Thickness(0),
				Children =
				{
					CreateTagFrame("tag3onevisible", "tag3one"),
					CreateTagFrame("tag3twovisible", "tag3two"),
					CreateTagFrame("tag3threevisible", "tag3three"),
					CreateTagFrame("tag3fourvisible", "tag3four")
				}
			};

			// The chips sit in a horizontal ScrollView, so four long tags scroll sideways instead
			// of widening the card.
			var chipSection = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(5, 10, 0, 5),
				Children =
				{
					new ScrollView
					{
						Orientation = ScrollOrientation.Horizontal,
						Padding = new Thickness(0),
						Content = chipRow
					}
				}
			};
			// istag3 hides the whole chip section, margin included. Each chip also has its own
			// visibility flag, so one to four chips can show.
			chipSection.SetBinding(VisualElement.IsVisibleProperty, "istag3");

			var details = new StackLayout
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10),
				Children =
				{
					CreateIconRow("iscity", "placeholder.png", "address"),
					CreateIconRow("istag", "Tag.png", "tag"),
					CreateIconRow("istag1", "compass.png", "tag1"),
					CreateIconRow("istag2", "compass.png", "tag2"),
					budgetRow,
					chipSection
				}
			};

			// View details button
			var detailButton = new Button
			{
				Text = "View Details",
				TextColor = Color.White,
				BackgroundColor = AccentColor,
				BorderColor = AccentColor,
				BorderWidth = 1,
				BorderRadius = 4,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				FontSize = 13,
				Style = GetStyle("FontRegular")
			};
			// The cell's own context is the item, so the command comes from the page-level context
			// through listdata. The item itself is sent as the parameter, so TapViewdetail
			// receives the response that was tapped.
			detailButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.TapViewdetail", source: listdata));
			detailButton.SetBinding(Button.CommandParameterProperty, ".");

			var footer = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#F5F5F5"),
				Padding = new Thickness(10),
				Margin = new Thickness(1, -5, 1, 1),
				Children =
				{
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						VerticalOptions = LayoutOptions.Start,
						HorizontalOptions = LayoutOptions.EndAndExpand,
						Children = { detailButton }
					}
				}
			};

			var body = new StackLayout
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.White,
				Children = { details, CreateSeparator(), footer }
			};

			var card = new Frame
			{
				CornerRadius = 4,
				BackgroundColor = Color.White,
				Padding = new Thickness(0),
				Margin = new Thickness(0, 0, 0, 5),
				Content = new StackLayout
				{
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Children = { statusFrame, header, CreateSeparator(), body }
				}
			};

			return new ViewCell { View = card };
		}

		/// <summary>
		/// One detail line: a 22x22 icon and a label. The row is hidden as a unit by the boolean at
		/// visiblePath, so a missing value leaves no empty gap.
		/// </summary>
		StackLayout CreateIconRow(string visiblePath, string icon, string textPath)
		{
			var label = new Label
			{
				FontSize = 13,
				TextColor = DetailTextColor,
				Style = GetStyle("FontRegular"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			label.SetBinding(Label.TextProperty, textPath);

			var row = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Children = { CreateIcon(icon), label }
			};
			row.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
			return row;
		}

		/// <summary>
		/// One tag chip. It is hidden through visiblePath rather than by empty text, so a hidden
		/// chip keeps no padded grey box.
		/// </summary>
		Frame CreateTagFrame(string visiblePath, string textPath)
		{
			var label = new Label
			{
				FontSize = 12,
				TextColor = ChipTextColor,
				Style = GetStyle("FontRegular"),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			label.SetBinding(Label.TextProperty, textPath);

			var frame = new Frame
			{
				BackgroundColor = ChipColor,
				HasShadow = false,
				Margin = new Thickness(0, 0, 5, 0),
				Padding = new Thickness(15, 10, 15, 10),
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Content = new StackLayout { Children = { label } }
			};
			frame.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
			return frame;
		}

		/// <summary>
		/// Static because it only depends on the file name. The fixed 22x22 size keeps icons
		/// aligned whatever the image resolution.
		/// </summary>
		static Image CreateIcon(string source)
		{
			return new Image
			{
				Source = source,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 22,
				WidthRequest = 22
			};
		}

		/// <summary>
		/// Each call returns a new BoxView because one view can have only one parent. The card uses
		/// two separators.
		/// </summary>
		static BoxView CreateSeparator()
		{
			return new BoxView
			{
				BackgroundColor = SeparatorColor,
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0)
			};
		}

		/// <summary>
		/// Looks up a style on this page first, then in the application resources, so a page entry
		/// overrides an app-wide one with the same key. Returns null if neither has the key or the
		/// entry is not a Style, and that leaves the control with its default style.
		/// </summary>
		Style GetStyle(string key)
		{
			object value;
			// Resources is checked for null because these cells can be built before the page has a
			// resource dictionary.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
	}
}
