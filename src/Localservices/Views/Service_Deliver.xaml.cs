/*
 * Shows a popup that collects a delivery date and an optional amount for a response, checks the
 * amount and posts both through a Refit client for IHome. It then closes itself and may open
 * another page, chosen by Commonsettings._ls_resptype. The date, amount and response id are static
 * fields, so every instance shares them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Refit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Service_Deliver : PopupPage
    {
        Acr.UserDialogs.IUserDialogs dialog = Acr.UserDialogs.UserDialogs.Instance;
        /// <summary>
        /// Needs a first digit from 1 to 9 and an optional decimal part, so "10.50" passes and "05"
        /// or "0.5" fail.
        /// </summary>
        public string Dollarpattern = @"^[1-9]\d*(\.\d+)?$";
        public static string service_delivered_date = "", service_amt = "",sRespid="";
        int resptpe = 1;
        Filtersinfo info = new Filtersinfo();
        public Service_Deliver(string respid, int resptype)
        {
            sRespid = respid;
            service_delivered_date = "";
            resptpe = resptype;
            InitializeComponent();
            // Capping the picker at today keeps future delivery dates from being chosen.
            ServiceDeliveredDate.MaximumDate = DateTime.Now.Date;
        }
        public Service_Deliver()
        {

        }
        private void ServiceDeliver_date(Object sender, DateChangedEventArgs e)
        {
            var dt = sender as DatePicker;
            dt.Date = e.NewDate;
            // The date stays empty until the picker changes, and SUBMIT_Clicked then uses today's
            // date in the same format.
            service_delivered_date = e.NewDate.ToString("dd MMM yyyy");
        }
        public bool validation()
        {
            bool flage = true;

            service_amt = servicedeliveramt.Text;
            // Empty text, null, a lone "-" or a lone "." skip the pattern check and count as
            // valid, and SUBMIT_Clicked sends them as an empty amount.
            if (service_amt != "" && service_amt != null && service_amt != "-" && service_amt != ".")
            {
                // Amounts below 1 and text that is no plain number are rejected, so 0.5 and 1.2.3
                // fail and 1 passes.
                if (!Regex.IsMatch(service_amt, Dollarpattern))
                {
                    // The field is cleared and its placeholder turns red to show the error.
                    servicedeliveramt.Text = "";
                    servicedeliveramt.Placeholder = "Enter service amount";
                    servicedeliveramt.PlaceholderColor = Color.Red;
                    flage = false;
                    return false;
                }
            }

            return flage;

        }
        async void SUBMIT_Clicked(System.Object sender, System.EventArgs e)
        {
            if (validation())
            {

                service_amt = servicedeliveramt.Text;

                if (string.IsNullOrEmpty(service_amt) || service_amt == "-" || service_amt == ".")
                {
                    service_amt = "";
                }
                if (string.IsNullOrEmpty(service_delivered_date))
                {
                    service_delivered_date = DateTime.Today.ToString("dd MMM yyyy");
                }
                string buyerrespid = "";
                // For types 1 and 2 the buyer id is "0" and sRespid is sent unchanged. Otherwise
                // the two values swap, and the static sRespid stays "0" afterwards.
                if ((Commonsettings._ls_resptype == 1) || (Commonsettings._ls_resptype == 2))
                {
                    buyerrespid = "0";
                }
                else
                {
                    buyerrespid = sRespid;
                    sRespid = "0";
                }

                await RestService.For<IHome>(Commonsettings.ServicesAPI).senddelivereddate(Commonsettings.Adid, sRespid, buyerrespid, service_delivered_date, service_amt, resptpe);
                // The popup closes only after the post returns, so an exception from the call
                // leaves it open.
                await Navigation.PopPopupAsync();
                if (Commonsettings._ls_resptype == 2)
                {
                    // Type 2 opens the response detail, type 0 opens the response list, and type 1
                    // opens no page.
                    await Navigation.PushAsync(new ResponseDetail(Commonsettings.Adid, sRespid, "-1", resptpe.ToString()));
                }
                else if (Commonsettings._ls_resptype == 0)
                {
                    await Navigation.PushAsync(new Callresponses(Commonsettings.Adid, "", 0, info));
                }
            }
        }
        void CANCEL_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PopPopupAsync();
        }
        private Page Getcurrentpage()
        {
            // Returns the top page of the main page's navigation stack, or null if the stack is
            // empty.
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();

        }
    }
}
