using System;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Callresponses : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares it: building a second page overwrites the response type
        /// that an earlier page uses when it reappears.
        /// </summary>
        static int resonstype;
        Filtersinfo postinfo = new Filtersinfo();
        public Callresponses(string adid, string respid, int resptype, Filtersinfo info)
        {
            InitializeComponent();
            resonstype = resptype;
            postinfo = info;
            Commonsettings._ls_resptype = 0;
            if (Device.RuntimePlatform == "iOS")
            {
                NavigationPage.SetBackButtonTitle(this, "Back"); 
            }
            Title = "Call response";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Commonsettings._ls_resptype = 0;
            // A new view model is built each time the page appears, so the list reloads after
            // returning from any page pushed from the footer. The adid comes from Commonsettings,
            // not from the constructor argument.
            BindingContext = new CallResponse_VM(Commonsettings.Adid, "",resonstype, postinfo);
            
        }

        public async void Clickjobs()
        {
            await Navigation.PushAsync(new Jobs());
        }

        public async void Clickmissedjobs()
        {
            await Navigation.PushAsync(new Missedjobs());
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

        void Listcallhistory_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            
            // Clearing the selection lets the same row be tapped again. The handler runs a second
            // time with a null item.
            listcallhistory.SelectedItem = null;

        }

        public async void Clickinprogress()
        {
            Filtersinfo sendinfo = new Filtersinfo();
            // The range runs from a fixed start to today, formatted month-first to match that
            // start.
            sendinfo.fromdate = "01/01/2014";
            sendinfo.todate = DateTime.Now.ToString("MM/dd/yyyy");
            // -1 with page 1 asks for the first page of email leads.
            sendinfo.bookmarked = "-1";
            sendinfo.pageno = "1";
            sendinfo.adid = Commonsettings.Adid;
            sendinfo.guserid = Commonsettings.Userguserid;
            await Navigation.PushAsync(new Mailresponses(sendinfo));
        }

    }
}
