using Acr.UserDialogs;
using Plugin.Connectivity;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Views;
using VelroMex.Signin.Interfaces;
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
        /// Retry handler for the offline page; it does nothing while still offline, or when no user
        /// id is saved.
        /// </summary>
        public async void Gotohome(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected == true)
            {
                // The loading overlay is never hidden here; it is left showing when a user id is
                // missing.
                dialog.ShowLoading("", MaskType.None);
                // Both null and empty count as signed out.
                if (Commonsettings.UserPid != "" && Commonsettings.UserPid != null)
                {
                    var responsedetailsAPI = RestService.For<ISignin>(Commonsettings.LoginAPI);
                    // The returned value is not read; the lock call is made before home is shown.
                    var searchlist = await responsedetailsAPI.Loginlocking(Commonsettings.UserEmail, Commonsettings.UserDeviceId,Commonsettings.UserMobileOS);

                    // Replacing MainPage discards this modal page and the stack beneath it.
                    Application.Current.MainPage = new NavigationPage(new Localservices.Views.Home(""));
                    ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("#e30045");
                    ((NavigationPage)Application.Current.MainPage).BarTextColor = Color.White;
                }
            }
        }
    }
}
