using System;
using VelroMex.Localservices.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Mailresponses : ContentPage
    {
        Filtersinfo infodata = new Filtersinfo();
        public Mailresponses(Filtersinfo info)
        {
            InitializeComponent();
            infodata = info;
            Title = "Responses";
         
            // The shared response type is set to 1 before the view model is built, so code that
            // reads it sees this page's type.
            VelroMex.Helpers.Commonsettings._ls_resptype = 1;
            BindingContext = new ViewModels.Mailresponses_VM(info);

        }
        public async void Clickjobs()
        {
            await Navigation.PushAsync(new Views.Jobs());

        }
        public async void Clickmissedjobs()
        {
            await Navigation.PushAsync(new Views.Missedjobs());

        }
        private void Listdata_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection means tapping the same row again raises the event again.
            listdata.SelectedItem = null;
        }
        public async void Redirecttohome()
        {
            await Navigation.PushAsync(new Views.Home(""));

        }
        public async void Clickedfavoritepage()
        {
            await Navigation.PushAsync(new Views.Saved());

        }
        public async void Taponprofile()
        {
            await Navigation.PushAsync(new Views.LS_Profile());

        }
        public async void Taponmore()
        {
            await Navigation.PushAsync(new Views.More());

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Views.Callresponses(VelroMex.Helpers.Commonsettings.Adid,"",0,infodata));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The type is set again here because another page, such as the call responses page,
            // may have changed the shared value while this page was hidden.
            VelroMex.Helpers.Commonsettings._ls_resptype = 1;
            // A new view model is built on every appearance, so the list reloads each time the
            // page is shown.
            BindingContext = new ViewModels.Mailresponses_VM(infodata);
        }
    }
}
