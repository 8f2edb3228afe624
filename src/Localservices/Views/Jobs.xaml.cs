using Acr.UserDialogs;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using ServicesAndHelpers;
using Newtonsoft.Json;
using System;
using VelroMex;
using LanlerixNRI.ViewModel;
using LanlerixNRI;
using VelroMex.Helpers;
using VelroMex.Localservices.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Jobs : ContentPage
    {
        public Jobs()
        {
            InitializeComponent();
            Title = "New Jobs";
        }

        /// <summary>
        /// These are async void handlers, so the caller cannot await them, and an exception thrown
        /// during navigation is not returned to it.
        /// </summary>
        public async void Clickinprogress()
        {
            Filtersinfo data = new Filtersinfo();
            data.fromdate = "01/01/2014";
            // Both dates use the MM/dd/yyyy pattern, so the range runs from the fixed start date
            // to today.
            data.todate = DateTime.Now.ToString("MM/dd/yyyy");
            data.bookmarked = "-1";
            data.adid = Commonsettings.Adid;
            data.pageno = "1";
            data.guserid = Commonsettings.Userguserid;
            await Navigation.PushAsync(new Mailresponses(data));
        }

        public async void Clickmissedjobs()
        {
            await Navigation.PushAsync(new Missedjobs());
        }

        protected override void OnAppearing()
        {
            // A fresh view model is made on every appearance, so the leads reload whenever the
            // user comes back to this page.
            BindingContext = new NewLeads_VM("0");
        }

        public async void Redirecttohome()
        {
           await Navigation.PushAsync(new Home(""));
        }

        public async void Clickedfavoritepage()
        {
           await Navigation.PushAsync(new Saved());
        }

        public async void Taponprofile()
        {
           await Navigation.PushAsync(new LS_Profile());
        }

        public async void Taponmore()
        {
             await Navigation.PushAsync(new Localservices.Views.More());
        }

        void Listdata_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection fires ItemSelected again with a null item. This handler only
            // resets the selection, so that second call does nothing, and the same row can be
            // tapped again.
            listdata.SelectedItem = null;
        }

    }

}
