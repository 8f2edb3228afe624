/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoAccess : ContentPage
    {
        public NoAccess()
        {
            // Loads the XAML-defined content; without this call the page shows nothing.
            InitializeComponent();
        }
	}
}
