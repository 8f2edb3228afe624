using System.Linq;
using Xamarin.Forms;

namespace VelroMex.Localservices.Views
{
    public partial class Jobs : ContentPage
    {
        private sealed partial class bj
        {
            /// <summary>
            /// Builds one card of the list in code; each call returns a fresh view tree, so no
            /// control is shared between rows. All text and visibility come from bindings on the
            /// row item, so the paths used here must match that item's property names.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var statusLabel = new Label
                {
                    FontSize = 11,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                statusLabel.SetBinding(Label.TextProperty, "leadstatus");
                statusLabel.SetDynamicResource(VisualElement.StyleProperty, "FontRegular");

                var statusLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(10, 3, 10, 3)
                };
                statusLayout.Children.Add(statusLabel);

                var statusFrame = new Frame
                {
                    Margin = new Thickness(10, 10, 0, 0),
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Start,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    Content = statusLayout
                };
                // The status pill's colour comes from the row item, so the white status text
                // depends on leadstatuscolour being dark enough to read.
                statusFrame.SetBinding(VisualElement.BackgroundColorProperty, "leadstatuscolour");

                var contactNameLabel = new Label
                {
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.FromHex("#212121"),
                    Margin = new Thickness(10, 5, 10, 0)
                };
                contactNameLabel.SetBinding(Label.TextProperty, "contactname");
                contactNameLabel.SetDynamicResource(VisualElement.StyleProperty, "FontLabelBold");

                var postedAgoLabel = new Label
                {
                    FontSize = 12,
                    TextColor = Color.FromHex("#666666"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                postedAgoLabel.SetBinding(Label.TextProperty, "postedago");
                postedAgoLabel.SetDynamicResource(VisualElement.StyleProperty, "FontRegular");

                var contactLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                contactLayout.Children.Add(contactNameLabel);
                contactLayout.Children.Add(postedAgoLabel);

                var contactContainer = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                contactContainer.Children.Add(contactLayout);

                // This separator is created before the body so it can sit between the contact
                // block and the body in cardLayout; a second, separate instance is made for the
                // body, since one view cannot have two parents.
                var topSeparator = CreateSeparator();

                var tagsScrollContent = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(0)
                };
                // The four tag chips are fixed in number; each hides itself through its own
                // "visible" path, so fewer than four tags leaves the extras hidden rather than
                // removed.
                tagsScrollContent.Children.Add(CreateTagFrame("tag3onevisible", "tag3one"));
                tagsScrollContent.Children.Add(CreateTagFrame("tag3twovisible", "tag3two"));
                tagsScrollContent.Children.Add(CreateTagFrame("tag3threevisible", "tag3three"));
                tagsScrollContent.Children.Add(CreateTagFrame("tag3fourvisible", "tag3four"));

                // Horizontal scrolling lets the chips overflow the card width without wrapping or
                // clipping.
                var tagsScroll = new ScrollView
                {
                    Orientation = ScrollOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Content = tagsScrollContent
                };

                var tagsLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(5, 10, 0, 5)
                };
                // The whole chip row is hidden by istag3, independently of the per-chip flags, so
                // a chip shows only when both it and istag3 are true.
                tagsLayout.SetBinding(VisualElement.IsVisibleProperty, "istag3");
                tagsLayout.Children.Add(tagsScroll);

                var detailsLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10)
                };
                // Each detail row pairs an icon with a bound text and hides as a unit via its own
                // flag, so an empty field does not leave a bare icon.
                detailsLayout.Children.Add(CreateIconRow("iscity", "placeholder.png", "address"));
                detailsLayout.Children.Add(CreateIconRow("istag", "Tag.png", "tag"));
                detailsLayout.Children.Add(CreateIconRow("istag1", "compass.png", "tag1"));
                detailsLayout.Children.Add(CreateIconRow("istag2", "compass.png", "tag2"));
                detailsLayout.Children.Add(tagsLayout);

