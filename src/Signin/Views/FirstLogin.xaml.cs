/*
 * Code-behind for a compiled XAML page that builds its controls, then binds them to a sign-in view
 * model.
 */
using VelroMex.Signin.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Signin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirstLogin : ContentPage
    {
        public FirstLogin()
        {
            InitializeComponent();

            // Each page instance creates its own new Signinviewmodel.
            BindingContext = new Signinviewmodel();
        }
    }
}
