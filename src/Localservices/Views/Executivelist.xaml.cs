using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelroMex.Localservices.ViewModels;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Executivelist : ContentPage
    {
        public Executivelist()
        {
            InitializeComponent();

            Title = "Executives management";

            if (Device.RuntimePlatform == "iOS")
            {
                NavigationPage.SetBackButtonTitle(this, "Back");
            }

            // "list" loads the executives and sets up the list, delete and add commands.
            BindingContext = new Executive_VM("list", "");
        }
    }
}