                // The button's Command binds through the owning Jobs page's listrespdata, because
                // the item template's BindingContext is the row item, not the page view model. If
                // no Jobs page is among parentValues, listView is null, the binding source is
                // null, and the button gets no command.
                var listView = parentValues?.OfType<Jobs>().FirstOrDefault()?.listrespdata;

                var viewDetailsButton = new Button
                {
                    Text = "View Details",
                    TextColor = Color.White,
                    BackgroundColor = Color.FromHex("#03A497"),
                    BorderColor = Color.FromHex("#03A497"),
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 13
                };
                // "BindingContext.TaprespViewdetail" is resolved against the list view, so the
                // command comes from the list's BindingContext while the parameter comes from the
                // row.
                viewDetailsButton.SetBinding(Button.CommandProperty,
                    new Binding("BindingContext.TaprespViewdetail", source: listView));
                // Binding "." passes the whole row item as the parameter, so the command receives
                // the enquiry the card shows rather than a single field of it.
                viewDetailsButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                viewDetailsButton.SetDynamicResource(VisualElement.StyleProperty, "FontRegular");

                var buttonLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                buttonLayout.Children.Add(viewDetailsButton);

                var footerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    Padding = new Thickness(10),
                    Margin = new Thickness(1, -5, 1, 1)
                };
                footerLayout.Children.Add(buttonLayout);

                var bodyLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                };
                bodyLayout.Children.Add(detailsLayout);
                // A new separator is required here because the one built earlier is already a
                // child of cardLayout.
                bodyLayout.Children.Add(CreateSeparator());
                bodyLayout.Children.Add(footerLayout);

                var cardLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                cardLayout.Children.Add(statusFrame);
                cardLayout.Children.Add(contactContainer);
                cardLayout.Children.Add(topSeparator);
                cardLayout.Children.Add(bodyLayout);

                var cardFrame = new Frame
                {
                    CornerRadius = 4,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 0, 5),
                    Content = cardLayout
                };

                // The card is wrapped in a ContentView so the template returns a single root view.
                return new ContentView
                {
                    Content = cardFrame
                };
            }

            /// <summary>
            /// Returns a new 1-unit grey line each call; callers must not reuse one instance in two
            /// places.
            /// </summary>
            static BoxView CreateSeparator()
            {
                return new BoxView
                {
                    BackgroundColor = Color.FromHex("#E7EAEC"),
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };
            }

            /// <summary>
            /// visiblePath hides the whole row, icon included; textPath supplies only the label
            /// text. The icon is loaded from a bundled file name, so the name must exist in each
            /// platform's resources.
            /// </summary>
            static StackLayout CreateIconRow(string visiblePath, string icon, string textPath)
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                row.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

                var image = new Image
                {
                    Source = ImageSource.FromFile(icon),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 22,
                    WidthRequest = 22
                };
                row.Children.Add(image);

                var label = new Label
                {
                    FontSize = 13,
                    TextColor = Color.FromHex("#333333"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty, textPath);
                label.SetDynamicResource(VisualElement.StyleProperty, "FontRegular");
                row.Children.Add(label);

                return row;
            }

            /// <summary>
            /// A chip shown only while visiblePath is true; the right margin of 5 spaces chips
            /// apart in the horizontal row.
            /// </summary>
            static Frame CreateTagFrame(string visiblePath, string textPath)
            {
                var label = new Label
                {
                    FontSize = 12,
                    TextColor = Color.FromHex("#212529"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty, textPath);
                label.SetDynamicResource(VisualElement.StyleProperty, "FontRegular");

                var layout = new StackLayout();
                layout.Children.Add(label);

                var frame = new Frame
                {
                    BackgroundColor = Color.FromHex("#E9ECEF"),
                    HasShadow = false,
                    Margin = new Thickness(0, 0, 5, 0),
                    Padding = new Thickness(15, 10, 15, 10),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Content = layout
                };
                frame.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

                return frame;
            }
        }
    }
}
