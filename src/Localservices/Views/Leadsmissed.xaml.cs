using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using VelroMex.Helpers;
using Rg.Plugins.Popup.Services;
using VelroMex.Pages;
using Newtonsoft.Json;
using VelroMex.Pages.Upgrades;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Missedjobs : ContentPage
    {
        public Missedjobs()
        {
            InitializeComponent();
            Title = "Missed Jobs";
            // "2" picks the missed leads list.
            BindingContext =new NewLeads_VM("2");
        }
        public async void Clickjobs()
        {
            await Navigation.PushAsync(new Jobs());
        }
        public async void Clickinprogress()
        {
            Filtersinfo fi = new Filtersinfo();
            // The in-progress filter spans every response from 01/01/2014 to today; todate uses
            // MM/dd/yyyy to match fromdate.
            fi.fromdate = "01/01/2014";
            fi.todate = DateTime.Now.ToString("MM/dd/yyyy");
            // Passing "-1" for bookmarked keeps it from narrowing the list to saved or unsaved
            // items.
            fi.bookmarked = "-1";
            fi.pageno = "1";
            fi.adid = Commonsettings.Adid;
            fi.guserid = Commonsettings.Userguserid;
            await Navigation.PushAsync(new Mailresponses(fi));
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
            await Navigation.PushAsync(new More());
        }

        private void Listdata_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection stops the tapped row from staying highlighted. Setting
            // SelectedItem to null raises ItemSelected again with a null item, so this handler
            // must stay free of work that needs a lead.
            listdata.SelectedItem = null;
        }
    }
}
