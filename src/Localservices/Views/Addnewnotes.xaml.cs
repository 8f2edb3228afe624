/*
 * A page for adding a note, with an optional reminder date and time, to a job request and posting
 * it to a remote service. Tapping the checkbox toggles RemindNotesID between 0 and 1 and shows or
 * hides the reminder fields. Add copies the picker values only while the reminder is on, then
 * validates, then calls addnewnotes through Refit. It closes the page when the first result row
 * reports "inserted success". Reset clears the inputs and turns the reminder off.
 */
using System;
using Acr.UserDialogs;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Addnewnotes : ContentPage
    {
        /// <summary>
        /// Reminder flag, 0 for off and 1 for on. It decides whether date and time are required and
        /// is sent as the last argument to addnewnotes.
        /// </summary>
        int RemindNotesID;
        public string adId;
        public string respId;
        public int Resptype;
        IUserDialogs Dialog = UserDialogs.Instance;
        /// <summary>
        /// notedate and nottime stay empty unless the reminder is on, so an empty date and time are
        /// posted for notes without a reminder.
        /// </summary>
        public string notedate = "";
        public string nottime = "";
        public Addnewnotes(string adid, string respid, int resptype)
        {
            try
            {
                InitializeComponent();
                adId = adid;
                respId = respid;
                Resptype = resptype;
                Title = "Add notes on this job request";
                // Stops the picker from offering a reminder date before today.
                date.MinimumDate = System.DateTime.Today;
                 remindervisible.IsVisible = false;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private void Reset_Clicked(object sender, EventArgs e)
        {
            Dialog.ShowLoading("");
            notestitle.Text = "";
            ADdescription.Text = "";
            notedate = "";
            nottime = "";
            checkbximg.Source = "CheckBoxUnChecked.png";
            RemindNotesID = 0;
            remindervisible.IsVisible = false;
            Dialog.HideLoading();
        }
        /// <summary>
        /// Checks title, description, then date and time (the last two only when the reminder is
        /// on). The first failure shows its toast and returns false, so only one message appears at
        /// a time.
        /// </summary>
        public bool validation()
        {
            bool IsValid = true;
            if (string.IsNullOrEmpty(notestitle.Text))
            {
                Dialog.Toast("Please enter title");
                IsValid = false;

                return false;
            }

            if (string.IsNullOrEmpty(ADdescription.Text))
            {
                Dialog.Toast("Please enter description");
                IsValid = false;
                return false;
            }
            if (RemindNotesID == 1)
            {
                if (string.IsNullOrEmpty(notedate))
                {
                    Dialog.Toast("Please select date");
                    IsValid = false;
                    return false;
                }

                if (string.IsNullOrEmpty(nottime))
                {
                    Dialog.Toast("Please select time");
                    IsValid = false;
                    return false;
                }
            }
            return IsValid;
        }

        private async void Add_Clicked(object sender, EventArgs e)
        { if (RemindNotesID == 1)
            {
                // The invariant culture keeps the month/day/year text the same whatever the
                // device's culture is.
                notedate = date.Date.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                // TimeSpan.ToString gives hours, minutes and seconds, for example "14:30:00".
                nottime = time.Time.ToString();
            }
          
            if (validation())
            {
                try
                {
                    Dialog.ShowLoading("");
                    var resp = await RestService.For<IResponseDetails>(Commonsettings.ServicesAPI).addnewnotes(adId, respId, Resptype, notestitle.Text, ADdescription.Text,notedate,nottime, RemindNotesID);
                    // Success depends only on the first row's text. Any other text leaves the page
                    // open with no message.
                    if (resp.ROW_DATA[0].resultinformation=="inserted success")
                    {
                        Dialog.Toast("Notes added successfully!");
                        await Navigation.PopAsync();
                    }
                    Dialog.HideLoading();
                }
                catch (Exception)
                { 
                }
                Dialog.HideLoading();
            }
        }

        private void Remind_Click(object sender, EventArgs e)
        {
            // Each tap flips the flag, so two taps return it to 0.
            if (RemindNotesID == 0) { checkbximg.Source = "CheckBoxChecked.png"; RemindNotesID = 1; }
            else { checkbximg.Source = "CheckBoxUnChecked.png"; RemindNotesID = 0; }
            if (RemindNotesID == 1)
                remindervisible.IsVisible = true;
            else
                remindervisible.IsVisible = false;
        }
    }
}
