// Tests of launch routing and sign-in (Welcomescreen, Nointernet, FirstLogin, Login, Mobileverify,
// Otpform, OtpVerify and Signinviewmodel) on the phone stand-in against the replacement server.
using System.Linq;
using Acr.UserDialogs;
using Plugin.Connectivity;
using VelroMex.Helpers;
using VelroMex.Home.Views;
using VelroMex.Signin.ViewModels;
using VelroMex.Signin.Views;
using Xamarin.Forms;
using Xunit;
using static VelroMex.Phone.Screen;

namespace VelroMex.Tests
{
    /// <summary>
    /// In the same collection as the other PhoneFixture classes, so it never runs in parallel with
    /// them.
    /// </summary>
    [Collection("phone")]
    public class SigninTests
    {
        readonly PhoneFixture phone;

        public SigninTests(PhoneFixture phone)
        {
            this.phone = phone;
            // Unlike SearchTests, no response type is set here; tests start from the reset state
            // alone.
            phone.Reset();
        }

        /// <summary>
        /// Screen is imported statically, so Tap and Type here are Screen's and return a problem
        /// text; null means the action went through, and Pump then lets the app finish it.
        /// </summary>
        void Do(string problem)
        {
            Assert.Null(problem);
            phone.Pump();
        }

        /// <summary>
        /// Read under a lock on Data, the object the other tests here lock to read server data; the
        /// key carries a "+1" prefix, so typing 5550001111 gives the code stored under
        /// "+15550001111", and the indexer throws if no code was sent.
        /// </summary>
        string Code(string number) { lock (phone.Server.Data) return phone.Server.Data.codes[number]; }

        static void AssertOnHome()
        {
            // Home must be the root of the NavigationPage that is MainPage, and the bar colour is
            // checked as well.
            var main = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.IsType<Localservices.Views.Home>(main.RootPage);
            Assert.Equal(Color.FromHex("#e30045"), main.BarBackgroundColor);
        }

        void SignIn(string email, string password)
        {
            // The first SIGN IN takes the email, and the second submits the password typed after
            // it.
            Do(Type("lblemail", email));
            Do(Tap("SIGN IN"));
            Do(Type("txtpass", password));
            Do(Tap("SIGN IN"));
        }

        [Fact]
        public void Signing_in_keeps_the_user_and_a_restart_lands_on_Home()
        {
            phone.StartApp();
            SignIn("dana@example.com", "plumber1");

            AssertOnHome();
            // Sign-in stores email, pid, name, mobile number and guserid in Commonsettings; the
            // restart below reads them and goes straight to Home.
            Assert.Equal(new[] { "dana@example.com", "101", "Dana Reyes", "5551234567", "9001" },
                new[] { Commonsettings.UserEmail, Commonsettings.UserPid, Commonsettings.UserName, Commonsettings.UserMobileno, Commonsettings.Userguserid });

            phone.StartApp();
            AssertOnHome();
        }

        [Fact]
        public void An_empty_id_and_a_wrong_password_are_refused_with_a_message()
        {
            phone.StartApp();
            Do(Tap("SIGN IN"));
            Assert.Contains("[toast] Please enter your email or mobile number", UserDialogs.Instance.TakeLog());
            // With no id, the page does not move on to the password step.
            Assert.False(((Signinviewmodel)phone.Page.BindingContext).ispass);

            SignIn("dana@example.com", "wrong");
            Assert.Contains("[toast] Invalid password", UserDialogs.Instance.TakeLog());
            Assert.IsType<FirstLogin>(phone.Page);
            // A refused password saves nothing: the stored email stays empty.
            Assert.Equal("", Commonsettings.UserEmail);
        }

        [Fact]
        public void Offline_start_shows_Nointernet_whose_retry_lands_on_Home_once_online()
        {
            // Email and pid are both set so the start counts as a saved login, and connectivity is
            // switched off before StartApp.
            Commonsettings.UserEmail = Commonsettings.UserPid = "dana@example.com";
            CrossConnectivity.Current.IsConnected = false;
            phone.StartApp();
            Assert.IsType<Nointernet>(phone.Page);

            Do(Tap("Retry"));
            // Retry while still offline stays on Nointernet.
            Assert.IsType<Nointernet>(phone.Page);

            CrossConnectivity.Current.IsConnected = true;
            Do(Tap("Retry"));
            AssertOnHome();
        }

        [Fact]
        public void Offline_start_without_a_login_shows_FirstLogin_on_retry_once_online()
        {
            CrossConnectivity.Current.IsConnected = false;
            phone.StartApp();

            CrossConnectivity.Current.IsConnected = true;
            Do(Tap("Retry"));
            Assert.IsType<FirstLogin>(phone.Page);
            // The retry leaves no loading indicator showing.
            Assert.False(UserDialogs.Instance.IsLoading);
        }

