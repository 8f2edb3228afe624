/*
 * Shows a profile page bound to a new Profile_VM, switching between login and logout panels by
 * whether a stored user email is set. The hardware back button is overridden: with a stored user
 * pid it pushes FirstLogin onto the main page's top page, otherwise it pops this page.
 */
using Rg.Plugins.Popup.Extensions;
using VelroMex.Helpers;
using VelroMex.Localservices.Views;
using VelroMex.Localservices.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LS_Profile : ContentPage
    {
        public LS_Profile()
		{
			InitializeComponent();

            BindingContext = new Profile_VM();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A null or empty email counts as signed out, so the label reads "Guest".
            if (Commonsettings.UserEmail != null && Commonsettings.UserEmail != "")
            {
                loginstack.IsVisible = false;
                logoutstack.IsVisible = true;
                lblusr.Text = Commonsettings.UserName;
            }
            else
            {
                loginstack.IsVisible = true;
                logoutstack.IsVisible = false;
                lblusr.Text = "Guest";
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Page currentpage = GetCurrentPage();
            if (!string.IsNullOrEmpty(Commonsettings.UserPid))
            {
                currentpage.Navigation.PushAsync(new Signin.Views.FirstLogin());
            }
            else
            {
                Navigation.PopAsync();
            }
            // Returning true marks the press as handled, so default back navigation never runs;
            // the push or pop above is not awaited.
            return true;
        }

        public Page GetCurrentPage()
        {
            // Reads the main page's stack rather than this page's Navigation; gives null when that
            // stack is empty.
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
    }
}
