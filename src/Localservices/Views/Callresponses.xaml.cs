/*
 * Shows a list of call responses on a page built entirely in code. InitializeComponent assembles
 * the status tabs, the mail/call switch, a filter button, the call list, an empty-list notice, a
 * no-network overlay and a five-item footer. It also registers five of those controls in a name
 * scope. OnAppearing sets a new CallResponse_VM as the binding context each time, and the controls
 * reach it through binding paths: the list reads callresponselists, the filter and retry controls
 * use Tapfilter and Retrycmd, and each row's taps reach commands on that same view model through
 * the list. Navigation handlers push new pages, and the mail tab pushes Mailresponses with a
 * filter it builds itself.
 */
using System;
using System.Globalization;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Callresponses : ContentPage
    {
        /// <summary>
        /// Static, so every instance of this page shares it. OnAppearing passes on the value from
        /// the most recently constructed page, even when an older instance appears again.
        /// </summary>
        static int resonstype;
        /// <summary>
        /// Filter settings from the constructor, passed unchanged to each new view model in
        /// OnAppearing. The initial empty instance is what remains when the parameterless
        /// constructor is used.
        /// </summary>
        Filtersinfo postinfo = new Filtersinfo();
        /// <summary>
        /// Kept as a field and also handed to CallHistoryCellTemplate, so each row can bind
        /// commands against the list's BindingContext.
        /// </summary>
        ListView listcallhistory;
        ActivityIndicator listingloader;
        /// <summary>
        /// All three panels start hidden. The content stack holds Nolistblk, the root layout holds
        /// stacknoblk and footertab, and all three are registered by name.
        /// </summary>
        StackLayout Nolistblk, stacknoblk, footertab;
        /// <summary>
        /// Only resptype and info are stored, for use in OnAppearing. The view model's id comes
        /// from Commonsettings.Adid when the page appears.
        /// </summary>
        public Callresponses(string adid, string respid, int resptype, Filtersinfo info)
        {
            // Builds the whole view tree first, so every control field is set before the page can
            // appear.
            InitializeComponent();
            resonstype = resptype;
            postinfo = info;
            // Reset again in OnAppearing, so the shared setting is 0 whenever a view model is
            // created for this page.
            Commonsettings._ls_resptype = 0;
            if (Device.RuntimePlatform == "iOS")
            {
                // On iOS this sets the text of the back button on pages pushed on top of this one.
                // This page hides its own back button in InitializeComponent.
                NavigationPage.SetBackButtonTitle(this, "Back"); 
            }
            Title = "Call response";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Commonsettings._ls_resptype = 0;
            // A new view model is created on every appearance, including returns from pages pushed
            // by the handlers below, so the list state is rebuilt each time. The binding paths on
            // the page and in every row resolve against this object.
            BindingContext = new CallResponse_VM(Commonsettings.Adid, "",resonstype, postinfo);
            
        }

        /// <summary>
        /// Each navigation handler pushes a new page instance, leaving this page beneath it. They
        /// are async void because they are event handlers, so nothing awaits the push.
        /// </summary>
        public async void Clickjobs(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Jobs());
        }

        public async void Clickmissedjobs(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Missedjobs());
        }

        public async void Redirecttohome(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Home(""));
        }

        public async void Clickedfavoritepage(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Saved());
        }

        public async void Taponprofile(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LS_Profile());
        }

        public async void Taponmore(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new More());
        }

        /// <summary>
        /// Clears the selection so rows don't stay highlighted; rows act through their own tap
        /// targets and buttons. Setting null raises ItemSelected again, and that second pass sets
        /// null once more, which changes nothing and raises no further event.
        /// </summary>
        void Listcallhistory_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            
            listcallhistory.SelectedItem = null;

        }

        public async void Clickinprogress(object sender, EventArgs e)
        {
            // Builds a new filter rather than reusing postinfo, so the mail page starts from fixed
            // criteria: the first page, with the ad and user taken from Commonsettings. All filter
            // values are strings.
            Filtersinfo sendinfo = new Filtersinfo();
            // The range runs from a fixed start to today, formatted month-first in the invariant
            // culture to match that start.
            sendinfo.fromdate = "01/01/2014";
            sendinfo.todate = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            sendinfo.bookmarked = "-1";
            sendinfo.pageno = "1";
            sendinfo.adid = Commonsettings.Adid;
            sendinfo.guserid = Commonsettings.Userguserid;
            await Navigation.PushAsync(new Mailresponses(sendinfo));
        }

        /// <summary>
        /// Page showing one lead's calls. The call rows are built on demand by CallHistoryCellTemplate.
        /// </summary>
        public Callresponses()
        {
            // No filter or response type is set here. postinfo stays a new empty Filtersinfo, and
            // the static resonstype keeps whatever an earlier constructor stored.
            InitializeComponent();
        }
        /// <summary>
        /// Lays out the page on an AbsoluteLayout. The content stack and the no-network panel both
        /// use proportional bounds covering the page, and the panel is added after the content so
        /// it draws above it when shown. The footer is added last. "In progress" and "Call
        /// Response" are styled as selected and get no handlers, which marks this page as current.
        /// The filter and retry commands bind by path to the page's BindingContext. Both styles are
        /// read from application resources by indexer, so a missing key throws during construction.
        /// </summary>
        private void InitializeComponent()
        {
            var fontRegular = (Style)Application.Current.Resources["FontRegular"];
            var fontRobotoBold = (Style)Application.Current.Resources["FontRobotoBold"];

            NavigationPage.SetHasBackButton(this, false);

            var rootLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.FromHex("#ECF2F4")
            };

            var contentStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#ECF2F4")
            };
            AbsoluteLayout.SetLayoutBounds(contentStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentStack, AbsoluteLayoutFlags.All);

            // Job status tabs
            var newJobsButton = new Button
            {
                Text = "New jobs",
                FontSize = 11,
                Margin = new Thickness(0),
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BorderColor = Color.FromHex("#3492FD"),
                BorderWidth = 1,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                TextColor = Color.FromHex("#3492FD")
            };
            newJobsButton.Clicked += Clickjobs;

            var inProgressButton = new Button
            {
                Text = "In progress",
                FontSize = 11,
                Margin = new Thickness(0),
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BorderColor = Color.FromHex("#3492FD"),
                BorderWidth = 1,
                BackgroundColor = Color.FromHex("#3492FD"),
                TextColor = Color.FromHex("#FFFFFF")
            };

            var missedJobsButton = new Button
            {
                Text = "Missed jobs",
                FontSize = 11,
                Margin = new Thickness(0),
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BorderColor = Color.FromHex("#3492FD"),
                BorderWidth = 1,
                BackgroundColor = Color.FromHex("#FFFFFF"),
                TextColor = Color.FromHex("#3492FD")
            };
            missedJobsButton.Clicked += Clickmissedjobs;

            var tabButtonsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0)
            };
            tabButtonsRow.Children.Add(newJobsButton);
            tabButtonsRow.Children.Add(inProgressButton);
            tabButtonsRow.Children.Add(missedJobsButton);

            var tabScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Padding = new Thickness(0),
                Content = tabButtonsRow
            };

            var tabRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 5, 10, 5)
            };
            tabRow.Children.Add(tabScroll);

            var tabSeparator = new BoxView
            {
                BackgroundColor = Color.FromHex("#E7EAEC"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var tabHeader = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 5, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            tabHeader.Children.Add(tabRow);
            tabHeader.Children.Add(tabSeparator);
            contentStack.Children.Add(tabHeader);

            // Mail / call response switch
            var mailResponseLabel = new Label
            {
                Text = "Mail Response",
                FontSize = 13,
                Margin = new Thickness(10, 5, 10, 10),
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#212121")
            };
            var mailResponseUnderline = new BoxView
            {
                BackgroundColor = Color.FromHex("#FFFFFF"),
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            var mailResponseTab = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            var mailResponseTap = new TapGestureRecognizer();
            mailResponseTap.Tapped += Clickinprogress;
            mailResponseTab.GestureRecognizers.Add(mailResponseTap);
            mailResponseTab.Children.Add(mailResponseLabel);
            mailResponseTab.Children.Add(mailResponseUnderline);

            var callResponseLabel = new Label
            {
                Text = "Call Response",
                FontSize = 13,
                Margin = new Thickness(10, 5, 10, 10),
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#2E74F0")
            };
            var callResponseUnderline = new BoxView
            {
                BackgroundColor = Color.FromHex("#2E74F0"),
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            var callResponseTab = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            callResponseTab.Children.Add(callResponseLabel);
            callResponseTab.Children.Add(callResponseUnderline);

            var responseTabsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 14, 0, 0)
            };
            responseTabsRow.Children.Add(mailResponseTab);
            responseTabsRow.Children.Add(callResponseTab);

            var filterTap = new TapGestureRecognizer();
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Tapfilter"));
            var filterFrame = new Frame
            {
                Padding = new Thickness(4),
                CornerRadius = 2f,
                Margin = new Thickness(5),
                Content = new Image
                {
                    Source = ImageSource.FromFile("filterIcon.png"),
                    HeightRequest = 26,
                    WidthRequest = 26,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start
                }
            };
            filterFrame.GestureRecognizers.Add(filterTap);

            var filterRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 5, 0, 5)
            };
            filterRow.Children.Add(filterFrame);

            var responseHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, -3, 0, 5)
            };
            responseHeader.Children.Add(responseTabsRow);
            responseHeader.Children.Add(filterRow);
            contentStack.Children.Add(responseHeader);

            // Call history list
            listcallhistory = new ListView
            {
                HasUnevenRows = true,
                BackgroundColor = Color.White
            };
            listcallhistory.ItemSelected += Listcallhistory_ItemSelected;
            listcallhistory.SetBinding(ListView.ItemsSourceProperty, new Binding("callresponselists"));
            listcallhistory.Behaviors.Add(new InfiniteScrollBehavior());

            var itemTemplateLoader = new CallHistoryCellTemplate(listcallhistory);
            listcallhistory.ItemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            contentStack.Children.Add(listcallhistory);

            listingloader = new ActivityIndicator
            {
                BackgroundColor = Color.White,
                IsVisible = false,
                Color = Color.Gray
            };
            contentStack.Children.Add(listingloader);

            // Empty list notice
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
            var noListText = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(15)
            };
            noListText.Children.Add(new Label
            {
                Text = "You don't have any job at this time.",
                FontSize = 14,
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#E30045")
            });
            Nolistblk.Children.Add(noListText);
            contentStack.Children.Add(Nolistblk);

            rootLayout.Children.Add(contentStack);

            // No network panel
            stacknoblk = new StackLayout
            {
                BackgroundColor = Color.FromHex("#FDFCEC"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(stacknoblk, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stacknoblk, AbsoluteLayoutFlags.All);
            var noNetworkContent = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            noNetworkContent.Children.Add(new Image
            {
                Source = ImageSource.FromFile("NoInternetBg.png"),
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(50, 0, 50, 20)
            });
            noNetworkContent.Children.Add(new Label
            {
                Text = "Whoops!",
                FontSize = 26,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.FromHex("#683F4F"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0)
            });
            noNetworkContent.Children.Add(new Label
            {
                Text = "There seems to be a problem with you Network Connection",
                TextColor = Color.Gray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                Margin = new Thickness(10, 0, 10, 10),
                HorizontalTextAlignment = TextAlignment.Center
            });
            var retryButton = new Button
            {
                Text = "Retry",
                Style = fontRobotoBold
            };
            retryButton.SetBinding(Button.CommandProperty, new Binding("Retrycmd"));
            retryButton.Font = Font.SystemFontOfSize(NamedSize.Large);
            retryButton.BorderWidth = 1;
            retryButton.HorizontalOptions = LayoutOptions.Center;
            retryButton.TextColor = Color.White;
            retryButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            retryButton.BackgroundColor = Color.FromHex("#F89406");
            noNetworkContent.Children.Add(retryButton);
            stacknoblk.Children.Add(noNetworkContent);
            rootLayout.Children.Add(stacknoblk);

            // Footer navigation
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
            {
                footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            footerGrid.Children.Add(CreateFooterItem(0, "homeIcon.png", "Home", fontRegular, Redirecttohome));
            footerGrid.Children.Add(CreateFooterItem(1, "LeadIconactive.png", "Responses", fontRegular, null));
            footerGrid.Children.Add(CreateFooterItem(2, "SaveIcon.png", "Favourite", fontRegular, Clickedfavoritepage));
            footerGrid.Children.Add(CreateFooterItem(3, "ProfileIcon.png", "Profile", fontRegular, Taponprofile));
            footerGrid.Children.Add(CreateFooterItem(4, "MoreIcon1.png", "More", fontRegular, Taponmore));

            footertab.Children.Add(footerGrid);
            rootLayout.Children.Add(footertab);

            Content = rootLayout;

            // The view model looks these up by name with FindByName.
            var ns = new NameScope();
            NameScope.SetNameScope(this, ns);
            ((INameScope)ns).RegisterName("listcallhistory", listcallhistory);
            ((INameScope)ns).RegisterName("listingloader", listingloader);
            ((INameScope)ns).RegisterName("Nolistblk", Nolistblk);
            ((INameScope)ns).RegisterName("stacknoblk", stacknoblk);
            ((INameScope)ns).RegisterName("footertab", footertab);
        }

        /// <summary>
        /// Builds one footer cell, an icon above a caption, for row 0 of the given column of the
        /// five-column grid. A null handler adds no tap recognizer, which is how the current tab,
        /// Responses, is left inert. For example, column 3 with ProfileIcon.png and Taponprofile
        /// gives a tappable Profile item in the fourth column.
        /// </summary>
        private StackLayout CreateFooterItem(int column, string icon, string text, Style labelStyle, EventHandler tapped)
        {
            var item = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 5, 0, 0)
            };
            // These attached properties take effect once the caller adds the item to footerGrid.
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
                Source = ImageSource.FromFile(icon),
                HeightRequest = 32,
                WidthRequest = 32,
                Margin = new Thickness(0)
            });
            // The negative top margin pulls the caption up toward the 32-unit icon, and the bottom
            // margin keeps it clear of the grid edge.
            item.Children.Add(new Label
            {
                Text = text,
                FontSize = 10,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = labelStyle,
                TextColor = Color.FromHex("#474747"),
                Margin = new Thickness(0, -5, 0, 10)
            });
            return item;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
        }

        /// <summary>
        /// Builds cells for the call list. The DataTemplate calls LoadDataTemplate each time the
        /// ListView needs a new cell, and the cell's BindingContext then becomes one row's item, so
        /// plain paths such as "callername" read that item's properties. It holds the ListView so
        /// row commands can bind against the list's own BindingContext, the page's view model,
        /// rather than the item.
        /// </summary>
        private sealed class CallHistoryCellTemplate
        {
            /// <summary>
            /// Serves both as the starting point of the style lookup and as the source of every row
            /// command binding.
            /// </summary>
            readonly ListView listcallhistory;

            public CallHistoryCellTemplate(ListView listcallhistory)
            {
                this.listcallhistory = listcallhistory;
            }

            /// <summary>
            /// Walks from the list up through its parents, checking each visual element's resources
            /// nearest first, and falls back to application resources, where a missing key throws.
            /// A value under the key that isn't a Style throws InvalidCastException. For example,
            /// with "FontBold" defined only on the page, the walk passes the list and its two
            /// enclosing layouts before returning the page's entry.
            /// </summary>
            Style FindStyle(string key)
            {
                for (Element element = listcallhistory; element != null; element = element.Parent)
                {
                    if (element is VisualElement visual && visual.Resources.TryGetValue(key, out object value))
                        return (Style)value;
                }
                return (Style)Application.Current.Resources[key];
            }

            /// <summary>
            /// The command comes from the list, so the path must start with BindingContext. The
            /// parameter binding "." has no source, so it yields the tapped row's item itself. For
            /// example, CreateTap("BindingContext.TapHistory") on a row runs the view model's
            /// TapHistory with that row's item.
            /// </summary>
            TapGestureRecognizer CreateTap(string commandpath)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandpath, source: listcallhistory));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            /// <summary>
            /// Returns a card for one call. Its header holds a badge, the caller's name and age,
            /// and a note tap target. Its body holds the city, a tappable number, the call type
            /// with an icon, the creation time, an audio WebView and a history link. A feedback bar
            /// follows. Every control is created anew on each call, so no view is shared between
            /// cells, and FindStyle runs once per styled control.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The badge text is fixed, not bound, so every row shows "Call attempted".
                var callattempted = new Label
                {
                    Text = "Call attempted",
                    FontSize = 11,
                    TextColor = Color.FromHex("#FFFFFF"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };

                var callattemptedstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(10, 3, 10, 3)
                };
                callattemptedstack.Children.Add(callattempted);

                var callattemptedframe = new Frame
                {
                    BackgroundColor = Color.FromHex("#F8AC59"),
                    Margin = new Thickness(10, 10, 0, 0),
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Start,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    Content = callattemptedstack
                };

                var callername = new Label
                {
                    FontSize = 16,
                    Style = FindStyle("FontBold"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.FromHex("#212121"),
                    Margin = new Thickness(10, 5, 10, 0)
                };
                callername.SetBinding(Label.TextProperty, "callername");

                var postedago = new Label
                {
                    FontSize = 12,
                    TextColor = Color.FromHex("#666666"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                postedago.SetBinding(Label.TextProperty, "postedago");

                var callerstack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                callerstack.Children.Add(callername);
                callerstack.Children.Add(postedago);

                var headerleft = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                headerleft.Children.Add(callattemptedframe);
                headerleft.Children.Add(callerstack);

                var newnoteimage = new Image
                {
                    Source = "NoteBlue01.png",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 28,
                    WidthRequest = 28
                };

                var newnotestack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 5, 10, 0)
                };
                // The whole note area runs the view model's Tapnewnote with this row's item.
                newnotestack.GestureRecognizers.Add(CreateTap("BindingContext.Tapnewnote"));
                newnotestack.Children.Add(newnoteimage);

                var header = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal
                };
                header.Children.Add(headerleft);
                header.Children.Add(newnotestack);

                var headerline = new BoxView
                {
                    BackgroundColor = Color.FromHex("#E7EAEC"),
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };

                var cityimage = new Image
                {
                    Source = "placeholder.png",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 22,
                    WidthRequest = 22
                };

                var callercity = new Label
                {
                    FontSize = 13,
                    TextColor = Color.FromHex("#333333"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                callercity.SetBinding(Label.TextProperty, "callercity");

                var citystack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                citystack.Children.Add(cityimage);
                citystack.Children.Add(callercity);

                var phoneimage = new Image
                {
                    Source = "PhoneGrey.png",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 22,
                    WidthRequest = 22
                };

                var callernumber = new Label
                {
                    FontSize = 14,
                    TextColor = Color.FromHex("#3492FD"),
                    Style = FindStyle("FontBold"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                callernumber.SetBinding(Label.TextProperty, "callernumber");

                var numberstack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                // The whole number row, icon included, is the tap target for TapMakeusercall,
                // which receives the row's item.
                numberstack.GestureRecognizers.Add(CreateTap("BindingContext.TapMakeusercall"));
                numberstack.Children.Add(phoneimage);
                numberstack.Children.Add(callernumber);

                var callimage = new Image
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 18,
                    WidthRequest = 18
                };
                // The icon source comes from the item, so each call gets whatever image callimg
                // supplies next to its callflowtypetxt text.
                callimage.SetBinding(Image.SourceProperty, "callimg");

                var callflowtype = new Label
                {
                    FontSize = 11,
                    TextColor = Color.FromHex("#333333"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                callflowtype.SetBinding(Label.TextProperty, "callflowtypetxt");

                var callflowstack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                callflowstack.Children.Add(callimage);
                callflowstack.Children.Add(callflowtype);

                var clockimage = new Image
                {
                    Source = "clock.png",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 20,
                    WidthRequest = 20
                };

                var callcreatedate = new Label
                {
                    FontSize = 11,
                    TextColor = Color.FromHex("#333333"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                callcreatedate.SetBinding(Label.TextProperty, "callcreatedate");

                var callcreatestack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End
                };
                callcreatestack.Children.Add(clockimage);
                callcreatestack.Children.Add(callcreatedate);

                var callinfostack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(20, 10, 20, 10)
                };
                callinfostack.Children.Add(callflowstack);
                callinfostack.Children.Add(callcreatestack);

                // Each cell gets its own WebView, 80 units high, which shows whatever the item's
                // audiosource provides.
                var audioview = new WebView
                {
                    HeightRequest = 80,
                    WidthRequest = 600
                };
                audioview.SetBinding(WebView.SourceProperty, "audiosource");

                // The negative top margin pulls the audio view up under the call info row.
                var audiostack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, -15, 0, 0)
                };
                audiostack.Children.Add(audioview);

                var callstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 10, 0, 5)
                };
                callstack.Children.Add(callinfostack);
                callstack.Children.Add(audiostack);

                var viewhistory = new Label
                {
                    Text = "View history",
                    FontSize = 13,
                    TextColor = Color.FromHex("#3492FD"),
                    Style = FindStyle("FontBold"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };

                var historystack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                // The "View history" link runs TapHistory with the row's item.
                historystack.GestureRecognizers.Add(CreateTap("BindingContext.TapHistory"));
                historystack.Children.Add(viewhistory);

                var detailstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10)
                };
                detailstack.Children.Add(citystack);
                detailstack.Children.Add(numberstack);
                detailstack.Children.Add(callstack);
                detailstack.Children.Add(historystack);

                var detailline = new BoxView
                {
                    BackgroundColor = Color.FromHex("#E7EAEC"),
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };

                var leadfeedback = new Button
                {
                    Text = "Lead feedback",
                    TextColor = Color.FromHex("#666666"),
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderColor = Color.FromHex("#E8E8E8"),
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 13,
                    Style = FindStyle("FontRegular")
                };
                // The buttons bind Command and CommandParameter directly rather than through
                // CreateTap, but follow the same pattern: the command comes from the list's
                // BindingContext and the parameter is the row item.
                leadfeedback.SetBinding(Button.CommandProperty, new Binding("BindingContext.Tapleadfeedback", source: listcallhistory));
                leadfeedback.SetBinding(Button.CommandParameterProperty, new Binding("."));

                var servicedelivered = new Button
                {
                    Text = "Service delivered",
                    TextColor = Color.FromHex("#FFFFFF"),
                    BackgroundColor = Color.FromHex("#03A497"),
                    BorderColor = Color.FromHex("#03A497"),
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 13,
                    Style = FindStyle("FontRegular")
                };
                servicedelivered.SetBinding(Button.CommandProperty, new Binding("BindingContext.Tapservicedeliver", source: listcallhistory));
                servicedelivered.SetBinding(Button.CommandParameterProperty, new Binding("."));

                var buttonstack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                buttonstack.Children.Add(leadfeedback);
                buttonstack.Children.Add(servicedelivered);

                var stackfeedback = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    Padding = new Thickness(10),
                    Margin = new Thickness(1, -5, 1, 0)
                };
                // The whole bar, both buttons included, shows only when the item's isfeedback is
                // true. HasUnevenRows on the list lets row heights vary with it.
                stackfeedback.SetBinding(VisualElement.IsVisibleProperty, "isfeedback");
                stackfeedback.Children.Add(buttonstack);

                var bodystack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };
                bodystack.Children.Add(detailstack);
                bodystack.Children.Add(detailline);
                bodystack.Children.Add(stackfeedback);

                // A band in the page background colour separates consecutive cards. Its -5 top
                // margin and contentstack's -5 bottom margin pull neighbouring parts together.
                var separator = new BoxView
                {
                    BackgroundColor = Color.FromHex("#ECF2F4"),
                    HeightRequest = 10,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, -5, 0, 0)
                };

                var contentstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, -5),
                    Padding = new Thickness(0)
                };
                contentstack.Children.Add(header);
                contentstack.Children.Add(headerline);
                contentstack.Children.Add(bodystack);
                contentstack.Children.Add(separator);

                // The 20-unit top padding and 5-unit side margins set each card's spacing inside
                // the list.
                var rootstack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.White,
                    Margin = new Thickness(5, 0, 5, 0),
                    Padding = new Thickness(0, 20, 0, 0)
                };
                rootstack.Children.Add(contentstack);

                // The value is returned as object because the DataTemplate loader delegate returns
                // object. The ListView uses it as the row's cell, and its BindingContext becomes
                // the row item.
                return new ViewCell { View = rootstack };
            }
        }
    }
}
