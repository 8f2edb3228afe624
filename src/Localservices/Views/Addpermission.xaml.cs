/*
 * Builds, in code, a form for adding or editing an executive, with name, email and mobile entries,
 * business and role selectors that open popup lists, a set of access-right check boxes filled from
 * the server, and a submit button. Almost every control is bound by path to the Executive_VM set
 * as binding context, so taps, list picks and submit all go to that view model's commands. The
 * constructor must call InitializeComponent before BindingLeaftypes, because the check boxes are
 * added to layoutinnercheckbox, which InitializeComponent creates. BindingLeaftypes also stores
 * the initially ticked role ids in Executive_VM's static Checkedvalues. Rows in the two popup
 * lists are built by nested loader classes that call back into the page.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Refit;
using VelroMex.Behaviors;
using VelroMex.Controls;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Addpermission : ContentPage
    {
        /// <summary>
        /// Public backing list; assigning it directly, as BindingLeaftypes does, raises no change
        /// notification, unlike the setter of permissionslst.
        /// </summary>
        public List<Permissions> _permissions { get; set; }
        /// <summary>
        /// Reads and writes the same list as _permissions, and raises PropertyChanged for
        /// permissionslst on every set.
        /// </summary>
        public List<Permissions> permissionslst 
        {
            get
            {
                return _permissions;
            }
            set
            {
                _permissions = value;
                OnPropertyChanged(nameof(permissionslst));
            }
        }
        /// <summary>
        /// Shared dialog service, used here only to show and hide the loading indicator around the
        /// permissions request.
        /// </summary>
        private IUserDialogs _Dialog = UserDialogs.Instance;
        /// <summary>
        /// These controls are created in InitializeComponent and also registered by name in the
        /// page's name scope.
        /// </summary>
        private CustomEntry txtemail, lblph;
        private Label lblbiz, lblrole;
        private StackLayout layoutinnercheckbox;
        private ContentView bizcontentlayout, contentlayout;
        private ListviewScrollbar bizlistdata, listdata;
        /// <summary>
        /// A null, empty or "0" userpermissionid means a new executive; any other value, such as
        /// "12", gives the title "Executive Management". roleids is a comma-separated list of
        /// rights to tick.
        /// </summary>
        public Addpermission(string userpermissionid, string roleids)
        {
            InitializeComponent();

            // The string == operator accepts null, so a null id passes the first two tests and is
            // then caught by the null test without throwing.
            if (userpermissionid != "" && userpermissionid != "0" && userpermissionid != null)
            {
                Title = "Executive Management";
            }
            else
            {
                Title = "Add New Executives";
            }

            // The back button title is set only when running on iOS.
            if (Device.RuntimePlatform == "iOS")
            {
                NavigationPage.SetBackButtonTitle(this, "Back");
            }
            // BindingLeaftypes is async void, so it runs only up to its first await before the
            // constructor goes on to set the binding context; the check boxes are added when the
            // response arrives.
            BindingLeaftypes(roleids);
            this.BindingContext = new Executive_VM("addlist", userpermissionid);
        }

        /// <summary>
        /// Fetches all permissions and adds one check box per permission to layoutinnercheckbox,
        /// ticking those whose roleid appears in roleids.
        /// </summary>
        public async void BindingLeaftypes(string roleids)
        {
            try
            {
                // Every path hides this indicator again, after the boxes are built or in the catch
                // block.
                _Dialog.ShowLoading("", null);
                // Refit generates the IExecutive client against the base address in
                // Commonsettings.ServicesAPI; ROW_DATA in the reply holds the permission rows.
                Permissionslist data = await RestService.For<IExecutive>(Commonsettings.ServicesAPI).Getpermissions();
                _permissions = data.ROW_DATA;
                // A null or empty reply builds no boxes and leaves Executive_VM's checked values
                // untouched.
                if (permissionslst!=null  && permissionslst.Count>0 )
                {
                    // The same null, empty and "0" rule applies to role ids. In those cases the
                    // else branch starts with no rights chosen and lists every role unticked.
                    if (roleids != "" && roleids != "0" && roleids != null)
                    {
                        // The view model starts with exactly the id string passed in, so its
                        // selection matches the boxes ticked below.
                        Executive_VM.Checkedvalues = roleids;
                        string[] sepratorids;
                        // Split does no trimming: "2,5" ticks the boxes for 2 and 5, but "2, 5"
                        // yields " 5", which matches no roleid.
                        sepratorids = roleids.Split(',');
                        // One box per permission, ticked when any of the ids names it.
                        foreach (var item in data.ROW_DATA)
                        {

                            CheckBox checkbox = new CheckBox
                            {
                                Title = item.comments,
                                Value = item.roleid.ToString(),
                                BorderImageSource = "CheckBoxUnChecked.png",
                                CheckedBackgroundImageSource = "CheckBoxUnChecked.png",
                                CheckmarkImageSource = "CheckBoxChecked.png"

                            };
                            layoutinnercheckbox.Children.Add(checkbox);
                            layoutinnercheckbox.Children.Add(checkbox);
                            // Ids are compared as text with roleid.ToString(); a repeated id only
                            // sets IsChecked to true again.
                            foreach (string item1 in sepratorids)
                            {
                                if (item.roleid.ToString() == item1)
                                {
                                    checkbox.IsChecked = true;
                                }
                            }
                        }                        
                    }
                    else
                    {
                        // With no ids given, both the checked ids and their text start empty.
                        Executive_VM.Checkedvalues = "";
                        Executive_VM.Checkedtext = "";
                        foreach (var item in data.ROW_DATA)
                        {

                            CheckBox checkboxx = new CheckBox
                            {
                                Title = item.comments,
                                Value = item.roleid.ToString(),
                                BorderImageSource = "CheckBoxUnChecked.png",
                                CheckedBackgroundImageSource = "CheckBoxUnChecked.png",
                                CheckmarkImageSource = "CheckBoxChecked.png"

                            };
                            layoutinnercheckbox.Children.Add(checkboxx);
                            layoutinnercheckbox.Children.Add(checkboxx);
                        }
                    }
                }
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Builds the layout only; it sets no binding context and fetches no permissions, so the
        /// bound fields and commands stay inactive.
        /// </summary>
        public Addpermission()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses the application resources indexer, which throws if the key is missing; FindStyle
        /// below returns null instead.
        /// </summary>
        private static Style GetStyle(string key)
        {
            return (Style)Application.Current.Resources[key];
        }

        /// <summary>
        /// The name and email captions pass a -10 bottom margin, which pulls the entry beneath
        /// closer to the caption.
        /// </summary>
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
        /// The -5 top margin tucks the line up under the entry, and the 15 bottom margin spaces the
        /// fields apart.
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

        /// <summary>
        /// Shows the bound text of the selected item; it is used with "business" and "role" for the
        /// two selector rows.
        /// </summary>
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
        /// The command path resolves against the inherited binding context, which is the
        /// Executive_VM.
        /// </summary>
        private static TapGestureRecognizer CreateTap(string path)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, path);
            return tap;
        }

        /// <summary>
        /// Returns a full-page translucent overlay that starts hidden, holding a white 300-high
        /// frame whose layout starts with the title. The caller adds its list to listLayout and
        /// shows or hides the overlay through the overlay and frame tap commands.
        /// </summary>
        private ContentView CreatePopupOverlay(string overlayTapPath, string frameTapPath, string title, out StackLayout listLayout, out Frame popupFrame)
        {
            var overlay = new ContentView
            {
                BackgroundColor = Color.FromHex("#C0808080"),
                Padding = new Thickness(10, 0),
                IsVisible = false
            };
            // Proportional bounds of (0,0,1,1) with all flags set make the overlay cover the whole
            // AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);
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
        /// Binds the list's rows to itemsPath and routes item taps through a ListviewItemtap
        /// behavior whose command is bound to tapPath.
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
        /// txtemail is created before the name entry so that the entry's NextView can point to it.
        /// Later children of root are drawn on top of earlier ones, so the submit bar and both
        /// popups sit above the scrolling form.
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

            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("lblbiz", lblbiz);
            ((INameScope)nameScope).RegisterName("lblrole", lblrole);
            ((INameScope)nameScope).RegisterName("bizcontentlayout", bizcontentlayout);
            ((INameScope)nameScope).RegisterName("bizlistdata", bizlistdata);
            ((INameScope)nameScope).RegisterName("contentlayout", contentlayout);
            ((INameScope)nameScope).RegisterName("listdata", listdata);
            ((INameScope)nameScope).RegisterName("txtemail", txtemail);
            ((INameScope)nameScope).RegisterName("lblph", lblph);
            // The name entry has no field of its own; registered as txtname to be found by name.
            ((INameScope)nameScope).RegisterName("txtname", nameEntry);
            Content = root;
        }

        // Item template for the role list: a tappable row with a check image and the role name.
        private DataTemplate CreateRoleItemTemplate()
        {
            // A row's binding context is its list item, so the tap command is read from
            // BindingContext.Taprole of listdata, which is the page's view model, and the
            // parameter "." passes the tapped item. Rows bind the item's checkimg and rolename.
            return new DataTemplate(() =>
            {
                var tapRole = new TapGestureRecognizer();
                tapRole.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Taprole", source: listdata));
                tapRole.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var checkImage = new Image
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start
                };
                checkImage.SetBinding(Image.SourceProperty, new Binding("checkimg"));

                var roleLabel = new Label
                {
                    Style = FindStyle("FontRegular"),
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.FromHex("#212121")
                };
                roleLabel.SetBinding(Label.TextProperty, new Binding("rolename"));

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(2)
                };
                rowLayout.GestureRecognizers.Add(tapRole);
                rowLayout.Children.Add(checkImage);
                rowLayout.Children.Add(roleLabel);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#E0E0E0"),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var outerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10, 5, 10, 10)
                };
                outerLayout.Children.Add(rowLayout);
                outerLayout.Children.Add(separator);

                var frame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HasShadow = false,
                    Content = outerLayout
                };

                return new ViewCell { View = frame };
            });
        }

        /// <summary>
        /// Looks in page resources first and then application resources, and returns null when the
        /// key is missing or the value is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
                return pageValue as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue as Style;

            return null;
        }

        /// <summary>
        /// Builds one cell for the business list, binding the item's image and title. Taps run
        /// Tapbusiness from bizlistdata's binding context, with the tapped item as the parameter.
        /// </summary>
        private ViewCell CreateBusinessCell()
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Tapbusiness", source: bizlistdata));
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

        /// <summary>
        /// Each LoadDataTemplate call builds a new DataTemplate and creates its content, so every
        /// role row gets its own fresh ViewCell.
        /// </summary>
        private sealed class RoleItemTemplate
        {
            internal object[] parentValues;
            internal Addpermission root;
            internal object LoadDataTemplate() => root.CreateRoleItemTemplate().CreateContent();
        }

        /// <summary>
        /// Returns a newly built ViewCell on each call, one for every business row the list
        /// creates.
        /// </summary>
        private sealed class BusinessItemTemplate
        {
            internal object[] parentValues;
            internal Addpermission root;
            internal object LoadDataTemplate() => root.CreateBusinessCell();
        }
    }
}
