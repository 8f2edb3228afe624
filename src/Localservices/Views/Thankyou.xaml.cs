/*
 * Code-behind for a thank-you page that loads its XAML; its close handler pops the top modal page
 * without awaiting, so the page fits being shown modally.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Thankyou : ContentPage
    {
        public Thankyou()
        {
            InitializeComponent();

        }
        private void Postsuccessclose(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
