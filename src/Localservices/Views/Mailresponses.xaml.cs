/*
 * A Xamarin.Forms page that builds its whole layout in code. The layout holds job tabs, a
 * Mail/Call response switch, filter and search actions, a list of response cards, an empty-state
 * block and a five-item footer bar. The list and its loading footer bind to "Responsedata" and
 * "IsBusy" on a Mailresponses_VM. That view model is made from the Filtersinfo the page holds, and
 * it is rebuilt every time the page appears. Every button and tap handler pushes another page onto
 * the navigation stack, so navigation always adds pages and never pops them.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Mailresponses : ContentPage
    {
        /// <summary>
        /// The constructor that takes a Filtersinfo replaces this value with its argument; the
        /// parameterless constructor keeps this fresh instance. OnAppearing and the Call Response
        /// tap both read it.
        /// </summary>
        Filtersinfo infodata = new Filtersinfo();
        /// <summary>
        /// stacklist, listdata, Nolistblk and footertab are assigned only in InitializeComponent
        /// and are registered there by name, so they must not be reassigned elsewhere without
        /// registering them again.
        /// </summary>
        StackLayout stacklist;
        ListView listdata;
        StackLayout Nolistblk;
        StackLayout footertab;
        /// <summary>
        /// Sets the binding context here, and OnAppearing sets it again. On first display the view
        /// model is therefore constructed twice with the same filters.
        /// </summary>
        public Mailresponses(Filtersinfo info)
        {
            InitializeComponent();
            infodata = info;
            Title = "Responses";
         
            // The shared static is set to 1 before a view model is created, both here and in
            // OnAppearing. Any view model built from this page therefore sees the same value.
            VelroMex.Helpers.Commonsettings._ls_resptype = 1;
            BindingContext = new ViewModels.Mailresponses_VM(info);

        }

        /// <summary>
        /// This constructor sets no binding context. The list stays empty until OnAppearing builds
        /// a view model from the default Filtersinfo in infodata.
        /// </summary>
        public Mailresponses()
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
        }
        public async void Clickjobs(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.Jobs());

        }
        public async void Clickmissedjobs(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.Missedjobs());

        }
        /// <summary>
        /// Clearing the selection keeps a tapped row from staying highlighted and lets the same row
        /// be picked again. This raises ItemSelected once more with a null item, and that call only
        /// sets null again.
        /// </summary>
        private void Listdata_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            listdata.SelectedItem = null;
        }
        public async void Redirecttohome(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.Home(""));

        }
        public async void Clickedfavoritepage(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.Saved());

        }
        public async void Taponprofile(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.LS_Profile());

        }
        public async void Taponmore(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Views.More());

        }

        /// <summary>
        /// The push is not awaited. It opens the call-response page with the shared Adid, an empty
        /// string, 0 and the current filters, so the filters carry over between the two tabs.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Views.Callresponses(VelroMex.Helpers.Commonsettings.Adid,"",0,infodata));
        }

        /// <summary>
        /// Rebuilding the view model on each appearance reloads the data when the user comes back
        /// from a pushed page. Bindings set against the page's context, including the filter and
        /// search commands, pick up the new view model automatically.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            VelroMex.Helpers.Commonsettings._ls_resptype = 1;
            BindingContext = new ViewModels.Mailresponses_VM(infodata);
        }

        /// <summary>
        /// Builds the page tree in code. An AbsoluteLayout root holds the scrolling content and
        /// footertab, both given proportional bounds. The content's bottom margin of 62 keeps the
        /// list clear of the footer. fontRegular is read with the indexer, so a missing
        /// "FontRegular" resource throws here, whereas GetStyle returns null. Name registration at
        /// the end must run after the fields are assigned.
        /// </summary>
        void InitializeComponent()
        {
            NavigationPage.SetHasBackButton(this, false);
            var fontRegular = (Style)Application.Current.Resources["FontRegular"];

            var content = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 62),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(content, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(content, AbsoluteLayoutFlags.All);

            var body = new StackLayout
            {
                BackgroundColor = Color.FromHex("#ECF2F4"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var tabsBlock = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 5, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var tabsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 5, 10, 5)
            };
            var tabsScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Padding = new Thickness(0)
            };
            var tabButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0)
            };
            var newJobsButton = CreateTabButton("New jobs", fontRegular, Color.FromHex("#FFFFFF"), Color.FromHex("#3492FD"));
            newJobsButton.Clicked += Clickjobs;
            tabButtons.Children.Add(newJobsButton);
            tabButtons.Children.Add(CreateTabButton("In progress", fontRegular, Color.FromHex("#3492FD"), Color.FromHex("#FFFFFF")));
            var missedJobsButton = CreateTabButton("Missed jobs", fontRegular, Color.FromHex("#FFFFFF"), Color.FromHex("#3492FD"));
            missedJobsButton.Clicked += Clickmissedjobs;
            tabButtons.Children.Add(missedJobsButton);
            tabsScroll.Content = tabButtons;
            tabsRow.Children.Add(tabsScroll);
            tabsBlock.Children.Add(tabsRow);
            tabsBlock.Children.Add(new BoxView
            {
                BackgroundColor = Color.FromHex("#E7EAEC"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0)
            });
            body.Children.Add(tabsBlock);

            var responseTypeBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, -3, 0, 5)
            };
            var responseTypes = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 14, 0, 0)
            };
            var mailResponseTab = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            mailResponseTab.Children.Add(new Label
            {
                Text = "Mail Response",
                FontSize = 13,
                Margin = new Thickness(10, 5, 10, 10),
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#2E74F0")
            });
            mailResponseTab.Children.Add(new BoxView
            {
                BackgroundColor = Color.FromHex("#2E74F0"),
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            });
            responseTypes.Children.Add(mailResponseTab);

            var callResponseTab = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            var callResponseTap = new TapGestureRecognizer();
            callResponseTap.Tapped += TapGestureRecognizer_Tapped;
            callResponseTab.GestureRecognizers.Add(callResponseTap);
            callResponseTab.Children.Add(new Label
            {
                Text = "Call Response",
                FontSize = 13,
                Margin = new Thickness(10, 5, 10, 10),
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#212121")
            });
            callResponseTab.Children.Add(new BoxView
            {
                BackgroundColor = Color.FromHex("#FFFFFF"),
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            });
            responseTypes.Children.Add(callResponseTab);
            responseTypeBar.Children.Add(responseTypes);

            var actions = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 5, 0, 5)
            };
            actions.Children.Add(CreateActionFrame("Tapfilter", "filterIcon.png"));
            actions.Children.Add(CreateActionFrame("Tapsearch", "searchGrey.png"));
            responseTypeBar.Children.Add(actions);
            body.Children.Add(responseTypeBar);

            stacklist = new StackLayout
            {
                Padding = new Thickness(10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            listdata = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            listdata.ItemSelected += Listdata_ItemSelected;
            listdata.SetBinding(ListView.ItemsSourceProperty, "Responsedata");
            listdata.Behaviors.Add(new InfiniteScrollBehavior());
            listdata.ItemTemplate = new DataTemplate(CreateResponseCell);

            var listFooter = new Grid { Padding = new Thickness(6) };
            listFooter.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            var hiddenFooterTrigger = new Trigger(typeof(Grid))
            {
                Property = VisualElement.IsVisibleProperty,
                Value = false
            };
            hiddenFooterTrigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d });
            listFooter.Triggers.Add(hiddenFooterTrigger);
            var loadingIndicator = new ActivityIndicator { Color = Color.Gray };
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            listFooter.Children.Add(loadingIndicator);
            listdata.Footer = listFooter;
            stacklist.Children.Add(listdata);
            body.Children.Add(stacklist);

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
            var noListMessage = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(15)
            };
            noListMessage.Children.Add(new Label
            {
                Text = "You don't have any job at this time.",
                FontSize = 14,
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#E30045")
            });
            Nolistblk.Children.Add(noListMessage);
            body.Children.Add(Nolistblk);
            content.Children.Add(body);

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
            var footerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -6, 0, 0),
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 0, 0, 15) : new Thickness(0)
            };
            for (int column = 0; column < 5; column++)
                footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.Children.Add(CreateFooterItem(0, "homeIcon.png", "Home", fontRegular, Redirecttohome));
            footerGrid.Children.Add(CreateFooterItem(1, "LeadIconactive.png", "Responses", fontRegular, null));
            footerGrid.Children.Add(CreateFooterItem(2, "SaveIcon.png", "Favourite", fontRegular, Clickedfavoritepage));
            footerGrid.Children.Add(CreateFooterItem(3, "ProfileIcon.png", "Profile", fontRegular, Taponprofile));
            footerGrid.Children.Add(CreateFooterItem(4, "MoreIcon1.png", "More", fontRegular, Taponmore));
            footertab.Children.Add(footerGrid);

            var root = new AbsoluteLayout();
            root.Children.Add(content);
            root.Children.Add(footertab);
            Content = root;

            // The view model looks these up by name with FindByName.
            var ns = new NameScope();
            NameScope.SetNameScope(this, ns);
            ((INameScope)ns).RegisterName("stacklist", stacklist);
            ((INameScope)ns).RegisterName("listdata", listdata);
            ((INameScope)ns).RegisterName("Nolistblk", Nolistblk);
            ((INameScope)ns).RegisterName("footertab", footertab);
        }

        /// <summary>
        /// Every tab shares the same blue border. The active "In progress" tab passes a blue fill
        /// with white text, and the other tabs pass the reverse.
        /// </summary>
        Button CreateTabButton(string text, Style style, Color backgroundColor, Color textColor)
        {
            return new Button
            {
                Text = text,
                FontSize = 11,
                Margin = new Thickness(0),
                Style = style,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BorderColor = Color.FromHex("#3492FD"),
                BorderWidth = 1,
                BackgroundColor = backgroundColor,
                TextColor = textColor
            };
        }

        /// <summary>
        /// The tap command is bound by path against the page's inherited binding context, so
        /// "Tapfilter" resolves to that property on whichever view model is current. A path that
        /// does not resolve leaves the icon inert rather than throwing.
        /// </summary>
        Frame CreateActionFrame(string commandPath, string icon)
        {
            var frame = new Frame
            {
                Padding = new Thickness(4),
                CornerRadius = 2f,
                Margin = new Thickness(5)
            };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            frame.GestureRecognizers.Add(tap);
            frame.Content = new Image
            {
                Source = icon,
                HeightRequest = 26,
                WidthRequest = 26,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            return frame;
        }

        /// <summary>
        /// A null handler adds no gesture recognizer. The Responses item uses this, so tapping the
        /// current page's own tab does nothing.
        /// </summary>
        StackLayout CreateFooterItem(int column, string icon, string text, Style style, EventHandler tapped)
        {
            var item = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 5, 0, 0)
            };
            // Columns 0 to 4 match the five star-width columns defined in InitializeComponent. A
            // column outside that range would stack items over the last column.
            Grid.SetColumn(item, column);
            Grid.SetRow(item, 0);
            if (tapped != null)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                item.GestureRecognizers.Add(tap);
            }
            item.Children.Add(new Image
            {
                Source = icon,
                HeightRequest = 32,
                WidthRequest = 32,
                Margin = new Thickness(0)
            });
            item.Children.Add(new Label
            {
                Text = text,
                FontSize = 10,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = style,
                TextColor = Color.FromHex("#474747"),
                Margin = new Thickness(0, -5, 0, 10)
            });
            return item;
        }

		/// <summary>
		/// Colours shared by the cell builders below, kept static so each cell reuses them instead
		/// of parsing the hex strings again.
		/// </summary>
		static readonly Color SeparatorColor = Color.FromHex("#E7EAEC");
		static readonly Color DetailTextColor = Color.FromHex("#333333");
		static readonly Color AccentColor = Color.FromHex("#03A497");
		static readonly Color ChipColor = Color.FromHex("#E9ECEF");
		static readonly Color ChipTextColor = Color.FromHex("#212529");

		/// <summary>
		/// The DataTemplate calls this factory once per realized cell, and each cell binds to its
		/// own list item. The card stacks a status badge, the name and age header, a separator, and
		/// a body. The body holds detail rows, another separator and the button footer.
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
			// The badge's background comes from the item's leadstatuscolour, so that property must
			// yield a Color or a value the binding can convert to one.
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
			// The budget row is shown only while the item's istag2budget is true, independently of
			// the istag2 row above it.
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
			// istag3 hides the whole chip strip, and each chip also has its own visibility flag.
			// For example, istag3 true with only tag3onevisible true shows a single chip.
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
			// The cell's binding context is the item, so the command is read from listdata's
			// context, which is the page's view model. The "." binding then passes the item itself
			// as the command parameter.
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

			// The card's bottom margin of 5 spaces the cards, because list separators are turned
			// off.
			return new ViewCell { View = card };
		}

		/// <summary>
		/// Builds an icon row whose visibility and text come from two item properties. For example,
		/// ("iscity", "placeholder.png", "address") shows the address beside the pin icon only
		/// while iscity is true.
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
		/// A grey chip whose text and visibility bind to the given item properties. A hidden chip
		/// takes no space in the horizontal row.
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
		/// A fixed 22 by 22 icon, so all detail rows line up regardless of the image's own size.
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
		/// A one-pixel rule in SeparatorColor, used twice in each card: under the header and above
		/// the button footer.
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
		/// Looks in the page's resources first and then the application's. It returns null when the
		/// key is absent or the value is not a Style, and the label then keeps its default look
		/// instead of failing.
		/// </summary>
		Style GetStyle(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
    }
}
