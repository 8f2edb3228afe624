using System.Linq;
using VelroMex.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace VelroMex.Localservices.Views
{
    public partial class Response : ContentPage
    {
        public Response()
        {
            // InitializeComponent here builds the whole page in code; no XAML is loaded.
            InitializeComponent();
        }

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
            btnCallresp.SetBinding(Button.CommandProperty, "Clickoldresponses");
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

            var itemTemplateLoader = new ResponseItemTemplate { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);

            listdata = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                Behaviors = { itemTap, new InfiniteScrollBehavior() },
                ItemTemplate = itemTemplate,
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

            itemTemplateLoader.parentValues = new object[] { itemTemplate, listdata, listingdata, pageBody, resppage, rootLayout, this };

            Content = rootLayout;
        }
    }
}
