/*
 * A Xamarin.Forms page that shows a list of missed jobs and acts as a hub for tap handlers that
 * push other pages. The constructor loads the XAML, gives the page a NewLeads_VM as its binding
 * context, and installs a list item template built entirely in code. Each list row becomes a white
 * card with a header (contact name and posted-ago text), a divider line, and a body of
 * icon-and-text rows followed by up to four horizontally scrolling tag chips. Every label and
 * visibility binding in a card resolves against that row's item rather than the page's view model.
 * FindStyle supplies the named styles, looking in page resources first and then in application
 * resources.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Plugin.Connectivity;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Missedjobs : ContentPage
    {
        #region View
        [Obsolete]
        public Missedjobs()
        {
            InitializeComponent();
            // Only the bar is hidden; the page stays on the NavigationPage stack, so the PushAsync
            // calls below still work.
            NavigationPage.SetHasNavigationBar(this, false);
            Title = "Missed Jobs";
            BindingContext =new NewLeads_VM("2");
            // This must come after InitializeComponent, because listdata is created by the XAML
            // load and would be null before it.
            listdata.ItemTemplate = CreateMissedJobTemplate();
        }

        [Obsolete]
        protected override async void OnAppearing()
        {
            // Only the base call runs, so returning to this page does not make the page itself
            // reload anything.
            base.OnAppearing();
        }
        public async void Clickjobs(object sender, EventArgs e)
        {
            // Each tap pushes a new page instance, so repeated taps stack duplicate pages.
            await Navigation.PushAsync(new Jobs());
        }
        public async void Clickinprogress(object sender, EventArgs e)
        {
            // The filter is handed whole to Mailresponses, which receives the fixed start date,
            // the current date and the ad and user ids from Commonsettings.
            Filtersinfo fi = new Filtersinfo();
            // The in-progress filter spans every response from 01/01/2014 to today; todate uses
            // MM/dd/yyyy in the invariant culture to match fromdate.
            fi.fromdate = "01/01/2014";
            fi.todate = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            fi.bookmarked = "-1";
            fi.pageno = "1";
            fi.adid = Commonsettings.Adid;
            fi.guserid = Commonsettings.Userguserid;
            await Navigation.PushAsync(new Mailresponses(fi));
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

        private void Listdata_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again. Setting it to null raises
            // this handler once more with no item, and setting null again changes nothing, so the
            // chain stops there.
            listdata.SelectedItem = null;
        }
        #endregion

        #region Missed job template
        private DataTemplate CreateMissedJobTemplate()
        {
            // The factory runs once for each cell the list creates, so every cell gets its own
            // view tree. A single shared tree cannot sit in several cells at once.
            return new DataTemplate(() => CreateMissedJobCell());
        }

        private ViewCell CreateMissedJobCell()
        {
            // FontSize and TextColor set here are local values, so they win over any matching
            // setters in the looked-up style.
            var contactName = new Label
            {
                FontSize = 16,
                Style = FindStyle("FontLabelBold"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#212121"),
                Margin = new Thickness(10, 5, 10, 0)
            };
            // Binding paths such as "contactname" name properties on the row's item, not on the
            // page's view model.
            contactName.SetBinding(Label.TextProperty, "contactname");

            var postedAgo = new Label
            {
                FontSize = 12,
                TextColor = Color.FromHex("#666666"),
                Style = FindStyle("FontRegular"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0)
            };
            postedAgo.SetBinding(Label.TextProperty, "postedago");

            var headerText = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Children = { contactName, postedAgo }
            };

            var header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Children = { headerText }
            };

            var divider = new BoxView
            {
                BackgroundColor = Color.FromHex("#E7EAEC"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };

            // Each chip binds its own visibility flag, so a row can show anywhere from zero to
            // four chips.
            var chips = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0),
                Children =
                {
                    CreateTagChip("tag3onevisible", "tag3one"),
                    CreateTagChip("tag3twovisible", "tag3two"),
                    CreateTagChip("tag3threevisible", "tag3three"),
                    CreateTagChip("tag3fourvisible", "tag3four")
                }
            };

            var tagScroller = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Padding = new Thickness(0),
                Content = chips
            };

            var tagSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 10, 0, 5),
                Children = { tagScroller }
            };
            // When "istag3" is false, the whole scroller is hidden, whatever the individual chip
            // flags say.
            tagSection.SetBinding(VisualElement.IsVisibleProperty, "istag3");

            var details = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
                Children =
                {
                    CreateInfoRow("placeholder.png", "address", 13, Color.FromHex("#333333"), "FontRegular", null),
                    CreateInfoRow("PhoneGrey.png", "mobileno", 14, Color.FromHex("#3492FD"), "FontLabelBold", null),
                    CreateInfoRow("Tag.png", "leaftags", 13, Color.FromHex("#333333"), "FontRegular", "istag"),
                    CreateInfoRow("compass.png", "tag1", 13, Color.FromHex("#333333"), "FontRegular", "istag1"),
                    CreateInfoRow("compass.png", "tag2", 13, Color.FromHex("#333333"), "FontRegular", "istag2"),
                    tagSection
                }
            };

            var body = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Children = { details }
            };

            var content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { header, divider, body }
            };

            var card = new Frame
            {
                CornerRadius = 4,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 5),
                Content = content
            };

            return new ViewCell { View = card };
        }

        /// <summary>
        /// This builds a horizontal row with a 22×22 icon and a bound label. The row is only bound
        /// to a visibility flag when visiblePath is non-null; otherwise it stays visible.
        /// </summary>
        private StackLayout CreateInfoRow(string icon, string textPath, double fontSize, Color textColor, string styleKey, string visiblePath)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            // A null path gets no binding at all, which leaves IsVisible at its default of true.
            if (visiblePath != null)
                row.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

            var image = new Image
            {
                Source = icon,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 22,
                WidthRequest = 22
            };

            var label = new Label
            {
                FontSize = fontSize,
                TextColor = textColor,
                Style = FindStyle(styleKey),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // textPath must match an item property name exactly; a mismatched path leaves the
            // label empty rather than throwing.
            label.SetBinding(Label.TextProperty, textPath);

            row.Children.Add(image);
            row.Children.Add(label);
            return row;
        }

        private Frame CreateTagChip(string visiblePath, string textPath)
        {
            var label = new Label
            {
                FontSize = 12,
                TextColor = Color.FromHex("#212529"),
                Style = FindStyle("FontRegular"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, textPath);

            // HasShadow is false so chips look flat inside the card, whose Frame keeps its default
            // shadow.
            var chip = new Frame
            {
                BackgroundColor = Color.FromHex("#E9ECEF"),
                HasShadow = false,
                Margin = new Thickness(0, 0, 5, 0),
                Padding = new Thickness(15, 10, 15, 10),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Content = new StackLayout { Children = { label } }
            };
            // The visibility binding is on the Frame, not the label, so a hidden chip also drops
            // its padding and margin from the scroller.
            chip.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            return chip;
        }

        /// <summary>
        /// This returns the Style stored under key, or null when neither resource dictionary has it
        /// or the stored value is not a Style. A null Style just leaves the view with default
        /// styling.
        /// </summary>
        private Style FindStyle(string key)
        {
            // Page resources are searched first, so a page-level entry shadows an application
            // entry with the same key. For example, "FontRegular" defined only in App resources
            // fails here and is found by the next lookup.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value as Style;
            // Application.Current is checked first because the template may be built when no
            // application instance exists.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
        #endregion
    }
}
