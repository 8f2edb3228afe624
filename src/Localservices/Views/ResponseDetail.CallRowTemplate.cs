/*
 * Builds, in code, the item view for a list of call responses on the ResponseDetail page. Each
 * item has a header row with the caller name on the left and a clock icon with the creation date
 * on the right, then a WebView bound to an audio source, wrapped in nested stacks that add
 * padding, a white background and a grey separator band. CreateResponseItemTemplate wraps the view
 * factory in a DataTemplate, so a new view tree is built for each item and its bindings resolve
 * against that item's BindingContext. FindStyle looks up named styles on the page first, then
 * application-wide.
 */
using VelroMex.Helpers;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    public partial class ResponseDetail : ContentPage
    {
        private DataTemplate CreateResponseItemTemplate()
        {
            // Passing the method rather than a built view gives every item its own control tree,
            // because one view instance can have only one parent.
            return new DataTemplate(CreateResponseItemView);
        }

        private object CreateResponseItemView()
        {
            var callerName = new Label();
            // Binding paths are plain strings matched against the item's property names at
            // runtime, so a misspelt path leaves the label empty without raising an error.
            callerName.SetBinding(Label.TextProperty, "callername");
            callerName.FontSize = 12;
            callerName.TextColor = Color.FromHex("#333333");
            // FindStyle returns null for an unknown key, which leaves the label unstyled instead
            // of throwing.
            callerName.Style = FindStyle("FontLabelBold");
            // StartAndExpand lets the name take the spare width, which pushes the date row to the
            // right edge of the header.
            callerName.HorizontalOptions = LayoutOptions.StartAndExpand;
            callerName.VerticalOptions = LayoutOptions.Center;

            var callerNameRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            callerNameRow.Children.Add(callerName);

            var clockIcon = new Image
            {
                Source = ImageSource.FromFile("clock.png"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20,
                WidthRequest = 20
            };

            var createdDate = new Label();
            createdDate.SetBinding(Label.TextProperty, "crdate");
            createdDate.FontSize = 11;
            createdDate.TextColor = Color.FromHex("#333333");
            createdDate.Style = FindStyle("FontRegular");
            createdDate.HorizontalOptions = LayoutOptions.End;
            createdDate.VerticalOptions = LayoutOptions.Center;

            var dateRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            dateRow.Children.Add(clockIcon);
            dateRow.Children.Add(createdDate);

            var headerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 10, 20, 10)
            };
            headerRow.Children.Add(callerNameRow);
            headerRow.Children.Add(dateRow);

            var audioPlayer = new WebView
            {
                HeightRequest = 80,
                WidthRequest = 600
            };
            // The player's content comes entirely from the bound item value, so an empty or
            // missing source shows a blank 80-high area.
            audioPlayer.SetBinding(WebView.SourceProperty, "audiosource");

            // The -15 top margin pulls the player up, partly over the header row's 10 bottom
            // padding.
            var audioRow = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -15, 0, 0)
            };
            audioRow.Children.Add(audioPlayer);

            var contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, 5)
            };
            contentStack.Children.Add(headerRow);
            contentStack.Children.Add(audioRow);

            var paddedStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10)
            };
            paddedStack.Children.Add(contentStack);

            var cardStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            cardStack.Children.Add(paddedStack);

            // This 10-high grey band separates cards; its -5 top margin and the item stack's -5
            // bottom margin tighten the gap around it.
            var separator = new BoxView
            {
                BackgroundColor = Color.FromHex("#ECF2F4"),
                HeightRequest = 10,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -5, 0, 0)
            };

            var itemStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, -5),
                Padding = new Thickness(0)
            };
            itemStack.Children.Add(cardStack);
            itemStack.Children.Add(separator);

            var outerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(0, 20, 0, 0)
            };
            outerStack.Children.Add(itemStack);

            // The factory returns object because DataTemplate takes a parameterless function
            // returning object.
            return new ContentView { Content = outerStack };
        }

        private Style FindStyle(string key)
        {
            object value;
            // Page resources are checked first, so a page style overrides an application style
            // with the same key; a value stored under the key that is not a Style yields null.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // Reached when neither the page nor the application defines the key.
            return null;
        }
    }
}
