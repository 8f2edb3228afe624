using System;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace VelroMex.Localservices.Views
{
    public partial class Jobdetail : ContentPage
    {
        public Jobdetail(string adid,string wantedadid)
        {
            InitializeComponent();
            // The view model receives both identifiers unchanged; the page itself never inspects
            // or validates them.
            BindingContext = new JobDetail_VM(adid, wantedadid);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Each tap pushes a new Jobs page onto the navigation stack.
            Navigation.PushAsync(new Jobs());
        }
    }
}
