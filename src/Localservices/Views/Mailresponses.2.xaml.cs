using Rg.Plugins.Popup.Services;
using VelroMex.Helpers;
using VelroMex.Localservices.PageModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Mailresponses : ContentPage
    {
        StackLayout stacklist;
        ListView listdata;
        StackLayout Nolistblk;
        StackLayout footertab;

        public Mailresponses()
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
        }

        /// <summary>
        /// Builds the whole page in code and assigns it to Content. The content stack keeps a
        /// 62-unit bottom margin so the list is not hidden under the footer, which is overlaid at
        /// the bottom of the same AbsoluteLayout. When the list is not busy, a trigger sets the
        /// list footer's height to 0 so the hidden spinner row takes no space.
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
            listdata.ItemTemplate = new DataTemplate(new ResponseItemTemplate { root = this }.LoadDataTemplate);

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
        }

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

        Frame CreateActionFrame(string commandPath, string icon)
        {
            var frame = new Frame
            {
                Padding = new Thickness(4),
                CornerRadius = 2f,
                Margin = new Thickness(5)
            };
            var tap = new TapGestureRecognizer();
            // The command is bound by path against the page's BindingContext, so commandPath must
            // match a command property name on the view model ("Tapfilter", "Tapsearch"). It
            // resolves only once OnAppearing sets the context.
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

        StackLayout CreateFooterItem(int column, string icon, string text, Style style, EventHandler tapped)
        {
            var item = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 5, 0, 0)
            };
            Grid.SetColumn(item, column);
            Grid.SetRow(item, 0);
            // A null handler adds no gesture, which keeps the Responses item (the current page)
            // inert.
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

        protected override void OnAppearing()
        {
            // A fresh view model is created every time the page appears, so returning from another
            // page discards the previous list and paging state and reloads from scratch.
            BindingContext = new MailResponsesViewmodel();
            UpdateUI();
        }
        async void Clickjobs(object sender, EventArgs e)
        {
            // tabvalue tells the Jobs page which tab to open, and the badge count is reset to "0"
            // because the user is now viewing those jobs.
            FilterOptions.tabvalue = "1";
            HomePage.NewJobscount = "0";
            await Navigation.PushAsync(new Jobs());
        }

        async void Clickmissedjobs(object sender, EventArgs e)
        {
            FilterOptions.tabvalue = "2";
            HomePage.MissedJobscount = "0";
            await Navigation.PushAsync(new Jobs());
        }

        async void Clickedfavoritepage(System.Object sender, System.EventArgs e)
        {
            // The test reads AppConstants.UserCity but the default is written to
            // Settings.UserCity. The filter city is then always taken from Settings.
            if (string.IsNullOrEmpty(AppConstants.UserCity))
                Settings.UserCity = "All India";
            FilterOptions.appconstantcity = Settings.UserCity;
            if (AppConstants.Islogin == true)
            {

                // AppState gates navigation until onboarding is complete. Either city state opens
                // the city popup, the validation state opens Cardetails, and any other state
                // reaches the requested page.
                string currentstate = Settings.AppState;
                switch (currentstate)
                {
                    case "Enter_city":
                    case "Enter_city2":
                        await Navigation.PushPopupAsync(new Usercity(), false);
                        break;
                    case "Enter_validation_details":
                        // Validation-stage users are marked as having a verified mobile number
                        // before Cardetails opens. Taponprofile does not set this flag on that
                        // path.
                        Settings.IsMobile_NumberVerified = "Mobile_number_verified";
                        await Navigation.PushAsync(new Cardetails(), false);
                        break;
                    case "Enter_basic_details":
                    default:
                        await Navigation.PushAsync(new FavoritesList(), false);
                        break;
                }



            }


            else
            {
                await Navigation.PushPopupAsync(new NotLoggedIn(), false);
            }
        }
        async void Taponprofile(System.Object sender, System.EventArgs e)
        {

            if (AppConstants.Islogin == true)
            {
                string currentstate = Settings.AppState;
                switch (currentstate)
                {
                    case "Enter_city":
                    case "Enter_city2":
                        await Navigation.PushPopupAsync(new Usercity(), false);
                        break;
                    case "Enter_validation_details":
                        await Navigation.PushAsync(new Cardetails(), false);
                        break;
                    case "Enter_basic_details":
                        await Navigation.PushAsync(new MyAds(), false);
                        break;
                    default:
                        await Navigation.PushAsync(new Userprofile(), false);
                        break;
                }
            }
            else
            {
                await Navigation.PushPopupAsync(new NotLoggedIn(), false);
            }
        }
        async void Redirecttohome(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(AppConstants.UserCity))
                Settings.UserCity = "All India";
            FilterOptions.appconstantcity = Settings.UserCity;
            
            string currentstate = Settings.AppState;
            if (AppConstants.Islogin == true)
            {
                // An empty AppConstants city skips the onboarding switch entirely and goes
                // straight to HomePage.
                if (string.IsNullOrEmpty(AppConstants.UserCity))
                {
                    await Navigation.PushAsync(new HomePage());
                }
                else
                {
                    switch (currentstate)
                    {
                        case "Enter_city":
                        case "Enter_city2":
                            await Navigation.PushPopupAsync(new Usercity(), false);
                            break;
                        case "Enter_validation_details":
                            Settings.IsMobile_NumberVerified = "Mobile_number_verified";
                            await Navigation.PushAsync(new Cardetails(), false);
                            break;
                        case "Enter_basic_details":
                            await Navigation.PushAsync(new Cardetails(), false);
                            break;
                        default:
                            await Navigation.PushAsync(new HomePage());
                            break;
                    }
                }
            }
            else {
                await Navigation.PushPopupAsync(new NotLoggedIn(), false);
            }
            
        }
        async void Taponmore(System.Object sender, System.EventArgs e)
        {
            if (AppConstants.Islogin == true)
            {
             
                string currentstate = Settings.AppState;
                switch (currentstate)
                {
                    case "Enter_city":
                    case "Enter_city2":
                        await Navigation.PushPopupAsync(new Usercity(), false);
                        break;
                    case "Enter_validation_details":
                        Settings.IsMobile_NumberVerified = "Mobile_number_verified";
                       
                        await Navigation.PushAsync(new Cardetails(), false);
                        break;
                    case "Enter_basic_details":
                        await Navigation.PushAsync(new Cardetails(), false);
                        break;
                    default:
                        await Navigation.PushAsync(new MoreOptions(), false);
                        break;
                }
            }
            else
            {
                // Unlike the other footer items, More opens for users who are not logged in
                // instead of showing the NotLoggedIn popup.
                await Navigation.PushAsync(new MoreOptions(), false);
          }

           
        }
        void Listdata_ItemSelected(System.Object sender, System.EventArgs e)
        {
        }
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The sender must be a Grid whose BindingContext is a MailresponseDTO; any other
            // sender throws an InvalidCastException here.
            var item = (MailresponseDTO)((Grid)sender).BindingContext;
            // IsUnread goes through Convert.ToBoolean, so a null value counts as read and skips
            // the server call.
            bool flg = Convert.ToBoolean(item.IsUnread);
            if (flg)
            {
                // The local flag is cleared before awaiting the server so the unread state changes
                // immediately and a second tap does not send the request again. The returned
                // response is not inspected, so a failed call does not restore the flag.
                item.IsUnread = false;
               
                EzyResponse response = await LSBusdatamanager.markmailResponseReadAsync(item.responseid);
                
               
            }
            // TypeofResponseClicked is only written for missed mail. Other types leave whatever
            // value was stored earlier.
            if (item.Mailtype == "Missed")
            {
                Settings.TypeofResponseClicked = "Missed";
            }
            // Leaddetails only receives the ad id, so it gets the lead by ad rather than by this
            // response.
            AdresponsesDTO lsmailresponselist = new AdresponsesDTO
            {
                Adid = item.adid
        
            };
            await Navigation.PushAsync(new Leaddetails(lsmailresponselist));
        }

       
       
    }
}
