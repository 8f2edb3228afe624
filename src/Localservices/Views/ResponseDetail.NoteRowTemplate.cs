/*
 * Builds the visual tree for one note row: a header line with the creation date and an optional
 * bell icon and reminder date, then the note's title and description, then a thin divider. Every
 * call creates new controls. Their bindings are plain property names that resolve against the
 * row's own item, so the method can serve as a DataTemplate factory that yields a fresh row per
 * item. Fonts come from the dynamic resources "FontRegular" and "FontBold", which are looked up at
 * runtime and follow later changes to those resources.
 */
using Xamarin.Forms;


namespace VelroMex.Localservices.Views
{
    public partial class ResponseDetail : ContentPage
    {
        private sealed partial class NoteRowTemplate
        {
            /// <summary>
            /// Returns object rather than View so the method fits DataTemplate's Func&lt;object&gt;
            /// constructor. No controls are kept or reused between calls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var createdLabel = new Label
                {
                    FontSize = 11,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = new Color(0.5333333611488342, 0.5333333611488342, 0.5333333611488342, 1),
                };
                // The binding path is a plain string, so a missing or misspelt "crdate" property
                // on the item leaves the label empty instead of throwing.
                createdLabel.SetBinding(Label.TextProperty, "crdate");
                // FontSize above is a local value, which takes precedence over any FontSize setter
                // in the "FontRegular" style. If the resource key is not found, no style is
                // applied.
                createdLabel.SetDynamicResource(VisualElement.StyleProperty, "FontRegular");

                var reminderIcon = new Image
                {
                    Source = ImageSource.FromFile("BellIcon.png"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 18,
                    WidthRequest = 18,
                    Margin = new Thickness(10, 0, 0, 0),
                };
                // The bell and the reminder label below share the "remindervisible" binding, so
                // both appear or vanish together. When hidden, the header line holds only the
                // creation date.
                reminderIcon.SetBinding(VisualElement.IsVisibleProperty, "remindervisible");

                // The -5 left margin pulls the reminder text back toward the bell, partly
                // cancelling the bell's 10-unit left margin.
                var reminderLabel = new Label
                {
                    FontSize = 11,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = new Color(0.8901960849761963, 0, 0.2705882489681244, 1),
                    Margin = new Thickness(-5, 0, 0, 0),
                };
                reminderLabel.SetBinding(Label.TextProperty, "reminderdate");
                reminderLabel.SetBinding(VisualElement.IsVisibleProperty, "remindervisible");
                reminderLabel.SetDynamicResource(VisualElement.StyleProperty, "FontRegular");

                // FillAndExpand gives the title the full row width, so long titles wrap inside the
                // row instead of being cut at their natural width.
                var titleLabel = new Label
                {
                    FontSize = 13,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = new Color(0.20000000298023224, 0.20000000298023224, 0.20000000298023224, 1),
                };
                titleLabel.SetBinding(Label.TextProperty, "notestitle");
                titleLabel.SetDynamicResource(VisualElement.StyleProperty, "FontBold");

                var descriptionLabel = new Label
                {
                    FontSize = 13,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = new Color(0.20000000298023224, 0.20000000298023224, 0.20000000298023224, 1),
                };
                descriptionLabel.SetBinding(Label.TextProperty, "notesdescription");
                descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "FontRegular");

                // Each row gets a 10-unit margin on every side and ends with a BoxView one unit
                // high with a 5-unit bottom margin, which acts as the separator between rows.
                return
                    new ContentView
                    {
                        Content = new StackLayout
                        {
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Margin = new Thickness(10, 10, 10, 10),
                            Children = {
                                new StackLayout
                                {
                                    // Lays the date, bell and reminder date side by side. The
                                    // outer stack keeps the default vertical orientation.
                                    Orientation = StackOrientation.Horizontal,
                                    VerticalOptions = LayoutOptions.Start,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Children = {
                                        createdLabel,
                                        reminderIcon,
                                        reminderLabel,
                                    },
                                },
                                titleLabel,
                                descriptionLabel,
                                new BoxView
                                {
                                    BackgroundColor = new Color(0.9058823585510254, 0.9176470637321472, 0.9254902005195618, 1),
                                    HeightRequest = 1,
                                    VerticalOptions = LayoutOptions.StartAndExpand,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Margin = new Thickness(0, 0, 0, 5),
                                },
                            },
                        }
                    };
            }
        }
    }
}
