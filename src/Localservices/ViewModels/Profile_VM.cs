/*
 * A Xamarin.Forms view model for a profile screen that loads the signed-in user's contact details
 * from a web API and exposes them as bindable properties, along with tap commands for navigation,
 * login and logout. The constructor starts the profile request and then wires each command to a
 * handler. Each handler finds the page it acts on through GetCurrentPage, which reads the top of
 * the main page's navigation stack. Logout also changes the static user settings shared through
 * Commonsettings and replaces the application's main page.
 */
using Acr.UserDialogs;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using VelroMex.Signin.Views;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    public class Profile_VM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;


        private string _name;
        private string _businessname;
        private string _mobilenumber;
        private string _phonenumber;
        private string _profileimgurl;
        private string _streetname;

        private string _emailid;

        public Command Taponloginstack { get; set; }
        public Command Taponlogoutstack { get; set; }
        public Command Taponlistpage { get; set; }
        public Command Taponhome { get; set; }
        public Command Taponfavourite { get; set; }
        public Command Taparrow { get; set; }
        public Command Taponmore { get; set; }
        public Command ProfilepicTap { get; set; }

        /// <summary>
        /// A single shared dialog service, used for the loading indicator during the profile fetch
        /// and for the logout confirmation.
        /// </summary>
        IUserDialogs dialog = UserDialogs.Instance;
        /// <summary>
        /// Starts true, so the location is shown until a fetched profile turns out to have no
        /// street name.
        /// </summary>
        private bool _islocation = true;


        public string name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("name"); }
        }
        public string businessname
        {
            get { return _businessname; }
            set { _businessname = value; OnPropertyChanged("businessname"); }
        }
        public string mobilenumber
        {
            get { return _mobilenumber; }
            set { _mobilenumber = value; OnPropertyChanged("mobilenumber"); }
        }
        public string phonenumber
        {
            get { return _phonenumber; }
            set { _phonenumber = value; OnPropertyChanged("phonenumber"); }
        }
        public string profileimgurl
        {
            get { return _profileimgurl; }
            set { _profileimgurl = value; OnPropertyChanged("profileimgurl"); }
        }
        public string streetname
        {
            get { return _streetname; }
            set { _streetname = value; OnPropertyChanged("streetname"); }
        }
        public string emailid
        {
            get { return _emailid; }
            set { _emailid = value; OnPropertyChanged("emailid"); }
        }
        public bool islocation
        {
            get { return _islocation; }
            set { _islocation = value; OnPropertyChanged("islocation"); }
        }

        /// <summary>
        /// Gotoprofilepage is async void, so it runs up to its first pending await, showing the
        /// loading dialog and sending the request, before the commands below are assigned. The
        /// fields fill in later, when the response arrives.
        /// </summary>
        public Profile_VM()
        {
            Gotoprofilepage();
            Taponloginstack = new Command(Login);
            Taponlogoutstack = new Command(Logout);
            Taponhome = new Command(gotohomepage);
            Taponlistpage = new Command(Gotolistpage);
            Taponfavourite = new Command(Gotofavourites);
            Taparrow = new Command(Goback);
            Taponmore = new Command (Gotomore);
            ProfilepicTap = new Command(Gotoeditprofile);
        }
        /// <summary>
        /// Async void: a failed request or an empty ROW_DATA is caught here, which hides the loading
        /// dialog and leaves the profile fields unset.
        /// </summary>
        public async void Gotoprofilepage()
        {
            try
            {
                dialog.ShowLoading();
                // Refit builds a client for the IHome interface against the configured base URL,
                // and the profile is looked up by the stored user email. Only the first row of
                // ROW_DATA is read.
                var profileinfo = await RestService.For<IHome>(Commonsettings.ServicesAPI).Getprofileinfo(Commonsettings.UserEmail);
                name = profileinfo.ROW_DATA[0].contactname;
                mobilenumber = profileinfo.ROW_DATA[0].mobileno;
                emailid = profileinfo.ROW_DATA[0].email;
                streetname = profileinfo.ROW_DATA[0].streetname;
                profileimgurl = profileinfo.ROW_DATA[0].profileimgurl;
                // A street name that is null or empty hides the location. This class never sets
                // islocation back to true.
                if(streetname=="" || streetname == null)
                {
                    islocation = false;
                }
                dialog.HideLoading();
            }
            catch (Exception ex)
            {
                dialog.HideLoading();
            }
        }


        async void Gotomore()
        {
            await GetCurrentPage().Navigation.PushAsync(new More());
        }

        async void Login()
        {
            await GetCurrentPage().Navigation.PushModalAsync(new Login());
        }

        async void Logout()
        {
            // The confirmation is awaited before the named controls are looked up, so they come
            // from whichever page is on top once the user answers.
            var respone = await dialog.ConfirmAsync("Are you sure?", "Confirm", "Yes", "No");
            Page currentpage = GetCurrentPage();
            Label lblusr = currentpage.FindByName<Label>("lblusr");
            StackLayout loginstack = currentpage.FindByName<StackLayout>("loginstack");
            StackLayout logoutstack = currentpage.FindByName<StackLayout>("logoutstack");
            // On Yes, the four stored user values are cleared. The main page is then replaced with
            // a new NavigationPage rooted at FirstLogin, which drops the whole existing navigation
            // stack, and its bar colours are set.
            if (respone)
            {
                Commonsettings.UserEmail = "";
                Commonsettings.UserMobileno = "";
                Commonsettings.UserName = "";
                Commonsettings.UserPid = "";
                
                Application.Current.MainPage = new NavigationPage(new FirstLogin());
                ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("#e30045");
                ((NavigationPage)Application.Current.MainPage).BarTextColor = Color.White;
            }
            else
            {
                // On No, loginstack is hidden and logoutstack is shown on the current page.
                loginstack.IsVisible = false;
                logoutstack.IsVisible = true;
            }
        }

        public void gotohomepage()
        {
            // The returned task is not awaited, so the method returns before the pop finishes. The
            // same holds for the navigation methods below.
            GetCurrentPage().Navigation.PopToRootAsync();
        }
        public void Gotolistpage()
        {
            // Resets the static filter ID on Home_VM to 0 and the static sort value on Lead_VM to
            // "0" before the Jobs page is created.
            Home_VM.homepage_FilterID = 0;
            Lead_VM._sortdata = "0";
            GetCurrentPage().Navigation.PushAsync(new Jobs());
        }
        public void Gotofavourites()
        {
            GetCurrentPage().Navigation.PushAsync(new Saved());
        }
        public void Gotoeditprofile()
        {
            GetCurrentPage().Navigation.PushAsync(new LS_Edit());
        }
        public void Goback()
        {
            GetCurrentPage().Navigation.PopAsync();
        }
        /// <summary>
        /// The setters pass their names explicitly, so CallerMemberName only supplies a name when
        /// the method is called without an argument.
        /// </summary>
        void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public Page GetCurrentPage()
        {
            // Returns the last page in the main page's NavigationStack, or null if that stack is
            // empty. Modally pushed pages, such as Login, are kept on the separate modal stack and
            // are not returned here.
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
    }
}
