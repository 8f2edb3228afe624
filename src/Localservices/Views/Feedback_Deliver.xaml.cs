/*
 * Collects follow-up details for one response and posts them through a Refit client. The
 * constructor takes a question id and shows one of three layouts: "3" for delivered date and
 * amount, "7" for free text, and "5" for a call-back date and time. The submit handler checks the
 * input for that id, fills in today's date when none was picked, and calls submitfeedback with the
 * id sent to the service ("15", "17" or "5"). Values pass between these methods through static
 * fields. After a successful post, Commonsettings.isfeedabck is set to "1" and three pages are
 * removed from the navigation stack.
 */
using System;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Feedback_Deliver : ContentPage
    {
        /// <summary>
        /// These fields are static, so values survive between instances of this page. The picked date
        /// is reset when the page is made, so a date picked on an earlier visit is not sent again.
        /// </summary>
        public static string service_delivered_date = "";
        public static string service_amt = "";
        public static string questionID = "";
        public static string ShareText = "";
        public static string nottime = "";
        IUserDialogs dialog = UserDialogs.Instance;
        /// <summary>
        /// Accepts a positive number that starts with a digit from 1 to 9, with an optional dot
        /// followed by at least one digit: "250" and "12.5" match, while "0.75", "12." and "1,000"
        /// do not.
        /// </summary>
        public string Dollarpattern = "^[1-9]\\d*(\\.\\d+)?$";
        /// <summary>
        /// Sent as is with the service call; the constructor always overwrites the default of 1.
        /// </summary>
        int respotype = 1;
        public Feedback_Deliver(string questionid,int resptype)
        {
            InitializeComponent();
            Title = "Service delivered details";

            //For IOS purpose setting the back button title
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetBackButtonTitle(this, "Back");
            }

            questionID = questionid;
            service_delivered_date = "";
            respotype = resptype;
            // Any other id leaves all three layouts at their XAML visibility.
            if (questionid=="3")
            {
                servicedeliverdetaillayout.IsVisible = true;
                textsharelayout.IsVisible = false;
                calllaterstack.IsVisible = false;
            }
            else if (questionid == "7")
            {
                textsharelayout.IsVisible = true;
                servicedeliverdetaillayout.IsVisible = false;
                calllaterstack.IsVisible = false;
            }
            else if (questionid == "5")
            {
                calllaterstack.IsVisible = true;
                textsharelayout.IsVisible = false;
                servicedeliverdetaillayout.IsVisible = false;
            }

            //To disable the selection in future date in servicedelivered date
            ServiceDeliveredDate.MaximumDate = DateTime.Now.Date;
            // The call-back picker is the opposite: it cannot go before today.
            calllaterDate.MinimumDate = DateTime.Now.Date;
        }

        //To picked the date
        void ServiceDeliver_date(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            (sender as DatePicker).Date = e.NewDate;
            // Stored as day, short month name and year, the same format the submit handler uses
            // for its default of today.
            service_delivered_date = e.NewDate.ToString("dd MMM yyyy");
        }

        //For validatin the entry,DP value is empty or not
        public bool validation()
        {
            bool status = true;
            if (string.IsNullOrEmpty(service_delivered_date))
            {
                dialog.Toast("Select service delivered date");
                return false;
            }
            return status;
        }

        public bool sharetxtvalidation()
        {
            bool status = true;
            // Copies the entry into the static ShareText that submitfeedback sends. A null entry
            // is turned into an empty string before the toast.
            ShareText = sharetext.Text;
            if (string.IsNullOrEmpty(ShareText))
            {
                sharetext.Text = "";
                dialog.Toast("Enter your text");
                return false;
            }
            return status;
        }

        void SUBMIT_Clicked(System.Object sender, System.EventArgs e)
        {
            // Read for every question but only used for id "5", where it becomes the time half of
            // the call-back value.
            nottime = time.Time.ToString();
            if (questionID == "3")
            {
                if (string.IsNullOrEmpty(service_delivered_date))
                {
                    service_delivered_date = DateTime.Today.ToString("dd MMM yyyy");
                }
                service_amt = servicedeliveramt.Text;
                // The values "-" and "." skip the regex and are submitted directly. submitfeedback
                // then blanks them, so the service receives an empty amount.
                if (service_amt != "" && service_amt != null && service_amt != "-" && service_amt != ".")
                {
                    // Amounts below 1 and text that is no plain number are rejected by clearing the
                    // entry and showing a red placeholder. Nothing is submitted in that case.
                    if(!Regex.IsMatch(service_amt, Dollarpattern))
                    {
                        servicedeliveramt.Text = "";
                        servicedeliveramt.Placeholder = "Enter service amount";
                        servicedeliveramt.PlaceholderColor = Color.Red;
                    }
                    else
                    {
                        submitfeedback("15");
                    }
                    
                }
                else
                {
                    submitfeedback("15");
                }
            }
            else if (questionID == "7" && sharetxtvalidation())
            {
                // The free-text question sends no date.
                service_delivered_date = "";
                submitfeedback("17");
            }
            // This is a separate if, but the ids "3", "7" and "5" exclude each other, so at most
            // one branch runs.
            if (questionID == "5")
            {
                if (string.IsNullOrEmpty(service_delivered_date))
                {
                    service_delivered_date = DateTime.Today.ToString("dd MMM yyyy");
                }
                submitfeedback("5");
            }
        }

        /// <summary>
        /// Callers do not wait for this async void method. Any exception is caught here, which only
        /// hides the loading dialog and leaves the page open.
        /// </summary>
        public async void submitfeedback(string quesid)
        {
            try
            {
                dialog.ShowLoading();
                string cltime = "";
                service_amt = servicedeliveramt.Text;

                if(string.IsNullOrEmpty(service_delivered_date))
                {
                    service_delivered_date = "";
                }
                // Empty or placeholder fields go to the service as empty strings, not null.
                if (string.IsNullOrEmpty(service_amt) || service_amt == "-" || service_amt == ".")
                {
                    service_amt = "";
                }
                if(string.IsNullOrEmpty(sharetext.Text))
                {
                    ShareText = "";
                }
                

                if (quesid=="5")
                {
                    // The result is the date in dd MMM yyyy form, a space, and then the TimeSpan
                    // text, for example 14:30:00.
                    cltime = service_delivered_date +" "+ nottime;
                }
                var result = await RestService.For<IHome>(Commonsettings.ServicesAPI).insertdelivereddetails(Commonsettings.Adid, ResponseDetail_VM.responseid, quesid, service_delivered_date, service_amt, ShareText,respotype,cltime);
                Commonsettings.isfeedabck = "1";
                dialog.HideLoading();
                // Removes the top three pages. This runs only after the post returns without an
                // exception, so on failure the user stays on this page.
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
            }
            catch (Exception ex)
            {
                dialog.HideLoading();
                ex.Message.ToString();
            }
        }
    }

}
