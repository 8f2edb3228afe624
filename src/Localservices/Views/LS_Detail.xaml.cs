/*
 * Builds, in code, the item templates for the three lists on a detail page, and leaves data
 * loading to a view model. The parameterless constructor loads the XAML and attaches the
 * templates. The two-argument constructor runs that one first and then sets the binding context,
 * so the templates are in place before any items bind. The two tag lists show a fixed gray check
 * icon beside text bound to "tag". History rows bind "image" and "dateandtime" and take their
 * style from page resources first.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LS_Detail : ContentPage
    {
        public LS_Detail()
        {
            InitializeComponent();

            // A DataTemplate built from a factory method calls it once per item, so every row gets
            // fresh Image and Label instances rather than shared ones.
            leaftaglist.ItemTemplate = new DataTemplate(CreateLeafTagItem);
            listtag2.ItemTemplate = new DataTemplate(CreateTag2Item);
            // This factory wraps its row in a ViewCell, unlike the two tag factories, which return
            // plain views.
            listdatahistory.ItemTemplate = CreateViewedContactTemplate();
        }

        /// <summary>
        /// The chained this() call runs InitializeComponent and the template setup before the view
        /// model is assigned.
        /// </summary>
        public LS_Detail(string respid, int resptype) : this()
        {
            BindingContext = new Detail_VM(respid, resptype);
        }

        private View CreateLeafTagItem()
        {
            // The icon source is fixed, so every tag shows the same gray check whatever the item
            // holds.
            Image checkboximg = new Image() { Source = "CheckedGray.png", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, HeightRequest = 14, WidthRequest = 14 };

            // The ResourceDictionary indexer throws KeyNotFoundException if "FontRegular" is
            // missing from the application resources.
            Label tagtxt = new Label()
            {
                Style = (Style)Application.Current.Resources["FontRegular"],
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#212121")
            };

            // The path is resolved against each item; if an item has no "tag" property, the label
            // stays empty instead of throwing.
            tagtxt.SetBinding(Label.TextProperty, new Binding("tag"));

            return new ContentView
            {
                Content = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 0, 0, 5),
                    Children =
                    {
                        checkboximg,
                        tagtxt
                    }
                }
            };
        }

        /// <summary>
        /// This duplicates CreateLeafTagItem, so a layout change must be made in both to keep the
        /// two lists alike.
        /// </summary>
        private View CreateTag2Item()
        {
            Image checkboximg = new Image() { Source = "CheckedGray.png", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, HeightRequest = 14, WidthRequest = 14 };

            Label tagtxt = new Label()
            {
                Style = (Style)Application.Current.Resources["FontRegular"],
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#212121")
            };

            tagtxt.SetBinding(Label.TextProperty, new Binding("tag"));

            return new ContentView
            {
                Content = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 0, 0, 5),
                    Children =
                    {
                        checkboximg,
                        tagtxt
                    }
                }
            };
        }

        private DataTemplate CreateViewedContactTemplate()
        {
            return new DataTemplate(LoadViewedContactCell);
        }

        /// <summary>
        /// It returns object because the DataTemplate factory delegate is typed that way.
        /// </summary>
        private object LoadViewedContactCell()
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 10, 0, 10)
            };

            var icon = new Image
            {
                HeightRequest = 18,
                WidthRequest = 18,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White
            };
            icon.SetBinding(Image.SourceProperty, "image");
            row.Children.Add(icon);

            // The caption is constant, so only the icon and the timestamp differ from row to row.
            var titleLabel = new Label
            {
                Text = "Viewed Contact ",
                FontSize = 14,
                Style = FindStyle("FontRegular"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#212121")
            };
            row.Children.Add(titleLabel);

            var dateLabel = new Label
            {
                FontSize = 12,
                Style = FindStyle("FontRegular"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.FromHex("#878787")
            };
            dateLabel.SetBinding(Label.TextProperty, "dateandtime");
            row.Children.Add(dateLabel);

            return new ViewCell { View = row };
        }

        /// <summary>
        /// A page-level key wins over an application key of the same name. If the key is in
        /// neither, the fallback indexer throws.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }
    }
}
