using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using VelroMex.BaseClases;
using VelroMex.Controls;
using VelroMex.Helpers;
using VelroMex.Localservices.LocationSearch;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Services;
using VelroMex.Localservices.Views;
using VelroMex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Addpermission : ContentPage
    {
        /// <summary>
        /// Builds the template for one business row. The icon and title bind to the item's "image"
        /// and "title" properties, so those names must match the model.
        /// </summary>
        private ViewCell CreateBusinessCell()
        {
            var tapGesture = new TapGestureRecognizer();
            // Inside a cell the binding context is the business item, so the command is read from
            // bizlistdata's own BindingContext instead.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Tapbusiness", source: bizlistdata));
            // "." passes the whole business item as the command parameter, not one of its fields.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var icon = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            icon.SetBinding(Image.SourceProperty, "image");

            var title = new Label
            {
                Style = FindStyle("FontRegular"),
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#212121")
            };
            title.SetBinding(Label.TextProperty, "title");

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(2)
            };
            // Only the icon-and-title row takes taps. The separator and the outer padding do not.
            row.GestureRecognizers.Add(tapGesture);
            row.Children.Add(icon);
            row.Children.Add(title);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#E0E0E0"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 5, 10, 10)
            };
            content.Children.Add(row);
            content.Children.Add(separator);

            var frame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HasShadow = false,
                Content = content
            };

            return new ViewCell { View = frame };
        }

        private Style FindStyle(string key)
        {
            // Page resources win over application resources with the same key. A missing key, or a
            // value that is not a Style, gives null.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;

            return null;
        }
    }
}
