using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using VelroMex.Behaviors;
using VelroMex.Controls;
using VelroMex.Helpers;
using VelroMex.Localservices.Viewmodel;
using VelroMex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Addpermission : ContentPage
    {
        public Addpermission()
        {
            // This page has no separate layout file; the InitializeComponent below builds every
            // view in code.
            InitializeComponent();
        }

        /// <summary>
        /// Throws if the key is missing from the application resources or names something that
        /// isn't a Style.
        /// </summary>
        private static Style GetStyle(string key)
        {
            return (Style)Application.Current.Resources[key];
        }

        private static Label CreateCaption(string text, Thickness margin)
        {
            return new Label
            {
                Text = text,
                Style = GetStyle("FontRegular"),
                TextColor = Color.FromHex("#919191"),
                FontSize = 12,
                Margin = margin,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
        }

        private static Label CreateHeading(string text)
        {
            return new Label
            {
                Text = text,
                FontSize = 14,
                Style = GetStyle("FontRobotoBold"),
                TextColor = Color.FromHex("#212121"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
        }

        /// <summary>
        /// The negative top margin pulls the line up under the borderless entry so it reads as an
        /// underline.
        /// </summary>
        private static BoxView CreateEntryLine()
        {
            return new BoxView
            {
                BackgroundColor = Color.Gray,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -5, 0, 15)
            };
        }

        private static BoxView CreateSelectorLine()
        {
            return new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Gray,
                Margin = new Thickness(5, 0, 5, 0)
            };
        }

        private static Label CreateSelectedValue(string path)
        {
            var label = new Label
            {
                Style = GetStyle("FontRegular"),
                TextColor = Color.FromHex("#212121"),
                FontSize = 16,
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            // The binding path is resolved against the page's BindingContext, so it must match a
            // property on the view model.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        private static StackLayout CreateFieldLayout()
        {
            return new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 10)
            };
        }

        private static Frame CreateCard(Thickness margin)
        {
            return new Frame
            {
                CornerRadius = 4,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Margin = margin
            };
        }

        private static StackLayout CreateCardLayout()
        {
            return new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10)
            };
        }

        /// <summary>
        /// Each tap's command comes from the BindingContext via path, so nothing runs until that
        /// context is set.
        /// </summary>
        private static TapGestureRecognizer CreateTap(string path)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, path);
            return tap;
        }

        /// <summary>
        /// Builds a hidden full-screen overlay holding a fixed-height card with a title label; the
        /// caller adds its list under the title and returns the overlay for adding to the root.
        /// </summary>
        private ContentView CreatePopupOverlay(string overlayTapPath, string frameTapPath, string title, out StackLayout listLayout, out Frame popupFrame)
        {
            var overlay = new ContentView
            {
                BackgroundColor = Color.FromHex("#C0808080"),
                Padding = new Thickness(10, 0),
                IsVisible = false
            };
            // Proportional bounds of 0,0,1,1 with All flags make the overlay fill the whole root
            // layout.
            AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);
            // Tapping the dimmed area outside the card runs the command bound at overlayTapPath.
            overlay.GestureRecognizers.Add(CreateTap(overlayTapPath));

            popupFrame = new Frame
            {
                BackgroundColor = Color.White,
                CornerRadius = 4,
                Padding = new Thickness(10),
                HeightRequest = 300,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // The card has its own tap, bound to a separate command, so a tap on the card can be
            // handled apart from a tap on the overlay behind it.
            popupFrame.GestureRecognizers.Add(CreateTap(frameTapPath));

            listLayout = new StackLayout();
            listLayout.Children.Add(new Label
            {
                Style = GetStyle("FontRegular"),
                Text = title,
                TextColor = Color.Black,
                FontSize = 16,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5)
            });

            popupFrame.Content = listLayout;
            overlay.Content = popupFrame;
            return overlay;
        }

        /// <summary>
        /// Item taps reach the view model through a ListviewItemtap behavior bound to tapPath
        /// rather than through an event handler in this page.
        /// </summary>
        private static void SetupList(ListviewScrollbar list, string itemsPath, string tapPath)
        {
            list.HasUnevenRows = true;
            list.SeparatorVisibility = SeparatorVisibility.None;
            list.SetBinding(ListView.ItemsSourceProperty, itemsPath);
            var itemTap = new ListviewItemtap();
            itemTap.SetBinding(ListviewItemtap.CommandProperty, tapPath);
            list.Behaviors.Add(itemTap);
        }

        /// <summary>
        /// Builds the whole page in code. The root AbsoluteLayout stacks children in add order, so
        /// the scrolling form goes first, the submit bar over it, and the two popup overlays last
        /// so they cover everything when shown.
        /// </summary>
        private void InitializeComponent()
        {
            txtemail = new CustomEntry();
            lblph = new CustomEntry();
            lblbiz = CreateSelectedValue("business");
            lblrole = CreateSelectedValue("role");
            layoutinnercheckbox = new StackLayout();
            listdata = new ListviewScrollbar();
            bizlistdata = new ListviewScrollbar();

            var root = new AbsoluteLayout();

            var mainLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#ECF2F4"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            var scrollContent = new StackLayout
            {
                BackgroundColor = Color.FromHex("#ECF2F4"),
                Padding = new Thickness(0, 0, 0, 50)
            };

            var cardsLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10)
            };

            // Basic information
            var basicCard = CreateCard(new Thickness(0));
            var basicLayout = CreateCardLayout();
            basicLayout.Children.Add(CreateHeading("Basic Information"));

            var nameLayout = CreateFieldLayout();
            nameLayout.Children.Add(CreateCaption("Name", new Thickness(5, 0, 0, -10)));
            var nameEntry = new CustomEntry
            {
                HideBorder = true,
                NextView = txtemail,
                ReturnKeyType = ReturnKeyTypes.Next,
                PlaceholderColor = Color.FromHex("#C0C0C0"),
                Style = GetStyle("FontRegular"),
                TextColor = Color.FromHex("#212121"),
                FontSize = 16
            };
            nameEntry.SetBinding(Entry.TextProperty, "UName");
            nameLayout.Children.Add(nameEntry);
            nameLayout.Children.Add(CreateEntryLine());
            basicLayout.Children.Add(nameLayout);

            var emailLayout = CreateFieldLayout();
            emailLayout.Children.Add(CreateCaption("Email", new Thickness(5, 0, 0, -10)));
            txtemail.SetBinding(Entry.TextProperty, "UEmail");
            txtemail.HideBorder = true;
            txtemail.Keyboard = Keyboard.Email;
            txtemail.PlaceholderColor = Color.FromHex("#C0C0C0");
            txtemail.Style = GetStyle("FontRegular");
            txtemail.TextColor = Color.FromHex("#212121");
            txtemail.SetBinding(VisualElement.IsEnabledProperty, "Visible");
            txtemail.FontSize = 16;
            emailLayout.Children.Add(txtemail);
            emailLayout.Children.Add(CreateEntryLine());
            basicLayout.Children.Add(emailLayout);

            var mobileLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mobileLayout.Children.Add(CreateCaption("Mobile Number", new Thickness(5, 0, 0, 0)));
            var mobileRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var countryPicker = new CustomPicker
            {
                Title = "Select Country Code",
                Image = "ic_arrow_drop_down",
                HeightRequest = 32,
                HideBorder = true,
                WidthRequest = 70,
                Margin = new Thickness(0),
                TextColor = Color.FromHex("#212121")
            };
            countryPicker.SetBinding(Picker.SelectedItemProperty, "Selectcountry");
            countryPicker.Items.Add("+1");
            countryPicker.Items.Add("+91");
            mobileRow.Children.Add(countryPicker);

            lblph.VerticalOptions = LayoutOptions.CenterAndExpand;
            lblph.Keyboard = Keyboard.Numeric;
            lblph.HideBorder = true;
            lblph.ReturnKeyType = ReturnKeyTypes.Done;
            lblph.HorizontalOptions = LayoutOptions.FillAndExpand;
            lblph.SetBinding(Entry.TextProperty, "Mobileno");
            lblph.Placeholder = "98XXXXXX89";
            lblph.TextColor = Color.FromHex("#212121");
            lblph.PlaceholderColor = Color.FromHex("#C0C0C0");
            lblph.Behaviors.Add(new NumericInputValidator());
            lblph.Behaviors.Add(new MaxLengthValidator { MaxLength = 10 });
            mobileRow.Children.Add(lblph);
            mobileLayout.Children.Add(mobileRow);
            mobileLayout.Children.Add(CreateEntryLine());
            basicLayout.Children.Add(mobileLayout);

            basicCard.Content = basicLayout;
            cardsLayout.Children.Add(basicCard);

            // Business and role
            var businessCard = CreateCard(new Thickness(0, 10, 0, 0));
            var businessLayout = CreateCardLayout();
            businessLayout.Children.Add(CreateHeading("Business"));

            var assignBusinessLayout = CreateFieldLayout();
            assignBusinessLayout.GestureRecognizers.Add(CreateTap("Openbusiness"));
            assignBusinessLayout.Children.Add(CreateCaption("Assign Business", new Thickness(5, 0, 0, 0)));
            assignBusinessLayout.Children.Add(lblbiz);
            assignBusinessLayout.Children.Add(CreateSelectorLine());
            businessLayout.Children.Add(assignBusinessLayout);

            var roleLayout = CreateFieldLayout();
            roleLayout.GestureRecognizers.Add(CreateTap("Openroles"));
            roleLayout.Children.Add(CreateCaption("Role", new Thickness(5, 0, 0, 0)));
            roleLayout.Children.Add(lblrole);
            roleLayout.Children.Add(CreateSelectorLine());
            businessLayout.Children.Add(roleLayout);

            businessCard.Content = businessLayout;
            cardsLayout.Children.Add(businessCard);

            // Access rights
            var accessCard = CreateCard(new Thickness(0, 10, 0, 0));
            var accessLayout = CreateCardLayout();
            accessLayout.Children.Add(CreateHeading("Assign Access/Rights"));
            accessLayout.Children.Add(new Label
            {
                Text = "Provide access to following sections",
                FontSize = 12,
                Style = GetStyle("FontRegular"),
                TextColor = Color.FromHex("#919191"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            accessLayout.Children.Add(layoutinnercheckbox);
            accessCard.Content = accessLayout;
            cardsLayout.Children.Add(accessCard);

            scrollContent.Children.Add(cardsLayout);
            mainLayout.Children.Add(new ScrollView { Content = scrollContent });
            root.Children.Add(mainLayout);

            // Submit bar
            var submitLayout = new StackLayout
            {
                Margin = new Thickness(0, -10, 0, 0),
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(submitLayout, new Rectangle(0, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(submitLayout, AbsoluteLayoutFlags.All);
            var submitButton = new Button
            {
                Text = "Submit",
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#F99406"),
                BorderColor = Color.FromHex("#F99406"),
                BorderWidth = 1,
                BorderRadius = 4,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14
            };
            submitButton.SetBinding(Button.CommandProperty, "Tapaddpermission");
            submitLayout.Children.Add(submitButton);
            root.Children.Add(submitLayout);

            // Role popup
            StackLayout roleListLayout;
            Frame roleFrame;
            contentlayout = CreatePopupOverlay("ContentViewTap", "PopupContentTap", "Select Role", out roleListLayout, out roleFrame);
            SetupList(listdata, "roleslst", "Taprole");
            var roleTemplate = new DataTemplate();
            var roleTemplateLoader = new RoleItemTemplate();
            roleTemplateLoader.parentValues = new object[] { roleTemplate, listdata, roleListLayout, roleFrame, contentlayout, root, this };
            roleTemplateLoader.root = this;
            ((IDataTemplate)roleTemplate).LoadTemplate = roleTemplateLoader.LoadDataTemplate;
            listdata.ItemTemplate = roleTemplate;
            roleListLayout.Children.Add(listdata);
            root.Children.Add(contentlayout);

            // Business popup
            StackLayout businessListLayout;
            Frame businessFrame;
            bizcontentlayout = CreatePopupOverlay("bizContentViewTap", "PopupbizContentTap", "Select Business", out businessListLayout, out businessFrame);
            SetupList(bizlistdata, "bizlist", "Tapbusiness");
            var businessTemplate = new DataTemplate();
            var businessTemplateLoader = new BusinessItemTemplate();
            businessTemplateLoader.parentValues = new object[] { businessTemplate, bizlistdata, businessListLayout, businessFrame, bizcontentlayout, root, this };
            businessTemplateLoader.root = this;
            ((IDataTemplate)businessTemplate).LoadTemplate = businessTemplateLoader.LoadDataTemplate;
            bizlistdata.ItemTemplate = businessTemplate;
            businessListLayout.Children.Add(bizlistdata);
            root.Children.Add(bizcontentlayout);

            Content = root;
        }
    }
}
