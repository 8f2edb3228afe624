using Acr.UserDialogs;
using Plugin.Connectivity;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Views;
using VelroMex.Signin.Interfaces;
using VelroMex.Signin.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Home.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Nointernet : ContentPage
    {
        IUserDialogs dialog = UserDialogs.Instance;

        public Nointernet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Retry handler for the offline page; it does nothing while still offline. With no user id
        /// saved it opens sign-in; when the lock request fails it stays on this page.
        /// </summary>
        public async void Gotohome(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected == true)
            {
                dialog.ShowLoading("", MaskType.None);
                try
                {
                    // Both null and empty count as signed out.
                    if (Commonsettings.UserPid != "" && Commonsettings.UserPid != null)
                    {
                        var signinAPI = RestService.For<ISignin>(Commonsettings.LoginAPI);
                        // The returned value is not read; the lock call is made before home is shown.
                        await signinAPI.Loginlocking(Commonsettings.UserEmail, Commonsettings.UserDeviceId,Commonsettings.UserMobileOS);
                        dialog.HideLoading();

                        // Replacing MainPage discards this modal page and the stack beneath it.
                        Application.Current.MainPage = new NavigationPage(new Localservices.Views.Home(""));
                        ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("#e30045");
                        ((NavigationPage)Application.Current.MainPage).BarTextColor = Color.White;
                    }
                    else
                    {
                        // First sign-in, over the start screen as Welcomescreen opens it when online.
                        dialog.HideLoading();
                        await Navigation.PopModalAsync();
                        await Application.Current.MainPage.Navigation.PushAsync(new FirstLogin());
                    }
                }
                catch (Exception)
                {
                    dialog.HideLoading();
                }
            }
        }
    }
}
