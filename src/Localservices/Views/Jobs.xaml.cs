/*
 * Shows two card lists of job leads, one of new jobs and one of job responses, plus a list of "not
 * interested" reasons, and pushes other pages from its tap handlers. Every row's visual tree is
 * built in code by the nested template classes or by CreateNotInterestedCell rather than in XAML.
 * Each time the page appears, its BindingContext is replaced with a fresh NewLeads_VM. Card
 * buttons reach that view model's commands through the list view's BindingContext and pass their
 * own row item as the command parameter. The templates receive the page through parentValues so
 * they can resolve named elements and styles from it.
 */
using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using Refit;
using Rg.Plugins.Popup.Extensions;
using VelroMex;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Jobs : ContentPage
    {
        /// <summary>
        /// Wires the three item templates once, after the XAML tree exists; the row views
        /// themselves are built later, one per item, whenever a list asks for a cell.
        /// </summary>
        public Jobs()
        {
            // Must run first: listdata, listrespdata and notintrtype are assigned by it, so the
            // template lines below would hit null fields if it ran later.
            InitializeComponent();
            Title = "New Jobs";
            // DataTemplate takes a factory delegate, so LoadDataTemplate runs once per realised
            // row and every row gets its own views. The page is passed as the only parent value so
            // the template can find listdata by name and read the page's style resources.
            listdata.ItemTemplate = new DataTemplate(new NewJobTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            // Same pattern for the response list, which gets a different card layout with a status
            // badge and a single View Details button.
            listrespdata.ItemTemplate = new DataTemplate(new JobResponseTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            // CreateNotInterestedCell is an instance method, so it can reach the notintrtype field
            // directly instead of searching a name scope as the nested templates do.
            notintrtype.ItemTemplate = new DataTemplate(CreateNotInterestedCell);
        }

        /// <summary>
        /// Builds a filter that spans from a fixed start date to today, on page 1 with bookmarked
        /// "-1", for the current ad and user taken from Commonsettings, then opens Mailresponses
        /// with it.
        /// </summary>
        public async void Clickinprogress(object sender, EventArgs e)
        {
            Filtersinfo data = new Filtersinfo();
            data.fromdate = "01/01/2014";
            // InvariantCulture keeps "/" as the separator and the month-first order whatever the
            // device culture is. The result is always a zero-padded two-digit month and day with a
            // four-digit year, in the same shape as fromdate.
            data.todate = DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            data.bookmarked = "-1";
            data.adid = Commonsettings.Adid;
            data.pageno = "1";
            data.guserid = Commonsettings.Userguserid;
            await Navigation.PushAsync(new Mailresponses(data));
        }

        public async void Clickmissedjobs(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Missedjobs());
        }

        /// <summary>
        /// A new view model is created on every appearance, so returning from any pushed page
        /// discards the previous instance's state. The card buttons pick up its commands again
        /// because their bindings follow the list view's BindingContext path.
        /// </summary>
        protected override void OnAppearing()
        {
            BindingContext = new NewLeads_VM("0");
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
             await Navigation.PushAsync(new Localservices.Views.More());
        }

        /// <summary>
        /// Clearing the selection removes the row highlight and lets the same row raise
        /// ItemSelected again on its next tap. The extra event caused by setting null only sets
        /// null again, which does not raise another change.
        /// </summary>
        void Listdata_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            listdata.SelectedItem = null;
        }

        private sealed partial class NewJobTemplate
        {
            /// <summary>
            /// Objects searched in order by FindStyle and FindReference; the constructor sets it to
            /// the owning page alone.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Assembles one new-job card inside a Frame: a header with name and posted time, a
            /// divider, a details block, a divider, and a grey action bar. Text and visibility
            /// bindings have no source, so they resolve against the row item the cell inherits as
            /// its BindingContext. The result is wrapped in a ViewCell so the list can host it as a
            /// cell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // CreateLabel applies the style found for the key, and the font size and colour
                // set here are local values, which override any matching setters in that style.
                Label contactName = CreateLabel("contactname", 16, Color.FromHex("#212121"), "FontLabelBold", LayoutOptions.FillAndExpand, LayoutOptions.CenterAndExpand);
                contactName.Margin = new Thickness(10, 5, 10, 0);
                Label postedAgo = CreateLabel("postedago", 12, Color.FromHex("#666666"), "FontRegular", LayoutOptions.StartAndExpand, LayoutOptions.Center);
                postedAgo.Margin = new Thickness(10, 0, 0, 0);

                StackLayout titleStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Children = { contactName, postedAgo }
                };
                StackLayout header = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Children = { titleStack }
                };

                StackLayout details = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10)
                };
                // Each detail line is an icon on the left and a label on the right; these three
                // lines have no visibility binding, so they show even when their text is empty.
                details.Children.Add(CreateRow("placeholder.png", CreateLabel("address", 13, Color.FromHex("#333333"), "FontRegular", LayoutOptions.StartAndExpand, LayoutOptions.Center)));
                details.Children.Add(CreateRow("PhoneGrey.png", CreateLabel("mobileno", 14, Color.FromHex("#3492FD"), "FontLabelBold", LayoutOptions.StartAndExpand, LayoutOptions.Center)));
                details.Children.Add(CreateRow("Tag.png", CreateLabel("leaftags", 13, Color.FromHex("#333333"), "FontRegular", LayoutOptions.StartAndExpand, LayoutOptions.Center)));

                StackLayout firstTagRow = CreateRow("compass.png", CreateLabel("tag1", 13, Color.FromHex("#333333"), "FontRegular", LayoutOptions.StartAndExpand, LayoutOptions.Center));
                // Hides the whole row, icon included, when the item's istag1 value is false.
                firstTagRow.SetBinding(VisualElement.IsVisibleProperty, "istag1");
                details.Children.Add(firstTagRow);

                StackLayout secondTagRow = CreateRow("compass.png", CreateLabel("tag2", 13, Color.FromHex("#333333"), "FontRegular", LayoutOptions.StartAndExpand, LayoutOptions.Center));
                secondTagRow.SetBinding(VisualElement.IsVisibleProperty, "istag2");
                details.Children.Add(secondTagRow);

                // Budget caption and amount sit in one vertical stack so both appear beside the
                // single coin icon.
                StackLayout budgetStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Children =
                    {
                        CreateLabel("budgettext", 13, Color.FromHex("#333333"), "FontRegular", LayoutOptions.Start, LayoutOptions.Center),
                        CreateLabel("budgetprice", 14, Color.FromHex("#03A497"), "FontLabelBold", LayoutOptions.StartAndExpand, LayoutOptions.Center)
                    }
                };
                StackLayout budgetRow = CreateRow("coin.png", budgetStack);
                // The budget row's visibility follows istag2budget, a value separate from the
                // istag2 flag that controls the tag2 row.
                budgetRow.SetBinding(VisualElement.IsVisibleProperty, "istag2budget");
                details.Children.Add(budgetRow);

                // The four chips are fixed in number. Each hides through its own flag, and the
                // horizontal ScrollView lets the chips extend past the card width.
                StackLayout tagChips = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(0)
                };
                // CreateTagChip takes the text path first and the visibility path second, which is
                // the reverse of CreateTagFrame in the response template.
                tagChips.Children.Add(CreateTagChip("tag3one", "tag3onevisible"));
                tagChips.Children.Add(CreateTagChip("tag3two", "tag3twovisible"));
                tagChips.Children.Add(CreateTagChip("tag3three", "tag3threevisible"));
                tagChips.Children.Add(CreateTagChip("tag3four", "tag3fourvisible"));

                ScrollView tagScroll = new ScrollView
                {
                    Orientation = ScrollOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Content = tagChips
                };
                StackLayout tagSection = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(5, 10, 0, 5),
                    Children = { tagScroll }
                };
                // The whole chip section is hidden by istag3 even when single chip flags are true.
                tagSection.SetBinding(VisualElement.IsVisibleProperty, "istag3");
                details.Children.Add(tagSection);

                // The commands live on the page's view model rather than on the row item, so the
                // buttons bind to the list view found by name in the page's name scope and read
                // its BindingContext.
                object listData = FindReference("listdata");
                // Argument order is text colour, background and border. This gives grey text on
                // white with a light grey border, while View Details below is white text on teal.
                Button notInterested = CreateButton("Not interested", "BindingContext.Tapnotintrested", listData, Color.FromHex("#666666"), Color.FromHex("#FFFFFF"), Color.FromHex("#E8E8E8"));
                Button viewDetails = CreateButton("View Details", "BindingContext.TapViewdetail", listData, Color.FromHex("#FFFFFF"), Color.FromHex("#03A497"), Color.FromHex("#03A497"));

                StackLayout buttons = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Children = { notInterested, viewDetails }
                };
                // The negative top margin pulls the action bar up by five units, closing the gap
                // left under the divider above it.
                StackLayout actions = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    Padding = new Thickness(10),
                    Margin = new Thickness(1, -5, 1, 1),
                    Children = { buttons }
                };

                StackLayout body = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Children = { details, CreateDivider(), actions }
                };

                StackLayout content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { header, CreateDivider(), body }
                };

                // The bottom margin of 5 is what separates consecutive cards in the list.
                Frame card = new Frame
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
            /// The style is resolved once, at creation time, through FindStyle. If the resource is
            /// later replaced, this label is not updated, unlike the SetDynamicResource calls in
            /// JobResponseTemplate.
            /// </summary>
            private Label CreateLabel(string path, double fontSize, Color textColor, string styleKey, LayoutOptions horizontal, LayoutOptions vertical)
            {
                Label label = new Label
                {
                    FontSize = fontSize,
                    TextColor = textColor,
                    HorizontalOptions = horizontal,
                    VerticalOptions = vertical
                };
                label.SetBinding(Label.TextProperty, path);
                // A null result from FindStyle leaves the label unstyled, keeping only the font
                // size and colour set above.
                label.Style = FindStyle(styleKey);
                return label;
            }

            /// <summary>
            /// The icon string is converted implicitly to a file image source. Every icon is fixed
            /// at 22 by 22 and top-aligned, so multi-line content grows downward beside it.
            /// </summary>
            private static StackLayout CreateRow(string icon, View content)
            {
                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Children =
                    {
                        new Image
                        {
                            Source = icon,
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Start,
                            HeightRequest = 22,
                            WidthRequest = 22
                        },
                        content
                    }
                };
            }

            private static BoxView CreateDivider()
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
            /// Builds a grey rounded chip holding one label, bound to the item's visibility flag so
            /// unused chips take no space.
            /// </summary>
            private Frame CreateTagChip(string textPath, string visiblePath)
            {
                Label label = CreateLabel(textPath, 12, Color.FromHex("#212529"), "FontRegular", LayoutOptions.Start, LayoutOptions.Center);
                Frame chip = new Frame
                {
                    BackgroundColor = Color.FromHex("#E9ECEF"),
                    HasShadow = false,
                    Margin = new Thickness(0, 0, 5, 0),
                    Padding = new Thickness(15, 10, 15, 10),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Content = new StackLayout { Children = { label } }
                };
                chip.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                return chip;
            }

            /// <summary>
            /// Command comes from commandPath on commandSource, and the parameter binding "."
            /// passes the button's own BindingContext, the row item, so the command knows which job
            /// was tapped.
            /// </summary>
            private Button CreateButton(string text, string commandPath, object commandSource, Color textColor, Color backgroundColor, Color borderColor)
            {
                Button button = new Button
                {
                    Text = text,
                    TextColor = textColor,
                    BackgroundColor = backgroundColor,
                    BorderColor = borderColor,
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 13
                };
                button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: commandSource));
                button.SetBinding(Button.CommandParameterProperty, new Binding("."));
                button.Style = FindStyle("FontRegular");
                return button;
            }

            /// <summary>
            /// Each parent's own Resources dictionary is checked first, then the application
            /// resources. The first match wins, and a match that is not a Style yields null rather
            /// than falling through to the next source.
            /// </summary>
            private Style FindStyle(string key)
            {
                object found;
                // Entries that are not VisualElements are skipped, so only visual parents can
                // supply styles.
                foreach (object value in parentValues)
                {
                    VisualElement element = value as VisualElement;
                    if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out found))
                        return found as Style;
                }
                // Application.Current and its Resources are null-checked here, so when neither
                // source holds the key the method returns null instead of throwing.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out found))
                    return found as Style;
                return null;
            }

            /// <summary>
            /// Returns the first element registered under the name in any parent's name scope, or
            /// null if no parent has a scope or a match.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (object value in parentValues)
                {
                    BindableObject bindable = value as BindableObject;
                    if (bindable == null)
                        continue;
                    // The XAML loader attaches a name scope to the page, which is how named
                    // elements such as listdata can be found from a template built in code.
                    Xamarin.Forms.Internals.INameScope scope = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable);
                    object found = scope?.FindByName(name);
                    if (found != null)
                        return found;
                }
                return null;
            }
        }

        private sealed partial class JobResponseTemplate
        {
            internal object[] parentValues;

            /// <summary>
            /// Builds a response card: a coloured status badge, name and posted time, a separator,
            /// icon detail rows with optional chips, and a footer holding one View Details button.
            /// Styles are attached with SetDynamicResource, so they are looked up through the
            /// element's resource chain and follow later replacement of the resource. The card is
            /// returned inside a ContentView.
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
                // The badge colour comes from the item's leadstatuscolour, so every status can
                // show its own colour without logic in the template.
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

                // Created here but added after contactContainer, so it sits between the header and
                // the body.
                var topSeparator = CreateSeparator();

                var tagsScrollContent = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(0)
                };
                tagsScrollContent.Children.Add(CreateTagFrame("tag3onevisible", "tag3one"));
                tagsScrollContent.Children.Add(CreateTagFrame("tag3twovisible", "tag3two"));
                tagsScrollContent.Children.Add(CreateTagFrame("tag3threevisible", "tag3three"));
                tagsScrollContent.Children.Add(CreateTagFrame("tag3fourvisible", "tag3four"));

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
                tagsLayout.SetBinding(VisualElement.IsVisibleProperty, "istag3");
                tagsLayout.Children.Add(tagsScroll);

                var detailsLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10)
                };
                // All four rows carry a visibility flag, including the address row, unlike the
                // new-job card where address, phone and tags always show.
                detailsLayout.Children.Add(CreateIconRow("iscity", "placeholder.png", "address"));
                detailsLayout.Children.Add(CreateIconRow("istag", "Tag.png", "tag"));
                detailsLayout.Children.Add(CreateIconRow("istag1", "compass.png", "tag1"));
                detailsLayout.Children.Add(CreateIconRow("istag2", "compass.png", "tag2"));
                detailsLayout.Children.Add(tagsLayout);

                // Takes the first Jobs in parentValues and reads its listrespdata field directly
                // instead of searching by name. The chain yields null if parentValues is null or
                // holds no Jobs instance.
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
                // The command comes from TaprespViewdetail on the response list's BindingContext,
                // the page view model, and the parameter below is the row item.
                viewDetailsButton.SetBinding(Button.CommandProperty,
                    new Binding("BindingContext.TaprespViewdetail", source: listView));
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
                bodyLayout.Children.Add(CreateSeparator());
                bodyLayout.Children.Add(footerLayout);

                var cardLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The order sets the visual stack from top to bottom: badge, contact block,
                // separator, then the body with details and footer.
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

                return new ContentView
                {
                    Content = cardFrame
                };
            }

            /// <summary>
            /// Same light grey one-unit line as the new-job divider; each call returns a fresh view
            /// because a view cannot appear twice in a tree.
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
            /// The visibility binding is set on the row, so the icon and the label hide together
            /// when the flag is false.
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
            /// Builds a rounded grey chip whose visibility comes from the path given first, with
            /// the label text from the second path.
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

        /// <summary>
        /// Builds one reason row for notintrtype. A tap anywhere on the row runs
        /// TapSelectnotintrested from the list's BindingContext, with the row item as the
        /// parameter.
        /// </summary>
        private ViewCell CreateNotInterestedCell()
        {
            var tapRecognizer = new TapGestureRecognizer();
            // Binds through notintrtype's BindingContext so the command resolves on the page view
            // model, not on the reason item.
            tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.TapSelectnotintrested", source: notintrtype));
            tapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var reasonLabel = new Label
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#333333")
            };
            object fontStyle;
            // The page's resources are tried first. Only if that fails, and an application exists,
            // is the application dictionary tried; the out value is null when both fail.
            if (!Resources.TryGetValue("FontRegular", out fontStyle) && Application.Current != null)
            {
                Application.Current.Resources.TryGetValue("FontRegular", out fontStyle);
            }
            // The "as" cast leaves the label without a style when the key is missing or holds
            // something other than a Style.
            reasonLabel.Style = fontStyle as Style;
            reasonLabel.SetBinding(Label.TextProperty, "notintrtext");

            var labelLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(2)
            };
            labelLayout.Children.Add(reasonLabel);

            var divider = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#E0E0E0"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var rowLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 5, 15, 10)
            };
            // The recognizer sits on the outer row, so taps on its padding and on the divider also
            // count as selecting the reason.
            rowLayout.GestureRecognizers.Add(tapRecognizer);
            rowLayout.Children.Add(labelLayout);
            rowLayout.Children.Add(divider);

            var frame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HasShadow = false,
                Content = rowLayout
            };

            return new ViewCell { View = frame };
        }
    }

}
