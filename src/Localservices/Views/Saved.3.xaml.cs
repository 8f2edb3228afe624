using Acr.UserDialogs;
using Plugin.Messaging;
using Rg.Plugins.Popup.Services;
using VelroMex.Helpers;
using VelroMex.Interface;
using VelroMex.Localservices.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Saved : ContentPage
    {
       
        public Saved()
        {
            
            // Must run before BindingContext is set so the XAML bindings exist to receive it.
            InitializeComponent();
            // A new view model is created each time the page is constructed, so saved-provider
            // state is never shared between page instances.
            MyVendorsListVm myvendor = new MyVendorsListVm();
            BindingContext = myvendor;
        }



    }
}
