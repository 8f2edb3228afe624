/*
 * Builds a page whose bindings run against a new sign-in view model seeded with the email the
 * caller passes in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelroMex.Signin.ViewModels;
using VelroMex.Signin.Models;
using Acr.UserDialogs;
using VelroMex.Helpers;
using Plugin.Connectivity;

namespace VelroMex.Signin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Mobileverify : ContentPage
    {
        public Mobileverify(string email)
        {
            InitializeComponent();
            var viewmodel = new Signinviewmodel();
            // The email is set before the binding context is assigned, so the first binding pass
            // already sees it.
            viewmodel.Siginemail = email;
            this.BindingContext = viewmodel;
        }
    }
}
