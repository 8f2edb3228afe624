using System;
using Rg.Plugins.Popup.Extensions;
using VelroMex.Localservices.ViewModels;
using VelroMex.Views.Alerts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Response : ContentPage
    {
        public Response()
        {
            InitializeComponent();
            
            NavigationPage.SetHasNavigationBar(this, false);
            // The template is assigned here, after InitializeComponent, because it binds commands
            // to listdata, which exists only once the XAML has been loaded.
            listdata.ItemTemplate = CreateResponseTemplate();
        }
        protected override void OnAppearing()
        {
            // The cast yields null if the BindingContext is not a ResponseVM, and the following
            // call then throws, so this page requires a ResponseVM to be set before it appears.
            var vm = this.BindingContext as ResponseVM;
            vm.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Same requirement as OnAppearing: the BindingContext must still be a ResponseVM when
            // the page goes away.
            var vm = this.BindingContext as ResponseVM;
            vm.OnDisappearing();
        }

        /// <summary>
        /// Looks up a style on the page first, then in the application resources, so a page-level
        /// style of the same key takes precedence. Returns null when neither has the key or the
        /// value is not a Style, which leaves the label with its default style.
        /// </summary>
        private Style GetStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }

        private DataTemplate CreateResponseTemplate()
        {
            // The factory runs once per created cell, so every row gets its own controls; colours
            // and the style lookup are repeated on each run.
            return new DataTemplate(() =>
            {
                var dividerColor = Color.FromHex("#E7EAEC");
                var darkText = Color.FromHex("#212121");
                var greyText = Color.FromHex("#878787");
                var accent = Color.FromHex("#E30045");
                var teal = Color.FromHex("#03A497");
                // May be null; labels given a null Style keep their default look rather than
                // failing.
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
                // The background is bound per row so each enquiry can be tinted individually; the
                // details area below binds the same property so both parts match.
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
                favoriteImage.SetBinding(Image.SourceProperty, "Isfavoriteimg");
                var favoriteTap = new TapGestureRecognizer();
                // The command lives on the page's ResponseVM, not on the row item, so the binding
                // reaches it through the list's BindingContext; the row item is passed separately
                // as the parameter.
                favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Favoritecommand", source: listdata));
                // Binding to "." hands the whole row item to the command, so the view model knows
                // which enquiry was tapped.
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
                // The fixed width of 80 keeps the caption column aligned across the posted,
                // looking-for and location rows.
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
                // The location row is hidden when the item reports no location, so rows without
                // one are shorter.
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
                // When this is false the whole action bar is hidden, including both button groups
                // below, whatever their own visibility bindings say.
                actionBar.SetBinding(VisualElement.IsVisibleProperty, "iscallrail");

                var viewReplyPanel = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // The view-and-reply group and the call-and-reply group are toggled independently
                // by separate item properties, so a row can show either, both or neither while the
                // bar is visible.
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
                // Opens the enquiry's detail page through the view model command, with the row
                // item as the parameter.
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
                // Calling and replying go through view model commands; the row item passed as the
                // parameter identifies the customer.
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

                // The root is wrapped in a ViewCell because ListView templates must produce cells,
                // not bare views.
                return new ViewCell { View = cellLayout };
            });
        }
    }
}
