using System;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Callresponses : ContentPage
    {
        /// <summary>
        /// Builds the page in code. Children of rootLayout stack in insertion order, so the offline
        /// panel and the footer are added after contentStack and draw over the list.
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

            var itemTemplateLoader = new CallResponseItemTemplate();
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, listcallhistory, contentStack, rootLayout, this };
            itemTemplateLoader.root = this;
            listcallhistory.ItemTemplate = itemTemplate;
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
        }

        private StackLayout CreateFooterItem(int column, string icon, string text, Style labelStyle, EventHandler tapped)
        {
            var item = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 5, 0, 0)
            };
            // Every item sits in row 0 of the five equal star columns, so column must be 0 to 4.
            Grid.SetColumn(item, column);
            Grid.SetRow(item, 0);

            // A null handler leaves the item without a tap recognizer, which keeps the current
            // page's Responses tab inert.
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
    }
}
