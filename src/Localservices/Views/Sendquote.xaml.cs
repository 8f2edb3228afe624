/*
 * Modal page whose bindings come from a JobDetail_VM built from the two ids it receives; its back
 * button handler closes it.
 */
using System;
using Plugin.Messaging;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sendquote : ContentPage
    {
        public Sendquote(string adid, string wantedadid)
        {
            InitializeComponent();
            BindingContext = new JobDetail_VM(adid, wantedadid, "");
        }

        public async void BackbtncommandmodalClick(object sender, EventArgs e)
        {
            // Pops the topmost modal page off the main page's modal navigation stack.
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

    }
}
