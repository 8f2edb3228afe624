/*
 * Sets up the app at launch: it records the platform name in Commonsettings, sets device details
 * and opens a navigation stack rooted at the welcome screen. On start it subscribes to Firebase
 * push events. When a notification is opened, its payload is copied into public static fields and
 * a detail page is pushed onto whichever page is on top of the stack. Those static fields keep
 * their values after the handler returns.
 */
using System.Linq;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using VelroMex.Helpers;
using VelroMex.Home.Views;
using VelroMex.Localservices.ApiServices;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using usapp.bussiness;
using Xamarin.Forms;

namespace VelroMex
{
    public partial class App : Application
    {
        /// <summary>
        /// These hold the values from the last opened notification and are never cleared, so a key
        /// missing from a later payload keeps its earlier value.
        /// </summary>
        public static string adid="", resptype="", isstartpage="0",respid="";
        /// <summary>
        /// Reset to 0 each time a notification is opened, and set to 1 once a payload with more
        /// than one entry has been read.
        /// </summary>
        public static int notificationid = 0;
    public App()
        {
            InitializeComponent();

            if (Device.RuntimePlatform ==  "iOS")
            {
                Commonsettings.UserMobileOS = "iphone";
            }
            else if (Device.RuntimePlatform == "Android")
            {
                Commonsettings.UserMobileOS = "android";
            }

            DeviceInfo.SetDeviceDetails();

            // Wrapping the first page in a NavigationPage gives GetCurrentPage a stack to read.
            MainPage = new NavigationPage(new Welcomescreen());
        }

        protected override void OnStart()
        {
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {

            };

            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {

            };

            CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
            {
                notificationid = 0;
                Page currentPage = GetCurrentPage();

                // A payload with zero or one entry is not parsed, and the app returns to the root
                // page instead.
                if (p.Data.Count > 1)
                {
                    foreach (var data in p.Data)
                    {
                        if (data.Key == "adid")
                            adid = data.Value.ToString();
                        if (data.Key == "resptype")
                            resptype = data.Value.ToString();
                        if (data.Key == "respid")
                            respid = data.Value.ToString();
                    }
                    notificationid = 1;
                    // resptype "0" opens Jobdetail and "1" opens ResponseDetail with fixed "-1"
                    // and "1" arguments. Any other value opens the Jobs list.
                    if (resptype == "0")
                        currentPage.Navigation.PushAsync(new Localservices.Views.Jobdetail(adid, respid));
                    else if (resptype == "1")
                        currentPage.Navigation.PushAsync(new ResponseDetail(adid, respid, "-1", "1"));
                    else
                        currentPage.Navigation.PushAsync(new Jobs());
                }
                else
                    currentPage.Navigation.PopToRootAsync();



            };

        }

        public static Page GetCurrentPage()
        {
            // LastOrDefault returns the top page of the main navigation stack, or null if the
            // stack is empty.
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
