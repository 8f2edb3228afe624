/*
 * Shows a call history page: the constructor stores the recording data and three identifiers, and
 * each time the page appears a new view model is built from them and bound. A tap gesture returns
 * to the previous page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallHistory : ContentPage
    {
        CallRecording_DATA DATA = new CallRecording_DATA();
        public string ADID = "";
        public string RESPID = "";
        public int RESPTYPE;
        public CallHistory(CallRecording_DATA data, string adid, string Respid, int resptype)
        {
            InitializeComponent();

            // Resets a shared static setting to 0 every time this page is constructed.
            Helpers.Commonsettings._ls_resptype = 0;
            DATA = data;
            ADID = adid;
            RESPID = Respid;
            RESPTYPE = resptype;
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetBackButtonTitle(this, "Back");
            }
        }
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.Navigation.PopAsync();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page rebuilds the view model from the
            // same stored values.
            this.BindingContext = new CallHistory_VM(DATA, ADID, RESPID, RESPTYPE);
        }
    }
}
