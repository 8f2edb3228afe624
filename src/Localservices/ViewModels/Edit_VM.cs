/*
 * Holds the signed-in user's name, email and mobile number for an edit page, seeded from
 * Commonsettings, and writes them back when the Applychange command runs. Applychanges calls
 * validation, which checks the name, then the email, then the phone. On the first failure it finds
 * the matching Entry on the page at the top of the navigation stack, focuses it, clears it and
 * shows a red placeholder. Only when every check passes are the three values stored in
 * Commonsettings and the current page popped. Validationsnewphone runs the same phone checks
 * against another Entry, and both phone paths share CheckValidPhone.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    public class Edit_VM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        IUserDialogs dialog = UserDialogs.Instance;
        public Command Applychange { get; set; }
        /// <summary>
        /// A name must be one or more ASCII letters, digits or spaces; an empty name fails because
        /// of the + quantifier.
        /// </summary>
        string Namepattern = "^[0-9A-Za-z ]+$";
        string Emailpattern = @"^[\W]*([\w+\-.%]+@[\w\-.]+\.[A-Za-z] {2,4}[\W]*,{1}[\W]*)*([\w+\-.%]+@[\w\-.]+\.[A-Za-z]{2,4})[\W]*$";
        /// <summary>
        /// Each backing field is read from Commonsettings when the instance is built, so the
        /// properties hold the stored values even before GotoEditpg runs.
        /// </summary>
        private string _emailid = Commonsettings.UserEmail;
        public string emailid
        {
            get { return _emailid; }
            set
            {
                _emailid = value;
                OnPropertyChanged("emailid");
            }
        }
        private string _name = Commonsettings.UserName;
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("name");
            }
        }
        private string _mobilenumber = Commonsettings.UserMobileno;
        public string mobilenumber
        {
            get { return _mobilenumber; }
            set
            {
                _mobilenumber = value;
                OnPropertyChanged("mobilenumber");
            }
        }

        public Edit_VM()
        {
            // GotoEditpg runs before the command is created, so the fields are refreshed from
            // Commonsettings while the loading dialog is shown during construction.
            GotoEditpg();
            Applychange = new Command(Applychanges);
        }
        public void GotoEditpg()
        {
            dialog.ShowLoading();
            // When offline, the three fields keep the values their initializers read from
            // Commonsettings.
            if (CrossConnectivity.Current.IsConnected)
            {
                name = Commonsettings.UserName;
                emailid = Commonsettings.UserEmail;
                mobilenumber = Commonsettings.UserMobileno;
            }
            else
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    GotoEditpg();
                }
            }
            dialog.HideLoading();
        }
        /// <summary>
        /// Returns true only when all six checks pass, in the order name, email present, email
        /// pattern, phone present, phone length, phone digits. The first failure returns false at
        /// once, so only one Entry is marked per call. Each failure path needs the top page to hold
        /// an Entry under the name it looks up, and name and emailid must be non-null for
        /// Regex.IsMatch.
        /// </summary>
        public bool validation()
        {
            bool validate = true;
            Page page = GetCurrentPage();
            if (!Regex.IsMatch(name, Namepattern))
            {
                Entry nameentry = ((Entry)page.FindByName("contactname"));
                nameentry.Focus();
                // Clearing the text lets the red placeholder show in place of the rejected value.
                nameentry.Text = "";
                nameentry.Placeholder = "Please enter a valid name";
                nameentry.PlaceholderColor = Color.Red;
                return false;
            }

            if (string.IsNullOrEmpty(emailid))
            {
                Entry emailentry = ((Entry)page.FindByName("contactemail")); 
                emailentry.Focus();
                emailentry.Text = "";
                emailentry.Placeholder = "Please enter your email";
                emailentry.PlaceholderColor = Color.Red;
                return false;
            }

            if (!Regex.IsMatch(emailid, Emailpattern))
            {
                Entry emailentry = ((Entry)page.FindByName("contactemail"));
                emailentry.Focus();
                emailentry.Text = "";
                emailentry.Placeholder = "Please enter a valid email id";
                emailentry.PlaceholderColor = Color.Red;
                return false;
            }

            if (string.IsNullOrEmpty(mobilenumber))
            {
                Entry txtcontactphone = ((Entry)page.FindByName("txtcontactphone"));
                txtcontactphone.Focus();
                txtcontactphone.Text = "";
                txtcontactphone.Placeholder = "Please enter your mobile number";
                txtcontactphone.PlaceholderColor = Color.Red;
                return false;
            }
            // Length counts characters, not digits, so any ten-character string goes on to
            // CheckValidPhone.
            if (mobilenumber.Length < 10)
            {
                Entry txtcontactphone = ((Entry)page.FindByName("txtcontactphone"));
                txtcontactphone.Focus();
                txtcontactphone.Text = "";
                txtcontactphone.Placeholder = "Minimum 10 digits required";
                txtcontactphone.PlaceholderColor = Color.Red;
                return false;
            }
            if (!CheckValidPhone(mobilenumber))
            {
                Entry txtcontactphone = ((Entry)page.FindByName("txtcontactphone"));
                txtcontactphone.Focus();
                txtcontactphone.Text = "";
                txtcontactphone.Placeholder = "Please enter valid mobile number";
                txtcontactphone.PlaceholderColor = Color.Red;
                return false;
            }
            return validate;
        }
        /// <summary>
        /// Runs the same three phone checks as validation, but marks the Entry named
        /// txtnewcontactphone and does not look at name or email.
        /// </summary>
        public bool Validationsnewphone()
        {
            bool validate = true;
            Page page = GetCurrentPage();
            if (string.IsNullOrEmpty(mobilenumber))
            {
                Entry txtcontactphone = ((Entry)page.FindByName("txtnewcontactphone"));
                txtcontactphone.Focus();
                txtcontactphone.Text = "";
                txtcontactphone.Placeholder = "Enter your mobile number";
                txtcontactphone.PlaceholderColor = Color.Red;
                return false;
            }
            if (mobilenumber.Length < 10)
            {
                Entry txtcontactphone = ((Entry)page.FindByName("txtnewcontactphone"));
                txtcontactphone.Focus();
                txtcontactphone.Text = "";
                txtcontactphone.Placeholder = "Minimum 10 Digits required";
                txtcontactphone.PlaceholderColor = Color.Red;
                return false;
            }
            if (!CheckValidPhone(mobilenumber))
            {
                Entry txtcontactphone = ((Entry)page.FindByName("txtnewcontactphone"));
                txtcontactphone.Focus();
                txtcontactphone.Text = "";
                txtcontactphone.Placeholder = "Please enter valid mobile number";
                txtcontactphone.PlaceholderColor = Color.Red;
                return false;
            }
            return validate;
        }
        /// <summary>
        /// Returns true when any of the first six characters differs from the first one, and false
        /// for strings of six characters or fewer. For example, 1234567890 turns true at index 1,
        /// while 1111112222 stays false because its first six characters all match. Index 0 is
        /// compared with itself and never sets the flag.
        /// </summary>
        private bool CheckValidPhone(string inputPhone)
        {
            bool isvalid = false;
            string firstnumber = inputPhone.Substring(0, 1);
            if (inputPhone.Length > 6)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (inputPhone[i].ToString() != firstnumber)
                    {
                        isvalid = true;
                    }
                }
            }
            return isvalid;
        }
        /// <summary>
        /// async void, so the command cannot await it. On success the three values are stored in
        /// Commonsettings first, then the page on top of the stack is popped and a toast confirms
        /// the change.
        /// </summary>
        public async void  Applychanges()
        {
            if (validation())
            {
                Commonsettings.UserName = name;
                Commonsettings.UserEmail = emailid;
                Commonsettings.UserMobileno = mobilenumber;
                Page page = GetCurrentPage();
                var _apiBusinessServices = RestService.For<IHome>(Commonsettings.ServicesAPI);
                await page.Navigation.PopAsync();
                dialog.Toast("Changes applied successfully!");
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the last page of the main page's navigation stack, which is the one on top, or
        /// null when the stack is empty.
        /// </summary>
        public Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
    }
}
