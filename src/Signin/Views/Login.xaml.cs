namespace VelroMex.Signin.Views {
    using System.Linq;
    using Rg.Plugins.Popup.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Login : global::Xamarin.Forms.ContentPage {
        
        public Login() {
            this.InitializeComponent();
            // Each Login page gets its own view model, but pendinguser is static and so is shared
            // by every instance.
            this.BindingContext = new VelroMex.Signin.ViewModels.Signinviewmodel();
        }
        
        Page GetCurrentPage()
        {
            return Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
    }
}
