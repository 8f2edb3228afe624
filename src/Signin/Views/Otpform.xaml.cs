/*
 * Page that takes four sign-in values as constructor arguments, copies them into a new
 * Signinviewmodel and binds the page to that view model.
 */
using VelroMex;
using VelroMex.Signin.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Signin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Otpform : ContentPage
    {
        public Otpform(string otp, string mobileno, string code, string email)
        {
            InitializeComponent();

            var Signintasks = new Signinviewmodel();
            Signintasks.OTP = otp;
            Signintasks.Mobileno = mobileno;
            Signintasks.Selectcountry = code;
            Signintasks.Siginemail = email;

            // Data bindings on this page resolve against this view model, so they read the four
            // values set above.
            BindingContext = Signintasks;
        }
    }
}
