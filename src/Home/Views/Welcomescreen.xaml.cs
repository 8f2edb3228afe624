/*
 * Picks the app's first real page once the start screen is built. The constructor sets
 * App.isstartpage to "1", then shows the offline retry page modally or, when online, calls
 * StartTimer. StartTimer opens a notification target when App.notificationid is 1. Otherwise, if a
 * user email is saved, it makes the login-locking request and then sets Home as the root. With no
 * saved email it opens first sign-in.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using VelroMex.Signin.Interfaces;
using VelroMex.Signin.Models;
using VelroMex.Signin.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Home.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Welcomescreen : ContentPage
    {
        IUserDialogs dialog = UserDialogs.Instance;
        public Welcomescreen()
        {
            InitializeComponent();

            App.isstartpage = "1";
            if (CrossConnectivity.Current.IsConnected == false)
            {
                Navigation.PushModalAsync(new Nointernet());
            }
            else
            {
                // StartTimer is async void, so the constructor returns without waiting for it, and
                // any exception left uncaught inside it is not returned to this caller.
                StartTimer();
            }
            
        }

        public async void StartTimer()
        {
            // Awaiting here makes every step below run after the constructor has returned.
            await Task.Delay(5);

            if (App.notificationid == 1)
            {
               
                // The notification type picks the root page. "0" opens job detail for App.adid and
                // App.respid, "1" opens response detail with the fixed arguments "-1" and "1", and
                // any other value opens the job list.
                if (App.resptype == "0")
                {
                    Application.Current.MainPage = new NavigationPage(new Localservices.Views.Jobdetail(App.adid,App.respid));
                }
                else if(App.resptype == "1")
                {

                    Application.Current.MainPage = new NavigationPage(new ResponseDetail(App.adid, App.respid, "-1", "1"));
                }
                else
                {
                    

                    Application.Current.MainPage = new NavigationPage(new Jobs());
                }

                ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("#e30045");
                ((NavigationPage)Application.Current.MainPage).BarTextColor = Color.White;

            }
            else if (Commonsettings.UserEmail != "" && Commonsettings.UserEmail != null)
            {
                try
                {
                    var signinAPI = RestService.For<ISignin>(Commonsettings.LoginAPI);
                    // The result is ignored. Only whether the call throws decides between Home and
                    // the retry page.
                    await signinAPI.Loginlocking(Commonsettings.UserEmail, Commonsettings.UserDeviceId, Commonsettings.UserMobileOS);

                    Application.Current.MainPage = new NavigationPage(new Localservices.Views.Home(""));
                    ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("#e30045");
                    ((NavigationPage)Application.Current.MainPage).BarTextColor = Color.White;
                }
                catch (Exception)
                {
                    // The server did not answer: the retry page, as for an offline start.
                    await Navigation.PushModalAsync(new Nointernet());
                }

            }
            else
            {
                // This is pushed onto the current page's navigation stack rather than replacing
                // MainPage.
                await Navigation.PushAsync(new FirstLogin());
            }
            
        }
    }
}
