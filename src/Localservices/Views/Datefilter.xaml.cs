/*
 * Shows a modal page bound to a Search_VM created in "filter" mode from the passed Filtersinfo,
 * and closes it when its tap gesture fires.
 */
using Rg.Plugins.Popup.Services;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Datefilter : ContentPage
    {
        public Datefilter(Filtersinfo info)
        {
            InitializeComponent();
            BindingContext = new Search_VM("filter", info);
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // This pops the modal stack, so it closes this page only when the page was shown with
            // PushModalAsync.
            Navigation.PopModalAsync();

        }

    }
}
