/*
 * Builds a compiled XAML page titled "Edit Profile" whose bindings read from a new Edit_VM.
 */
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelroMex.Controls;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LS_Edit : ContentPage
    {
       public LS_Edit()
        {
            InitializeComponent();
            
            Title = "Edit Profile";
            // Each construction of the page creates its own separate Edit_VM instance.
            BindingContext = new Edit_VM();
        }
    }
}
