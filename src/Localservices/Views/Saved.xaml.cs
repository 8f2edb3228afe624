/*
 * Shows a scrolling list of bookmarked entries under the "Favourite" title, with a busy footer, a
 * hidden empty-list block and a five-tab bar, all built in code rather than from markup. The
 * constructor first calls InitializeComponent, which creates the views and assigns the fields,
 * then registers three of them in a name scope. It then builds a Filtersinfo filter and passes it
 * to Mailresponses_VM, which becomes the BindingContext. The list's items, busy indicator and row
 * buttons bind to that view model's Responsedata, IsBusy and TapViewdetail. Each row comes from
 * SavedItemTemplate, and the footer tabs push other pages onto the navigation stack.
 */
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Xamarin.Forms.Extended;
using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Acr.UserDialogs;
using Plugin.Settings;
using System.Linq;
using Plugin.FirebasePushNotification;
using Xamarin.Forms.Internals;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class Saved : ContentPage
    {
		/// <summary>
		/// Wrapper around the list. InitializeComponent assigns it and the other view fields, so
		/// they stay null until that call has run.
		/// </summary>
		private StackLayout stacklist;
		private ListView listdata;
		/// <summary>
		/// Block with a red edge bar and an empty-list message. It is created hidden and this file
		/// never changes its visibility afterwards, so showing it depends on code that reaches it
		/// through its registered name.
		/// </summary>
		private StackLayout Nolistblk;
		/// <summary>
		/// Footer bar holding the tab grid. It is placed in the layout but, unlike the three fields
		/// above, it is not registered in the name scope.
		/// </summary>
		private StackLayout footertab;

        /// <summary>
        /// Builds the view tree first, then the name scope, and sets the view model last, so the
        /// bindings made during construction resolve once BindingContext is assigned.
        /// </summary>
        public Saved()
        {
            // Must run before the registrations below, because it is what assigns the fields;
            // registering earlier would register null references.
            InitializeComponent();
            // The page is built in code, so the names the view model looks up are registered here.
            var ns = new NameScope();
            // Attaching the scope to the page means that name lookups starting from the page
            // resolve through it, even though no markup declared the names.
            NameScope.SetNameScope(this, ns);
            ((INameScope)ns).RegisterName("stacklist", stacklist);
            ((INameScope)ns).RegisterName("listdata", listdata);
            ((INameScope)ns).RegisterName("Nolistblk", Nolistblk);
            // Matches the label of the active footer tab, which uses the highlighted
            // SaveIconactive icon.
            Title = "Favourite";
            // Filter handed to the view model. Every field here is a string, so dates, flags and
            // page numbers travel as text.
            Filtersinfo objname = new Filtersinfo();
            // Fixed start of the date range. With todate set to the current day, the range covers
            // everything from this date up to today.
            objname.fromdate = "01/01/2014";
            // MM/dd/yyyy in the invariant culture, matching the fixed fromdate format.
            objname.todate = System.DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // The bookmarked flag and the page number are strings. The page number starts at "1",
            // and the view model receives the object exactly as built here.
            objname.bookmarked = "1";
            objname.pageno = "1";

            // The ad and user identifiers are read from Commonsettings once, at construction. A
            // change to those settings after the page is built does not reach this filter.
            objname.adid = Commonsettings.Adid;
            objname.guserid = Commonsettings.Userguserid;
            // Set last, so the bindings that InitializeComponent placed on the list, footer and
            // row buttons resolve against this view model.
            BindingContext = new Mailresponses_VM(objname);
        }

        /// <summary>
        /// Uses async void because it is wired as a tap handler. Each tap creates a new Home,
        /// passing an empty string, and pushes it on top of this page.
        /// </summary>
        public async void Redirecttohome(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new Home(""));
        }


        /// <summary>
        /// The tab labelled "Responses" opens the Jobs page. Each tap pushes a new instance.
        /// </summary>
        public async void Clickedjobs(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new Jobs());
        }
        /// <summary>
        /// Each tap on the Profile tab pushes a new LS_Profile page.
        /// </summary>
        public async void Taponprofile(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new LS_Profile());
        }
        /// <summary>
        /// Each tap on the More tab pushes a new More page.
        /// </summary>
        public async void Taponmore(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new More());
        }

		/// <summary>
		/// Builds the whole page and assigns the fields, and it also hides the back button. The
		/// list footer is a grid bound to IsBusy, and its trigger sets HeightRequest to 0 while the
		/// grid is hidden, so the footer takes no room. Rows come from SavedItemTemplate, which is
		/// given this page as Root so that its buttons can bind through listdata. In the
		/// AbsoluteLayout, the content fills the whole area with a 62-unit bottom margin so the
		/// footer does not cover it. The footer's five star columns share the width equally. The
		/// current tab gets a null handler, and iOS adds 15 units of bottom padding.
		/// </summary>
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
			listdata.ItemTemplate = new DataTemplate(new SavedItemTemplate { Root = this }.LoadDataTemplate);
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

		/// <summary>
		/// Fetches the "FontRegular" style from the application resources on every access rather
		/// than caching it. The static getter therefore depends on that resource being present
		/// whenever views are built.
		/// </summary>
		private static Style FontRegularStyle
		{
			get { return (Style)Application.Current.Resources["FontRegular"]; }
		}

		/// <summary>
		/// Builds one footer tab as a vertical stack: a 32×32 icon over a small centred label. The
		/// tab is placed in the given column of row 0 of the tab grid.
		/// </summary>
		private StackLayout CreateFooterTab(int column, string icon, string text, EventHandler tapped)
		{
			var tab = new StackLayout
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0, 5, 0, 0)
			};
			// The tab grid defines columns 0 to 4, and InitializeComponent passes each of them
			// exactly once.
			Grid.SetColumn(tab, column);
			Grid.SetRow(tab, 0);
			// A null handler means no tap recognizer is attached. The Favourite tab relies on
			// this, because it is the current page and tapping it should do nothing.
			if (tapped != null)
			{
				var tap = new TapGestureRecognizer();
				tap.Tapped += tapped;
				tab.GestureRecognizers.Add(tap);
			}
			// The icon argument is used as an image source name. In InitializeComponent these are
			// bundled image file names such as "homeIcon.png".
			tab.Children.Add(new Image
			{
				Source = icon,
				HeightRequest = 32,
				WidthRequest = 32,
				Margin = new Thickness(0)
			});
			// The negative top margin of -5 pulls the caption up toward the icon, and the bottom
			// margin of 10 keeps it clear of the bar's edge.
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
			// The caller adds the tab to the grid. This method only sets the attached Grid
			// properties that position it.
			return tab;
		}

		/// <summary>
		/// Clears the selection after a tap so the row does not stay highlighted. Navigation to an
		/// item is handled by the row's View Details button, not by tapping the row.
		/// </summary>
		private void Listdata_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
		}

        /// <summary>
        /// Factory for list rows. The DataTemplate calls LoadDataTemplate each time it needs a new
        /// cell, and every call produces a separate view tree.
        /// </summary>
        private sealed class SavedItemTemplate
        {
            /// <summary>
            /// Page that owns the list. It is set in the object initializer before any cell is
            /// built, and LoadDataTemplate reads Root.listdata each time it runs.
            /// </summary>
            internal Saved Root;

            /// <summary>
            /// The returned ViewCell takes the list item as its BindingContext, so every plain path
            /// such as "leadstatus", "address" or "istag" resolves against the row's item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The button is created first, so its command bindings can be set before it is
                // nested deep inside the cell tree. Its teal colour is 3/255, 164/255, 151/255.
                var viewDetails = new Button
                {
                    Text = "View Details",TextColor = new Color(1, 1, 1, 1),FontSize = 13,
                    Style = (Style)App.Current.Resources["FontRegular"],
                    BackgroundColor = new Color(3/255d,164/255d,151/255d),
                    BorderColor = new Color(3/255d,164/255d,151/255d),
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The cell's own context is the item, so the command is reached through the list
                // instead: source listdata, path BindingContext.TapViewdetail. That is the page's
                // view model command.
                viewDetails.SetBinding(Button.CommandProperty, new Binding("BindingContext.TapViewdetail", source: Root.listdata));
                // The "." path passes the whole row item as the command parameter, so the command
                // knows which entry was chosen.
                viewDetails.SetBinding(Button.CommandParameterProperty, new Binding("."));

                // The card stacks, from top to bottom: a status badge coloured by
                // leadstatuscolour, the name and posted-ago line, a divider, detail rows, and a
                // grey strip holding the button.
                return new ViewCell
                {
                    View = new Frame
                    {
                        CornerRadius = 4F,
                        BackgroundColor = Color.White,
                        Padding = new Thickness(0),
                        Margin = new Thickness(0, 0, 0, 5),
                        Content = new StackLayout
                        {
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                Bind(new Frame
                                {
                                    Margin =  new Thickness(10,10,0,0),
                                    Padding= new Thickness(0),
                                    VerticalOptions = LayoutOptions.Start,
                                    HasShadow=false,
                                    HorizontalOptions = LayoutOptions.Start,
                                    Content = new StackLayout()
                                    {
                                        VerticalOptions = LayoutOptions.Start,
                                        HorizontalOptions = LayoutOptions.Center,
                                        Padding = new Thickness(10, 3, 10, 3),
                                        Children ={
                                            Bind(new Label
                                            {
                                                FontSize = 11,TextColor = new Color(1,1,1,1),Style = (Style)App.Current.Resources["FontRegular"],
                                                HorizontalOptions = LayoutOptions.CenterAndExpand,VerticalOptions = LayoutOptions.Center
                                            }, Label.TextProperty, "leadstatus")
                                        }
                                    }
                                }, VisualElement.BackgroundColorProperty, "leadstatuscolour"),
                                new StackLayout
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.Start,
                                    Children =
                                    {
                                        new StackLayout
                                        {
                                            // Contact name in bold over the posted-ago text, both
                                            // taken from the item.
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                Bind(new Label
                                                {
                                                    FontSize = 16,
                                                    Style = (Style)App.Current.Resources["FontLabelBold"],
                                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                                    HorizontalOptions = LayoutOptions.FillAndExpand,TextColor = new Color(33/255d,33/255d,33/255d,1),Margin = new Thickness(10,5,10,0)
                                                }, Label.TextProperty, "contactname"),
                                                Bind(new Label
                                                {
                                                    FontSize = 12,TextColor = new Color(102/255d,102/255d,102/255d,1),Style = (Style)App.Current.Resources["FontRegular"],
                                                    HorizontalOptions = LayoutOptions.StartAndExpand,VerticalOptions = LayoutOptions.Center,Margin = new Thickness(10,0,0,0)
                                                }, Label.TextProperty, "postedago")
                                            }
                                        }
                                    }
                                },
                                new BoxView
                                {
                                    BackgroundColor = Color.FromHex("#E7EAEC"),
                                    HeightRequest = 1,
                                    VerticalOptions = LayoutOptions.StartAndExpand,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,Margin = new Thickness(0)
                                },
                                new StackLayout
                                {
                                    VerticalOptions = LayoutOptions.Start,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    BackgroundColor = Color.White,
                                    Children =
                                    {
                                        new StackLayout
                                        {
                                            // Detail rows. Only the address row is always shown;
                                            // each row below binds its IsVisible to its own item
                                            // property.
                                            VerticalOptions = LayoutOptions.Start,
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            Padding = new Thickness(10),
                                            Children =
                                            {
                                                new StackLayout
                                                {
                                                    // Address row: a placeholder icon beside the address
                                                    // text. Unlike the rows after it, it has no
                                                    // visibility binding.
                                                    Orientation = StackOrientation.Horizontal,
                                                    HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions =  LayoutOptions.Start,
                                                    Children =
                                                    {
                                                        new Image
                                                        {
                                                            // Every detail icon is 22×22 and aligned to the
                                                            // start, so the text columns line up across rows.
                                                            Source = "placeholder.png",HorizontalOptions = LayoutOptions.Start,VerticalOptions = LayoutOptions.Start,HeightRequest = 22,WidthRequest = 22
                                                        },
                                                        Bind(new Label
                                                        {
                                                            FontSize =  13,
                                                            TextColor = new Color(51/255d,51/255d,51/255d),
                                                            Style = (Style)App.Current.Resources["FontRegular"],
                                                            HorizontalOptions = LayoutOptions.StartAndExpand,
                                                            VerticalOptions = LayoutOptions.Center
                                                        }, Label.TextProperty, "address")
                                                    }
                                                },
                                                Bind(new StackLayout
                                                {
                                                    Orientation = StackOrientation.Horizontal,
                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    Children =
                                                    {
                                                        new Image
                                                        {
                                                            // Tag row, shown or hidden through the item's istag
                                                            // property.
                                                            Source = "Tag.png",HorizontalOptions = LayoutOptions.Start,VerticalOptions = LayoutOptions.Start,HeightRequest = 22,WidthRequest = 22
                                                        },
                                                        Bind(new Label
                                                        {
                                                            FontSize =  13,
                                                            TextColor = new Color(51/255d,51/255d,51/255d),
                                                            Style = (Style)App.Current.Resources["FontRegular"],
                                                            HorizontalOptions = LayoutOptions.StartAndExpand,
                                                            VerticalOptions = LayoutOptions.Center
                                                        }, Label.TextProperty, "tag")
                                                    }
                                                }, VisualElement.IsVisibleProperty, "istag"),
                                                Bind(new StackLayout
                                                {
                                                    Orientation = StackOrientation.Horizontal,
                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    Children =
                                                    {
                                                        new Image
                                                        {
                                                            // The rows for tag1 and tag2 both use the compass
                                                            // icon and differ only in the item properties they
                                                            // bind.
                                                            Source = "compass.png",HorizontalOptions = LayoutOptions.Start,VerticalOptions = LayoutOptions.Start,HeightRequest = 22,WidthRequest = 22
                                                        },
                                                        Bind(new Label
                                                        {
                                                            FontSize =  13,
                                                            TextColor = new Color(51/255d,51/255d,51/255d),
                                                            Style = (Style)App.Current.Resources["FontRegular"],
                                                            HorizontalOptions = LayoutOptions.StartAndExpand,
                                                            VerticalOptions = LayoutOptions.Center
                                                        }, Label.TextProperty, "tag1")
                                                    }
                                                }, VisualElement.IsVisibleProperty, "istag1"),
                                                Bind(new StackLayout
                                                {
                                                    Orientation = StackOrientation.Horizontal,
                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    Children =
                                                    {
                                                        new Image
                                                        {
                                                            // Second compass row, controlled by istag2
                                                            // independently of the tag1 row above it.
                                                            Source = "compass.png",HorizontalOptions = LayoutOptions.Start,VerticalOptions = LayoutOptions.Start,HeightRequest = 22,WidthRequest = 22
                                                        },
                                                        Bind(new Label
                                                        {
                                                            FontSize =  13,
                                                            TextColor = new Color(51/255d,51/255d,51/255d),
                                                            Style = (Style)App.Current.Resources["FontRegular"],
                                                            HorizontalOptions = LayoutOptions.StartAndExpand,
                                                            VerticalOptions = LayoutOptions.Center
                                                        }, Label.TextProperty, "tag2")
                                                    }
                                                }, VisualElement.IsVisibleProperty, "istag2"),
                                                Bind(new StackLayout
                                                {
                                                    Orientation = StackOrientation.Horizontal,
                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    Children =
                                                    {
                                                        new Image
                                                        {
                                                            // Budget row: a caption from budgettext above a bold
                                                            // teal price from budgetprice, shown through
                                                            // istag2budget.
                                                            Source = "coin.png",HorizontalOptions = LayoutOptions.Start,VerticalOptions = LayoutOptions.Start,HeightRequest = 22,WidthRequest = 22
                                                        },
                                                        new StackLayout
                                                        {
                                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                                            VerticalOptions = LayoutOptions.Start,
                                                            Children =
                                                            {
                                                                Bind(new Label
                                                                {
                                                                    FontSize = 13,
                                                                    TextColor = new Color(51/255d,51/255d,51/255d),
                                                                    Style = (Style)App.Current.Resources["FontRegular"],
                                                                    HorizontalOptions = LayoutOptions.Start,
                                                                    VerticalOptions = LayoutOptions.Center
                                                                }, Label.TextProperty, "budgettext"),
                                                                Bind(new Label
                                                                {
                                                                    FontSize =  14,
                                                                    TextColor = new Color(3/255d,164/255d,151/255d),
                                                                    Style = (Style)App.Current.Resources["FontLabelBold"],
                                                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                                                    VerticalOptions = LayoutOptions.Center
                                                                }, Label.TextProperty, "budgetprice")
                                                            }
                                                        }
                                                    }
                                                }, VisualElement.IsVisibleProperty, "istag2budget"),
                                                Bind(new StackLayout
                                                {
                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    Margin = new Thickness(5,10,0,5),
                                                    Children =
                                                    {
                                                        new ScrollView
                                                        {
                                                            // Horizontal scroll, so the four chips can run past
                                                            // the card width. Each chip also has its own
                                                            // visibility binding, and the strip as a whole
                                                            // follows istag3.
                                                            Orientation = ScrollOrientation.Horizontal,
                                                            Padding =  new Thickness(0),
                                                            Content =new StackLayout
                                                            {
                                                                Orientation = StackOrientation.Horizontal,
                                                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                                                Padding = new Thickness(0),
                                                                Children =
                                                                {
                                                                    TagFrame("tag3one", "tag3onevisible"),
                                                                    TagFrame("tag3two", "tag3twovisible"),
                                                                    TagFrame("tag3three", "tag3threevisible"),
                                                                    TagFrame("tag3four", "tag3fourvisible")
                                                                }
                                                            }
                                                        }
                                                    }
                                                }, VisualElement.IsVisibleProperty, "istag3")
                                            }
                                        },
                                        new BoxView
                                        {
                                            BackgroundColor = Color.FromHex("#E7EAEC"),
                                            HeightRequest = 1,
                                            VerticalOptions = LayoutOptions.StartAndExpand,
                                            HorizontalOptions = LayoutOptions.FillAndExpand,Margin = new Thickness(0)
                                        },
                                        new StackLayout
                                        {
                                            Orientation = StackOrientation.Horizontal,
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            VerticalOptions = LayoutOptions.FillAndExpand,
                                            BackgroundColor =  new Color(245/255d,245/255d,245/255d),
                                            Padding = new Thickness(10),
                                            Margin = new Thickness(1,-5,1,1),
                                            Children =
                                            {
                                                new StackLayout
                                                {
                                                    // EndAndExpand pushes the View Details button to the
                                                    // right end of the strip.
                                                    Orientation = StackOrientation.Horizontal,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    HorizontalOptions = LayoutOptions.EndAndExpand,
                                                    Children =
                                                    {
                                                        viewDetails
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
            }

            /// <summary>
            /// Builds one grey chip. Its label text binds to textPath and the whole frame's
            /// IsVisible binds to visiblePath, and both paths resolve against the row item.
            /// </summary>
            private static View TagFrame(string textPath, string visiblePath)
            {
                return Bind(new Frame
                {
                    BackgroundColor = new Color(233/255d,236/255d,239/255d,1),
                    HasShadow =  false,
                    Margin = new Thickness(0,0,5,0),
                    Padding= new Thickness(15,10,15,10),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Content = new StackLayout
                    {
                        Children =
                        {
                            Bind(new Label
                            {
                                FontSize = 12,
                                TextColor = new Color(33/255d,37/255d,41/255d,1),
                                Style = (Style)App.Current.Resources["FontRegular"],
                                HorizontalOptions = LayoutOptions.Start,VerticalOptions = LayoutOptions.Center
                            }, Label.TextProperty, textPath)
                        }
                    }
                }, VisualElement.IsVisibleProperty, visiblePath);
            }

            /// <summary>
            /// Applies a binding without a source, so it resolves against the element's inherited
            /// BindingContext. It then returns the same element, so the call can sit inline inside
            /// object and collection initializers.
            /// </summary>
            private static T Bind<T>(T target, BindableProperty property, string path) where T : BindableObject
            {
                target.SetBinding(property, path);
                return target;
            }
        }
    }
}