        [Fact]
        public void A_saved_login_with_the_server_down_shows_Nointernet_until_it_answers()
        {
            Commonsettings.UserEmail = Commonsettings.UserPid = "dana@example.com";
            phone.ServerDown(() =>
            {
                phone.StartApp();
                Assert.IsType<Nointernet>(phone.Page);

                Do(Tap("Retry"));
                Assert.IsType<Nointernet>(phone.Page);
                // A failed retry with the server down hides its loading indicator.
                Assert.False(UserDialogs.Instance.IsLoading);
            });
            Do(Tap("Retry"));
            AssertOnHome();
        }

        [Fact]
        public void A_number_on_record_is_verified_on_OtpVerify_and_a_wrong_code_is_refused()
        {
            phone.StartApp();
            SignIn("sam@example.com", "cleaner1");
            Assert.IsType<OtpVerify>(phone.Page);
            // Sam has a number on record, so sign-in stops at OtpVerify and stores no email until
            // the number is verified.
            Assert.Equal("", Commonsettings.UserEmail);

            Do(Type("xxxxxx", "0000"));
            Do(Tap("Submit"));
            Assert.Contains("[toast] Please enter the valid code", UserDialogs.Instance.TakeLog());

            // Changing the number and tapping Resend gets a code for the new number, which the
            // server stores under the +1 form.
            Do(Tap("Change your mobile number?"));
            Do(Type("lblph", "5550001111"));
            Do(Tap("Submit"));
            Do(Tap("Resend"));
            Do(Type("xxxxxx", Code("+15550001111")));
            Do(Tap("Submit"));

            AssertOnHome();
            Assert.Equal("sam@example.com", Commonsettings.UserEmail);
            Assert.Equal("5550001111", Commonsettings.UserMobileno);
            // The server records the number as verified, and the new number is saved on the phone.
            lock (phone.Server.Data) Assert.Equal("1", phone.Server.Data.FindUser("sam@example.com").mobileverified);
        }

        [Fact]
        public void Without_a_number_the_user_verifies_one_by_SMS()
        {
            phone.StartApp();
            SignIn("lee@example.com", "painter1");
            // Lee has no number, so sign-in goes to Mobileverify, and Use SMS opens Otpform.
            Assert.IsType<Mobileverify>(phone.Page);

            Do(Type("lblph", "5553334444"));
            Do(Tap("Use SMS"));
            Assert.IsType<Otpform>(phone.Page);
            Do(Type("xxxxxx", Code("+15553334444")));
            Do(Tap("Submit"));

            AssertOnHome();
            Assert.Equal("lee@example.com", Commonsettings.UserEmail);
        }

        [Fact]
        public void The_modal_Login_signs_in_skips_opens_sign_up_and_asks_for_the_password()
        {
            phone.StartApp();
            var navigation = Application.Current.MainPage.Navigation;

            // PushModalAsync is not awaited; Pump lets the modal finish opening before it is used.
            navigation.PushModalAsync(new Login());
            phone.Pump();
            Do(Type("Email ID", "dana@example.com"));
            Do(Tap("Forgot Password?"));
            Assert.Contains("[toast] Your password has been sent to dana@example.com", UserDialogs.Instance.TakeLog());
            Do(Tap("SKIP"));
            // SKIP closes the modal and leaves the page below it.
            Assert.Empty(navigation.ModalStack);

            navigation.PushModalAsync(new Login());
            phone.Pump();
            Do(Type("Email ID", "new@example.com"));
            Do(Tap("Don't Have An Account?"));
            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
            // The email typed on Login is passed on to sign-up as Siginemail.
            Assert.Equal("new@example.com", ((Signinviewmodel)Assert.IsType<Mobileverify>(phone.Page).BindingContext).Siginemail);

            Application.Current.MainPage.Navigation.PushModalAsync(new Login());
            phone.Pump();
            Do(Type("Email ID", "dana@example.com"));
            Do(Type("Password", "plumber1"));
            Do(Tap("SIGN IN"));
            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
            AssertOnHome();
        }

        [Fact]
        public void Sign_up_makes_an_account_for_a_new_email_and_refuses_a_registered_one()
        {
            phone.StartApp();
            // Both emails use the same number, so the test can show that the refused sign-up did
            // not change the registered user's number.
            foreach (var email in new[] { "dana@example.com", "new.user@example.com" })
            {
                Application.Current.MainPage.Navigation.PushModalAsync(new Login());
                phone.Pump();
                Do(Type("Email ID", email));
                Do(Tap("Don't Have An Account?"));
                Do(Type("lblph", "5556667777"));
                Do(Tap("Use SMS"));
                Do(Type("xxxxxx", Code("+15556667777")));
                Do(Tap("Submit"));
            }
            Assert.Contains("[toast] This email is already registered", UserDialogs.Instance.TakeLog());
            // The registered user keeps the number from the seeded data.
            lock (phone.Server.Data) Assert.Equal("5551234567", phone.Server.Data.FindUser("dana@example.com").mobileno);

            AssertOnHome();
            Assert.Equal("new.user@example.com", Commonsettings.UserEmail);
            lock (phone.Server.Data) Assert.Equal("5556667777", phone.Server.Data.FindUser("new.user@example.com").mobileno);
        }
    }
}
