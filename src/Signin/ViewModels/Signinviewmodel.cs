/*
 * Runs sign-in, sign-up, the SMS code check of a mobile number and the forgot-password request,
 * through bindable properties and commands. A sign-in sends the credentials to the ISignin Refit
 * client. If the account's number is unverified, the user is held in the static pendinguser, a
 * code is requested and a verification page is pushed; otherwise the user's fields go into
 * Commonsettings and Home becomes the main page. Because pendinguser is static, it outlives any
 * single instance of this view model: VerifyOtp signs up when it is null and verifies when it is
 * set, then clears it.
 */
using Acr.UserDialogs;
using Refit;
using VelroMex.Helpers;
using VelroMex.Signin.Interfaces;
using VelroMex.Signin.Models;
using VelroMex.Signin.Views;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VelroMex.Signin.ViewModels
{
    /// <summary>
    /// Sign-in, sign-up, the SMS check of the mobile number and the forgot-password request, for the pages
    /// FirstLogin, Login, Mobileverify, Otpform and OtpVerify.
    /// </summary>
    public class Signinviewmodel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        // The signed-in user whose mobile number is still to be verified; saved once the code is confirmed.
        static Logindetails pendinguser;

        private string _uemail;
        private string _password;
        private bool _ispass;
        private string _otptext;
        private string _mobileno;
        /// <summary>
        /// Default country code. SendOtp, ResendOtp and VerifyOtp send it with Mobileno until the
        /// page binds another value.
        /// </summary>
        private string _selectcountry = "+1";
        /// <summary>
        /// StackVisible and Visible switch between the code panel and the number-entry panel.
        /// Openmobileno flips them one way, and a successful SendOtp flips them back.
        /// </summary>
        private bool _stackvisible = true;
        private bool _visible;

        /// <summary>
        /// The code the server returned. VerifyOtp compares OTPText with it on the device before
        /// calling the server; while it is null, any typed code fails with a toast.
        /// </summary>
        public string OTP { get; set; }
        /// <summary>
        /// When set, it takes precedence over pendinguser's email in SendOtp and VerifyOtp.
        /// </summary>
        public string Siginemail { get; set; }

        public Command firstsignincommand { get; set; }
        public Command signincommand { get; set; }
        public Command openforgotpass { get; set; }
        public Command opensignup { get; set; }
        public Command skipcommand { get; set; }
        public Command SendOtpcommand { get; set; }
        public Command ResendOtpcommand { get; set; }
        public Command BizOtpcommand { get; set; }
        public Command Otpcommand { get; set; }
        public Command Openmobilenocommand { get; set; }
        public Command Editphnocommand { get; set; }

        IUserDialogs _Dialog = UserDialogs.Instance;

        public string UEmail
        {
            get { return _uemail; }
            set { _uemail = value; OnPropertyChanged("UEmail"); }
        }
        public string Password
        {
            get { return _password; }
            set { _password = value; OnPropertyChanged("Password"); }
        }
        public bool ispass
        {
            get { return _ispass; }
            set { _ispass = value; OnPropertyChanged("ispass"); }
        }
        public string OTPText
        {
            get { return _otptext; }
            set { _otptext = value; OnPropertyChanged("OTPText"); }
        }
        public string Mobileno
        {
            get { return _mobileno; }
            set { _mobileno = value; OnPropertyChanged("Mobileno"); }
        }
        public string Selectcountry
        {
            get { return _selectcountry; }
            set { _selectcountry = value; OnPropertyChanged("Selectcountry"); }
        }
        public bool StackVisible
        {
            get { return _stackvisible; }
            set { _stackvisible = value; OnPropertyChanged("StackVisible"); }
        }
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; OnPropertyChanged("Visible"); }
        }

        public Signinviewmodel()
        {
            firstsignincommand = new Command(Firstsignin);
            signincommand = new Command(UserLogin);
            openforgotpass = new Command(Forgotpassword);
            opensignup = new Command(Gotosignup);
            skipcommand = new Command(Skip);
            SendOtpcommand = new Command(SendOtp);
            ResendOtpcommand = new Command(ResendOtp);
            // BizOtpcommand and Otpcommand both run VerifyOtp, and Editphnocommand runs the same
            // SendOtp as SendOtpcommand.
            BizOtpcommand = new Command(VerifyOtp);
            Otpcommand = new Command(VerifyOtp);
            Openmobilenocommand = new Command(Openmobileno);
            Editphnocommand = new Command(SendOtp);
        }

        /// <summary>
        /// First the email or mobile number, then the password field shows; with it shown, signs in.
        /// </summary>
        void Firstsignin()
        {
            if (string.IsNullOrEmpty(UEmail))
            {
                _Dialog.Toast("Please enter your email or mobile number");
                return;
            }
            // The first tap with an email only reveals the password field. The next tap calls
            // UserLogin with whatever Password holds, even if it is empty.
            if (!ispass)
                ispass = true;
            else
                UserLogin();
        }

        async void UserLogin()
        {
            // Each path hides the loading indicator, including the catch, which swallows the
            // exception without a message.
            _Dialog.ShowLoading("");
            try
            {
                var login = new Models.Login { useremail = UEmail, password = Password, deviceid = Commonsettings.UserDeviceId, devicename = Commonsettings.UserMobileOS };
                var user = await RestService.For<ISignin>(Commonsettings.LoginAPI).LanlerixLogin(login);
                _Dialog.HideLoading();
                // Any resultinformation other than "success" is shown as the toast text itself,
                // and nothing navigates.
                if (user.resultinformation != "success")
                {
                    _Dialog.Toast(user.resultinformation);
                    return;
                }
                // The Login modal is popped first, so the next push lands on the main page's own
                // navigation stack.
                await CloseModal();
                // With mobileverified "0" the user is not signed in yet. With no number on file,
                // they enter one on Mobileverify; otherwise a code is sent to the stored number
                // and OtpVerify opens with it.
                if (user.mobileverified == "0")
                {
                    pendinguser = user;
                    if (string.IsNullOrEmpty(user.mobileno))
                        await Application.Current.MainPage.Navigation.PushAsync(new Mobileverify(user.useremail));
                    else
                    {
                        var otp = await RestService.For<ISignin>(Commonsettings.LoginAPI).Editphno(user.mobileno, user.countrycode, Commonsettings.UserDeviceId, user.useremail);
                        await Application.Current.MainPage.Navigation.PushAsync(new OtpVerify(otp.otp, user.mobileno, user.countrycode));
                    }
                }
                else
                    Signedin(user);
            }
            catch (Exception)
            {
                _Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Sends a code to Mobileno: from Mobileverify it opens Otpform, on OtpVerify it shows the code panel again.
        /// </summary>
        async void SendOtp()
        {
            _Dialog.ShowLoading("");
            try
            {
                // With neither Siginemail nor a pending user, email is null and is sent as null.
                var email = Siginemail ?? pendinguser?.useremail;
                var result = await RestService.For<ISignin>(Commonsettings.LoginAPI).Editphno(Mobileno, Selectcountry, Commonsettings.UserDeviceId, email);
                _Dialog.HideLoading();
                if (result.resultinformation != "success")
                {
                    _Dialog.Toast(result.resultinformation);
                    return;
                }
                // Visible is true when the number-edit panel opened by Openmobileno is showing.
                // The new code then replaces OTP and the code panel returns; otherwise Otpform
                // opens with the code.
                if (Visible)
                {
                    OTP = result.otp;
                    Visible = false;
                    StackVisible = true;
                }
                else
                    await Application.Current.MainPage.Navigation.PushAsync(new Otpform(result.otp, Mobileno, Selectcountry, email));
            }
            catch (Exception)
            {
                _Dialog.HideLoading();
            }
        }

        async void ResendOtp()
        {
            try
            {
                // Replacing OTP means only the newest code passes the check in VerifyOtp.
                var result = await RestService.For<ISignin>(Commonsettings.LoginAPI).Resendotp(Mobileno, Selectcountry);
                OTP = result.otp;
                _Dialog.Toast("A new code has been sent to " + Selectcountry + " " + Mobileno);
            }
            catch (Exception)
            {
                _Dialog.HideLoading();
            }
        }

        async void VerifyOtp()
        {
            // For example, with OTP "4821", typing "4821" goes on to the server, while "" or
            // "4812" stops here with a toast.
            if (string.IsNullOrEmpty(OTPText) || OTPText != OTP)
            {
                _Dialog.Toast("Please enter the valid code");
                return;
            }
            _Dialog.ShowLoading("");
            try
            {
                var email = Siginemail ?? pendinguser?.useremail;
                var verify = new signup { mobileno = Mobileno, countrycode = Selectcountry, email = email, deviceid = Commonsettings.UserDeviceId, otp = OTPText };
                // With no sign-in waiting for its code (Otpform from "Don't Have An Account?"), the code makes the account.
                var signin = RestService.For<ISignin>(Commonsettings.LoginAPI);
                var result = pendinguser == null ? await signin.Lanlerixsignup(verify) : await signin.Verifyotp(verify);
                _Dialog.HideLoading();
                if (result.resultinformation != "success")
                {
                    _Dialog.Toast(result.resultinformation);
                    return;
                }
                // A sign-up has no Logindetails yet, so a new one carries only email and number;
                // pid, username and the other fields reach Commonsettings as null.
                var user = pendinguser ?? new Logindetails { useremail = email };
                user.mobileno = Mobileno;
                // Cleared before Signedin, so a later flow does not pick up this user as pending.
                pendinguser = null;
                Signedin(user);
            }
            catch (Exception)
            {
                _Dialog.HideLoading();
            }
        }

        void Openmobileno()
        {
            StackVisible = false;
            Visible = true;
        }

        async void Forgotpassword()
        {
            try
            {
                // UEmail is sent as is, even when empty, and the server's output text is toasted
                // whatever it says.
                var result = await RestService.For<ISignin>(Commonsettings.LoginAPI).Getpassword(UEmail);
                _Dialog.Toast(result.output);
            }
            catch (Exception)
            {
                _Dialog.HideLoading();
            }
        }

        async void Gotosignup()
        {
            // Clearing the pending user makes the code entered after Mobileverify create an
            // account instead of verifying a sign-in.
            pendinguser = null;
            await CloseModal();
            await Application.Current.MainPage.Navigation.PushAsync(new Mobileverify(UEmail));
        }

        async void Skip()
        {
            await CloseModal();
        }

        static async Task CloseModal()
        {
            // Pops only when the top modal is the Login page, so calling it with no such modal
            // open does nothing.
            if (Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is Views.Login)
                await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Keeps the signed-in user's fields and lands on Home, as Welcomescreen does for a saved login.
        /// </summary>
        static void Signedin(Logindetails user)
        {
            Commonsettings.UserEmail = user.useremail;
            Commonsettings.UserPid = user.pid;
            Commonsettings.UserName = user.username;
            Commonsettings.UserMobileno = user.mobileno;
            Commonsettings.Userguserid = user.guserid;
            Commonsettings.ExecEmail = user.execemail;

            // Replacing MainPage discards the earlier navigation and modal pages, so Back cannot
            // return to the sign-in pages.
            Application.Current.MainPage = new NavigationPage(new Localservices.Views.Home(""));
            ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("#e30045");
            ((NavigationPage)Application.Current.MainPage).BarTextColor = Color.White;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The setters pass their property names as literals, and a binding updates only when
            // its path matches the name exactly.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
