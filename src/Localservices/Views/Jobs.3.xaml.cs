using Xamarin.Forms;

namespace VelroMex.Localservices.Views
{
	public partial class Jobs : ContentPage
	{
        private sealed partial class bi
        {
            /// <summary>
            /// Builds one card as a ViewCell; every label and visibility flag is bound by path to
            /// the row item, so those property names on the item must match the strings used here.
            /// </summary>
            internal object LoadDataTemplate()
            {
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
                details.Children.Add(CreateRow("placeholder.png", CreateLabel("address", 13, Color.FromHex("#333333"), "FontRegular", LayoutOptions.StartAndExpand, LayoutOptions.Center)));
                details.Children.Add(CreateRow("PhoneGrey.png", CreateLabel("mobileno", 14, Color.FromHex("#3492FD"), "FontLabelBold", LayoutOptions.StartAndExpand, LayoutOptions.Center)));
                details.Children.Add(CreateRow("Tag.png", CreateLabel("leaftags", 13, Color.FromHex("#333333"), "FontRegular", LayoutOptions.StartAndExpand, LayoutOptions.Center)));

                StackLayout firstTagRow = CreateRow("compass.png", CreateLabel("tag1", 13, Color.FromHex("#333333"), "FontRegular", LayoutOptions.StartAndExpand, LayoutOptions.Center));
                // The row collapses when istag1 is false; the same applies to istag2, istag2budget
                // and istag3 below, each bound to its own flag.
                firstTagRow.SetBinding(VisualElement.IsVisibleProperty, "istag1");
                details.Children.Add(firstTagRow);

                StackLayout secondTagRow = CreateRow("compass.png", CreateLabel("tag2", 13, Color.FromHex("#333333"), "FontRegular", LayoutOptions.StartAndExpand, LayoutOptions.Center));
                secondTagRow.SetBinding(VisualElement.IsVisibleProperty, "istag2");
                details.Children.Add(secondTagRow);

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
                // Visibility of the budget row follows istag2budget, not a flag of its own name,
                // so budget and the second tag share that naming in the item.
                budgetRow.SetBinding(VisualElement.IsVisibleProperty, "istag2budget");
                details.Children.Add(budgetRow);

                StackLayout tagChips = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(0)
                };
                // Four fixed chip slots; each shows only when its own visible flag is true, and
                // the whole strip also hides when istag3 is false.
                tagChips.Children.Add(CreateTagChip("tag3one", "tag3onevisible"));
                tagChips.Children.Add(CreateTagChip("tag3two", "tag3twovisible"));
                tagChips.Children.Add(CreateTagChip("tag3three", "tag3threevisible"));
                tagChips.Children.Add(CreateTagChip("tag3four", "tag3fourvisible"));

                // Horizontal scrolling lets the four chips overflow the card width without
                // wrapping or clipping.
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
                tagSection.SetBinding(VisualElement.IsVisibleProperty, "istag3");
                details.Children.Add(tagSection);

                object listData = FindReference("listdata");
                Button notInterested = CreateButton("Not interested", "BindingContext.Tapnotintrested", listData, Color.FromHex("#666666"), Color.FromHex("#FFFFFF"), Color.FromHex("#E8E8E8"));
                Button viewDetails = CreateButton("View Details", "BindingContext.TapViewdetail", listData, Color.FromHex("#FFFFFF"), Color.FromHex("#03A497"), Color.FromHex("#03A497"));

                StackLayout buttons = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Children = { notInterested, viewDetails }
                };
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
            /// Text is bound before the style is applied; properties the style sets may override
            /// the size and colour passed in.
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
                label.Style = FindStyle(styleKey);
                return label;
            }

            /// <summary>
            /// Lays an icon out at a fixed 22 by 22, start-aligned, before the given content so
            /// rows line up regardless of text length.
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

            /// <summary>
            /// A one-unit line used both under the header and above the action bar.
            /// </summary>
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
            /// Chip text uses textPath and its visibility uses visiblePath, so a chip can hold text
            /// yet stay hidden.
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
                // The command is read through the list's BindingContext rather than the card's
                // own, so both buttons reach page-level commands while each row is bound to one
                // lead.
                button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: commandSource));
                // Binding "." passes the row's own binding context, the lead, as the parameter, so
                // the shared command knows which lead was tapped.
                button.SetBinding(Button.CommandParameterProperty, new Binding("."));
                button.Style = FindStyle("FontRegular");
                return button;
            }

            private Style FindStyle(string key)
            {
                object found;
                // Style lookup walks parentValues in order and stops at the first element whose
                // own Resources hold the key, so a nearer ancestor's style shadows an outer one;
                // only if no element has it does the application dictionary answer.
                foreach (object value in parentValues)
                {
                    VisualElement element = value as VisualElement;
                    if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out found))
                        return found as Style;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out found))
                    return found as Style;
                // With no match anywhere the caller gets null, which leaves the control on its
                // default style; the explicit FontSize and TextColor set beforehand still apply.
                return null;
            }

            private object FindReference(string name)
            {
                // Name lookup takes the first non-null hit across parentValues in order, so the
                // command source is the nearest "listdata" reachable from a parent's name scope;
                // non-bindable entries are skipped because only BindableObject carries a name
                // scope.
                foreach (object value in parentValues)
                {
                    BindableObject bindable = value as BindableObject;
                    if (bindable == null)
                        continue;
                    Xamarin.Forms.Internals.INameScope scope = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable);
                    object found = scope?.FindByName(name);
                    if (found != null)
                        return found;
                }
                // With no element named "listdata" this returns null, and the command bindings
                // then have no explicit source to resolve against.
                return null;
            }
        }
    }
}
