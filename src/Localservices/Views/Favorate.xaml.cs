/*
 * Xamarin.Forms page titled "Favourite" whose XAML bindings resolve against a Lead_VM constructed
 * with the string "favorite".
 */
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Favorate : ContentPage
    {
        public Favorate()
        {
            InitializeComponent();

            Title = "Favourite";
            // Set after InitializeComponent, so the bindings declared in XAML are re-evaluated
            // against this view model.
            BindingContext = new Lead_VM("favorite");
        }

        private void Listdata_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            
        }
    }
}
