/*
 * Builds, entirely in code, a list page of enquiry responses. It has a row of two response tabs
 * and a filter icon, a ListView with infinite scrolling and a busy footer, a "no items" panel and
 * a "no network" panel, and a five-item footer bar. Almost every control binds by property path to
 * the page's BindingContext, which the three-argument constructor sets to a Lead_VM. Inside each
 * list row, simple paths bind to the row item, while the buttons reach page-level commands through
 * listdata's BindingContext and pass the row item as the parameter.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using VelroMex.Behaviors;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Response : ContentPage
    {
        /// <summary>
        /// These fields are assigned only in InitializeComponent. The six containers are also
        /// registered under names at the end of that method, so anything that looks them up by name
        /// gets these same instances.
        /// </summary>
        Button btnMailresp, btnCallresp;
        StackLayout listtab, listingdata, Nolistblk, nointernet, resppage, footertab;
        ListView listdata;

        public Response()
        {
            // This calls the private method below, not a XAML loader, so the whole tree comes from
            // code. It must run first because it creates listdata, which the next lines and the
            // row template use.
            InitializeComponent();
            
            // The navigation bar is hidden here, and InitializeComponent separately hides the back
            // button, so the page shows no navigation chrome and relies on its own footer for
            // navigation.
            NavigationPage.SetHasNavigationBar(this, false);
            // The template is assigned here, after InitializeComponent, because it binds commands
            // to listdata, which exists only once InitializeComponent has built the page.
            listdata.ItemTemplate = CreateResponseTemplate();
        }
        /// <summary>
        /// Opens the enquiries list for the given filter and date range.
        /// </summary>
        public Response(string filterid, string fromdate, string todate) : this()
        {
            // The filter and date strings go to Lead_VM unparsed. Setting BindingContext after
            // this() is enough because bindings created earlier in InitializeComponent and the
            // template pick up the new context when it changes.
            BindingContext = new Lead_VM(filterid, fromdate, todate);
        }

        /// <summary>
        /// Builds the full visual tree and assigns it to Content. It requires a "FontRegular" style
        /// in Application.Current.Resources, read with the indexer, which has none of GetStyle's
        /// fallback. The body stacks the tab row, list, no-items panel and no-network panel.
        /// resppage and footertab both sit in an AbsoluteLayout with proportional bounds, so the
        /// footer is drawn over the body. The list's 60-unit bottom padding leaves room under the
        /// last row. Footer items come from a local helper; the Enquiries item gets a null command
        /// path, so it gets no tap handler. The loading footer's trigger sets its height to 0 while
        /// it is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            var fontRegular = (Style)Application.Current.Resources["FontRegular"];
            var accentColor = Color.FromHex("#03A497");
            var noticeBackground = Color.FromHex("#FDFCEC");
            var noticeTitleColor = Color.FromHex("#683F4F");
            var footerTextColor = Color.FromHex("#474747");
            var responseButtonWidth = Device.RuntimePlatform == Device.iOS ? 100d : 120d;

            NavigationPage.SetHasBackButton(this, false);

            btnMailresp = new Button
            {
                Text = "CURRENT RESPONSE",
                FontSize = 11,
                Margin = new Thickness(0),
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BorderColor = accentColor,
                BorderWidth = 1,
                WidthRequest = responseButtonWidth
            };
            btnMailresp.SetBinding(Button.CommandProperty, "Mailresptype");
            btnMailresp.SetBinding(VisualElement.BackgroundColorProperty, "_respActiveBgColor1");
            btnMailresp.SetBinding(Button.TextColorProperty, "_respActiveTextColor1");

            btnCallresp = new Button
            {
                Text = "OLD RESPONSES",
                FontSize = 11,
                Margin = new Thickness(0),
                Style = fontRegular,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BorderColor = accentColor,
                BorderWidth = 1,
                WidthRequest = responseButtonWidth
            };
            btnCallresp.SetBinding(Button.CommandProperty, "Callresptype");
            btnCallresp.SetBinding(VisualElement.BackgroundColorProperty, "_respActiveBgColor2");
            btnCallresp.SetBinding(Button.TextColorProperty, "_respActiveTextColor2");

            var responseButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0),
                Children = { btnMailresp, btnCallresp }
            };
            responseButtons.SetBinding(VisualElement.IsVisibleProperty, "responsebtnvisible");

            var filterTap = new TapGestureRecognizer();
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenFilter");
            var filterButton = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Children =
                {
                    new Frame
                    {
                        Padding = new Thickness(4, 4, 4, 6),
                        CornerRadius = 2,
                        Content = new Image
                        {
                            Source = "filterIcon.png",
                            HeightRequest = 24,
                            WidthRequest = 24,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.Start
                        }
                    }
                }
            };
            filterButton.GestureRecognizers.Add(filterTap);

            listtab = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Padding = new Thickness(10, 5, 10, 5),
                        Children = { responseButtons, filterButton }
                    }
                }
            };

            var itemTap = new ListviewItemtap();
            itemTap.SetBinding(ListviewItemtap.CommandProperty, "Redirecttodetailpage");

            var loadingIndicator = new ActivityIndicator { Color = Color.Gray };
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");

            var loadingFooter = new Grid
            {
                Padding = new Thickness(6),
                Triggers =
                {
                    new Trigger(typeof(Grid))
                    {
                        Property = VisualElement.IsVisibleProperty,
                        Value = false,
                        Setters = { new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d } }
                    }
                },
                Children = { loadingIndicator }
            };
            loadingFooter.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            listdata = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                Behaviors = { itemTap, new InfiniteScrollBehavior() },
                Footer = loadingFooter
            };
            listdata.SetBinding(ListView.ItemsSourceProperty, "Responsedata");

            listingdata = new StackLayout
            {
                Padding = new Thickness(5, 5, 5, 60),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { listdata }
            };

            Nolistblk = new StackLayout
            {
                BackgroundColor = noticeBackground,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                Children =
                {
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            new Image
                            {
                                Source = "NoListing.png",
                                Aspect = Aspect.AspectFill,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.Center,
                                Margin = new Thickness(50, 0, 50, 20)
                            },
                            new Label
                            {
                                Text = "Sorry!",
                                FontSize = 26,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                TextColor = noticeTitleColor,
                                HorizontalOptions = LayoutOptions.Center,
                                HorizontalTextAlignment = TextAlignment.Center,
                                Margin = new Thickness(0)
                            },
                            new Label
                            {
                                Text = "No matching items found.",
                                TextColor = Color.Gray,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                FontSize = 14,
                                Margin = new Thickness(10, 0, 10, 10),
                                HorizontalTextAlignment = TextAlignment.Center
                            }
                        }
                    }
                }
            };

            var retryButton = new Button
            {
                Text = "Retry",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                BorderWidth = 1,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex("#F89406")
            };
            retryButton.SetBinding(Button.CommandProperty, "Retrylisting");

            nointernet = new StackLayout
            {
                BackgroundColor = noticeBackground,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                Children =
                {
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            new Image
                            {
                                Source = "NoInternetBg.png",
                                Aspect = Aspect.AspectFill,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.Center,
                                Margin = new Thickness(50, 0, 50, 20)
                            },
                            new Label
                            {
                                Text = "Whoops!",
                                FontSize = 26,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                TextColor = noticeTitleColor,
                                HorizontalOptions = LayoutOptions.Center,
                                HorizontalTextAlignment = TextAlignment.Center,
                                Margin = new Thickness(0)
                            },
                            new Label
                            {
                                Text = "There seems to be a problem with you Network Connection",
                                TextColor = Color.Gray,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                FontSize = 14,
                                Margin = new Thickness(10, 0, 10, 10),
                                HorizontalTextAlignment = TextAlignment.Center
                            },
                            retryButton
                        }
                    }
                }
            };

            var pageBody = new StackLayout
            {
                BackgroundColor = Color.FromHex("#ECF2F4"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { listtab, listingdata, Nolistblk, nointernet }
            };

            resppage = new StackLayout
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { pageBody }
            };
            AbsoluteLayout.SetLayoutBounds(resppage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(resppage, AbsoluteLayoutFlags.All);

            StackLayout CreateFooterItem(int column, string icon, string text, string commandPath)
            {
                var item = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 5, 0, 0),
                    Children =
                    {
                        new Image
                        {
                            Source = icon,
                            HeightRequest = 32,
                            WidthRequest = 32,
                            Margin = new Thickness(0)
                        },
                        new Label
                        {
                            Text = text,
                            FontSize = 10,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.StartAndExpand,
                            Style = fontRegular,
                            TextColor = footerTextColor,
                            Margin = new Thickness(0, -5, 0, 10)
                        }
                    }
                };
                Grid.SetColumn(item, column);
                Grid.SetRow(item, 0);
                if (commandPath != null)
                {
                    var tap = new TapGestureRecognizer();
                    tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                    item.GestureRecognizers.Add(tap);
                }
                return item;
            }

            var footerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -6, 0, 0),
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 0, 0, 15) : new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            footerGrid.Children.Add(CreateFooterItem(0, "homeIcon.png", "Home", "Redirecttohome"));
            footerGrid.Children.Add(CreateFooterItem(1, "LeadIconactive.png", "Enquiries", null));
            footerGrid.Children.Add(CreateFooterItem(2, "SaveIcon.png", "Favourite", "Clickedfavoritepage"));
            footerGrid.Children.Add(CreateFooterItem(3, "ProfileIcon.png", "Profile", "Taponprofile"));
            footerGrid.Children.Add(CreateFooterItem(4, "MoreIcon1.png", "More", "Taponmore"));

            footertab = new StackLayout
            {
                Margin = new Thickness(0, -10, 0, 0),
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new BoxView
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0),
                        BackgroundColor = Color.FromHex("#4A4A4A")
                    },
                    footerGrid
                }
            };
            AbsoluteLayout.SetLayoutBounds(footertab, new Rectangle(0, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(footertab, AbsoluteLayoutFlags.All);

            var rootLayout = new AbsoluteLayout
            {
                Children = { resppage, footertab }
            };


            Content = rootLayout;

            // The view model looks these up by name with FindByName.
            var ns = new NameScope();
            NameScope.SetNameScope(this, ns);
            ((INameScope)ns).RegisterName("nointernet", nointernet);
            ((INameScope)ns).RegisterName("listingdata", listingdata);
            ((INameScope)ns).RegisterName("listtab", listtab);
            ((INameScope)ns).RegisterName("listdata", listdata);
            ((INameScope)ns).RegisterName("Nolistblk", Nolistblk);
            ((INameScope)ns).RegisterName("footertab", footertab);
        }

        /// <summary>
        /// Resolves a style by key, checking the page's own Resources first and then the
        /// application's, so a page-level entry wins when both hold the same key.
        /// </summary>
        private Style GetStyle(string key)
        {
            object value;
            // The null check covers a page with no resource dictionary. A value that exists but is
            // not a Style comes back as null because of the "as" cast.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // Reached when neither dictionary has the key or Application.Current is null. Callers
            // then get a null Style, which leaves the label on default styling.
            return null;
        }

        /// <summary>
        /// Builds the row template. The DataTemplate factory runs once for each cell the ListView
        /// creates, so every row gets its own fresh controls and none are shared between rows. The
        /// colours and style are also recomputed per cell. Each cell's BindingContext is one item
        /// from Responsedata.
        /// </summary>
        private DataTemplate CreateResponseTemplate()
        {
            return new DataTemplate(() =>
            {
                var dividerColor = Color.FromHex("#E7EAEC");
                var darkText = Color.FromHex("#212121");
                var greyText = Color.FromHex("#878787");
                var accent = Color.FromHex("#E30045");
                var teal = Color.FromHex("#03A497");
                // This uses GetStyle rather than the indexer used in InitializeComponent, so a
                // missing "FontRegular" here yields unstyled labels instead of an exception.
                var fontRegular = GetStyle("FontRegular");

                var cellLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 5, 0, 5),
                    BackgroundColor = Color.FromHex("#ECF2F4")
                };

                var content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };
                // The same per-item Respbackgroundcolor is bound again on detailsHost, so the
                // header area and the details area are tinted together for each row.
                content.SetBinding(VisualElement.BackgroundColorProperty, "Respbackgroundcolor");

                content.Children.Add(new BoxView
                {
                    BackgroundColor = dividerColor,
                    HeightRequest = 2,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                });

                // Header: contact name and favourite toggle
                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                var contactLabel = new Label
                {
                    FontSize = 16,
                    Style = fontRegular,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = darkText,
                    Margin = new Thickness(10, 5, 10, 5)
                };
                // contactname, like the other plain paths in this template, is read from the row
                // item, not from Lead_VM.
                contactLabel.SetBinding(Label.TextProperty, "contactname");
                header.Children.Add(contactLabel);

                var favoriteImage = new Image
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 26,
                    WidthRequest = 26,
                    Margin = new Thickness(0, 0, 18, 0)
                };
                // The heart icon's image source comes from the item, so the icon can change for
                // each row.
                favoriteImage.SetBinding(Image.SourceProperty, "Isfavoriteimg");
                var favoriteTap = new TapGestureRecognizer();
                // The command lives on the page's Lead_VM, not on the row item, so the binding
                // reaches it through the list's BindingContext; the row item is passed separately
                // as the parameter.
                favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Favoritecommand", source: listdata));
                // The "." path binds to the whole row item, so the command receives the item
                // itself. The buttons further down use the same pattern.
                favoriteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                favoriteImage.GestureRecognizers.Add(favoriteTap);
                header.Children.Add(favoriteImage);
                content.Children.Add(header);

                content.Children.Add(new BoxView
                {
                    BackgroundColor = dividerColor,
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                });

                // Details
                var detailsHost = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                detailsHost.SetBinding(VisualElement.BackgroundColorProperty, "Respbackgroundcolor");

                var details = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10)
                };

                var statusRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                var statusImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 20,
                    WidthRequest = 20
                };
                // The status icon, text and text colour (see below) all come from the row item, so
                // each row can show a different status style.
                statusImage.SetBinding(Image.SourceProperty, "leadstatusimg");
                statusRow.Children.Add(statusImage);
                var statusLabel = new Label
                {
                    FontSize = 14,
                    Style = fontRegular,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                statusLabel.SetBinding(Label.TextProperty, "leadstatus");
                statusLabel.SetBinding(Label.TextColorProperty, "leadstatuscolour");
                statusRow.Children.Add(statusLabel);
                details.Children.Add(statusRow);

                var postedRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // This caption, the "looking" caption and the Location caption all have a width of
                // 80. Their value labels therefore start at the same x position and line up as a
                // column.
                var postedCaption = new Label
                {
                    Style = fontRegular,
                    FontSize = 14,
                    TextColor = greyText,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 80,
                    VerticalOptions = LayoutOptions.Start
                };
                postedCaption.SetBinding(Label.TextProperty, "Postedtext");
                postedRow.Children.Add(postedCaption);
                var postedDate = new Label
                {
                    Style = fontRegular,
                    FontSize = 14,
                    TextColor = darkText,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                postedDate.SetBinding(Label.TextProperty, "postdate");
                postedRow.Children.Add(postedDate);
                details.Children.Add(postedRow);

                var lookingRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                var lookingCaption = new Label
                {
                    Style = fontRegular,
                    FontSize = 14,
                    TextColor = greyText,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 80,
                    VerticalOptions = LayoutOptions.Start
                };
                lookingCaption.SetBinding(Label.TextProperty, "lookingtext");
                lookingRow.Children.Add(lookingCaption);
                // Tail truncation keeps a long value to one line ending in an ellipsis. Unlike the
                // other value labels it uses Start rather than StartAndExpand.
                var leafTag = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = fontRegular,
                    FontSize = 14,
                    TextColor = darkText,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                leafTag.SetBinding(Label.TextProperty, "leaftag");
                lookingRow.Children.Add(leafTag);
                details.Children.Add(lookingRow);

                var locationRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // When islocation is false, the whole row is hidden, caption included, not just
                // the value.
                locationRow.SetBinding(VisualElement.IsVisibleProperty, "islocation");
                locationRow.Children.Add(new Label
                {
                    Text = "Location",
                    Style = fontRegular,
                    FontSize = 14,
                    TextColor = greyText,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 80,
                    VerticalOptions = LayoutOptions.Start
                });
                var locationValue = new Label
                {
                    Style = fontRegular,
                    FontSize = 14,
                    TextColor = darkText,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                locationValue.SetBinding(Label.TextProperty, "citystatecode");
                locationRow.Children.Add(locationValue);
                details.Children.Add(locationRow);

                detailsHost.Children.Add(details);
                content.Children.Add(detailsHost);

                content.Children.Add(new BoxView
                {
                    BackgroundColor = dividerColor,
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                });

                // Action bar
                var actionBar = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    Padding = new Thickness(10, 2, 10, 2),
                    Margin = new Thickness(1, -5, 1, 1)
                };
                // iscallrail hides the entire action bar. Inside it, isviewrply and iscallbtn
                // toggle their two panels independently, so both, one or neither can show.
                actionBar.SetBinding(VisualElement.IsVisibleProperty, "iscallrail");

                var viewReplyPanel = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                viewReplyPanel.SetBinding(VisualElement.IsVisibleProperty, "isviewrply");
                var viewReplyButton = new Button
                {
                    Text = "View & Reply",
                    TextColor = accent,
                    BackgroundColor = Color.White,
                    BorderColor = accent,
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 120,
                    FontSize = 14
                };
                // The same Redirecttodetailpage path is also bound on the ListviewItemtap behavior
                // attached to the list, so this button and that behavior reach one command.
                viewReplyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.Redirecttodetailpage", source: listdata));
                viewReplyButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                viewReplyPanel.Children.Add(viewReplyButton);
                actionBar.Children.Add(viewReplyPanel);

                var callReplyPanel = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                callReplyPanel.SetBinding(VisualElement.IsVisibleProperty, "iscallbtn");
                var callButton = new Button
                {
                    Text = "CALL",
                    TextColor = accent,
                    BackgroundColor = Color.White,
                    BorderColor = accent,
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Image = "callbtn1.png",
                    FontSize = 14
                };
                // This, like the reply binding, targets a Lead_VM command through listdata and
                // passes the row item, following the favourite-toggle binding.
                callButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.Calltouser", source: listdata));
                callButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                callReplyPanel.Children.Add(callButton);

                var replyButton = new Button
                {
                    Text = "REPLY",
                    TextColor = Color.White,
                    BackgroundColor = teal,
                    BorderColor = teal,
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Image = "reply1.png",
                    FontSize = 14
                };
                replyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.Getreplytoresponse", source: listdata));
                replyButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                callReplyPanel.Children.Add(replyButton);
                actionBar.Children.Add(callReplyPanel);

                content.Children.Add(actionBar);
                cellLayout.Children.Add(content);

                // HasUnevenRows is set on the list, so each cell is measured from its content, and
                // rows with hidden location or action sections take up less height.
                return new ViewCell { View = cellLayout };
            });
        }
    }
}
