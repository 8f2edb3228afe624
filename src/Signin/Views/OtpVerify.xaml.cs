/*
 * Shows OTP verification over a new Signinviewmodel holding the passed OTP, mobile number and
 * country code, and sends the back button to a fresh root MainPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Signin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtpVerify : ContentPage
    {
        public OtpVerify(string otp, string mobileno, string code)
        {
            InitializeComponent();
            var viewmodel = new Signin.ViewModels.Signinviewmodel();
            viewmodel.OTP = otp;
            viewmodel.Mobileno = mobileno;
            viewmodel.Selectcountry = code;
            BindingContext = viewmodel;

        }
        protected override bool OnBackButtonPressed()
        {
            // Replacing the MainPage drops the current navigation stack.
            Application.Current.MainPage = new NavigationPage(new MainPage());
            (Application.Current.MainPage as NavigationPage).BarBackgroundColor = Color.FromHex("#e30045");
            (Application.Current.MainPage as NavigationPage).BarTextColor = Color.White;
            // Returning true marks the press as handled, so default back navigation does not also
            // run.
            return true;
        }
    }
}
