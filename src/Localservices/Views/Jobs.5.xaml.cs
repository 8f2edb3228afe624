using VelroMex.CommonModules.Views;
using VelroMex.Constants;
using VelroMex.HelpersFolder;
using VelroMex.Localservices.ViewModels;
using VelroMex.Mobile.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Jobs : ContentPage
    {
        public Jobs()
        {
            InitializeComponent();
        }

        private ViewCell CreateNotInterestedCell()
        {
            var tapRecognizer = new TapGestureRecognizer();
            // Each row's BindingContext is its reason item, so the command is read from
            // notintrtype's BindingContext, not the row's own context.
            tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.TapSelectnotintrested", source: notintrtype));
            // "." passes the whole reason item to the command, not just its text.
            tapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var reasonLabel = new Label
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#333333")
            };
            object fontStyle;
            // Looks in page resources first and falls back to application resources;
            // Application.Current is checked because it can be null.
            if (!Resources.TryGetValue("FontRegular", out fontStyle) && Application.Current != null)
            {
                Application.Current.Resources.TryGetValue("FontRegular", out fontStyle);
            }
            // If neither lookup finds a Style, this sets null and the label keeps its default
            // look.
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
            // The tap is on the whole padded row, so a tap on the padding or the divider also
            // counts.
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
