/*
 * Backs a form for sending a price quote on a response. The user picks a service mode from a fixed
 * three-item list in a popup, enters price, subject and description, and submits. The constructor
 * wires the popup, selection and send commands and prefills the recipient address. sendquote runs
 * validation first and only then posts the quote through the ILead service with
 * Commonsettings.Adid and Commonsettings.Userguserid; on a confirmed insert it alerts and pops the
 * current page. Each bool and string property raises PropertyChanged from its setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Refit;
using Xamarin.Forms;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Helpers;

namespace VelroMex.Localservices.ViewModels
{
    public class Historysendquote_VM : INotifyPropertyChanged
    {
        IUserDialogs Dialog = UserDialogs.Instance;

        private string _Mailercontent = "";
        private string _subject = "";
        private string _tomail = "";
        private bool _contentviewvisible;
        private string _price;
        private bool _isnotintrstdblk =false;
        /// <summary>
        /// Starts as the first option's text, so a quote can be sent without opening the picker.
        /// </summary>
        private string _servicetype = "Per service";
        /// <summary>
        /// A single space, not empty, so the service-mode check in validation passes before any
        /// option is picked.
        /// </summary>
        private string _servicetypeID = " ";
        /// <summary>
        /// Options shown in the picker; Selectservice copies the tapped item's text and id into
        /// Servicetype and servicetypeID.
        /// </summary>
        public List<Notintrested_Param> servicetype = new List<Notintrested_Param> {
                    new Notintrested_Param{notintrtext="Per service",notintrid =1},
                    new Notintrested_Param{notintrtext="Per hour",notintrid =2},
                    new Notintrested_Param{notintrtext="Need more info",notintrid =3}};
        string responseid = "";
        /// <summary>
        /// Static, so other code sees the page value passed to the most recently constructed
        /// instance.
        /// </summary>
        public static string pagetype = "0";
        bool _quoteblk = true;
        bool _sucessblk = false;

        public Command ContentViewTap
        {
            get; set;
        }
        public Command PopupContentTap
        {
            set; get;
        }
        public Command Tapnotintrested
        {
            set; get;
        }
        public Command TapSelectnotintrested
        {
            set; get;
        }        
        public Command Tapsendquote
        {
            set; get;
        }

        public List<Notintrested_Param> notintrested { get; set; }
        /// <summary>
        /// adid and resptype are accepted but not stored; the request uses Commonsettings.Adid
        /// instead.
        /// </summary>
        public Historysendquote_VM(string adid,string respid,int resptype,string email,string page)
        {
            this.responseid = respid;
            pagetype = page;
            ContentViewTap = new Command(Closecontentview);
            PopupContentTap = new Command(showcontentview);
            Tapnotintrested = new Command(Opennotintrested);
            TapSelectnotintrested = new Command<Notintrested_Param>(Selectservice);
            Tapsendquote = new Command(sendquote);
            tomail = email;
            // The picker binds to the same list instance as servicetype.
            notintrested = servicetype;
        }

        public bool quoteblk
        {
            get
            {
                return _quoteblk;
            }
            set
            {
                _quoteblk = value;
                OnPropertyChanged("quoteblk");
            }
        }
        public bool sucessblk
        {
            get
            {
                return _sucessblk;
            }
            set
            {
                _sucessblk = value;
                OnPropertyChanged("sucessblk");
            }
        }
        /// <summary>
        /// Shows the loading dialog before validating so it covers both the checks and the request.
        /// It is hidden at the end whether validation failed, the insert was not confirmed or an
        /// exception was thrown.
        /// </summary>
        public async void sendquote()
        {
            try
            {
                Dialog.ShowLoading("");
                // Captured before any await so the later pop targets the page that was on top when
                // sending began.
                Page currntpage = GetCurrentPage();
      
                if (validation())
                {        
                    // Servicetype sends the option's text, not servicetypeID.
                    var postResult1 = await RestService.For<ILead>(Commonsettings.ServicesAPI).Sendquote(responseid, Mailercontent, Commonsettings.Adid,Servicetype,price, subject, Commonsettings.Userguserid); 
                    // Only this exact result string counts as success; any other leaves the form
                    // open with no message, and an empty ROW_DATA throws into the catch.
                    if (postResult1.ROW_DATA[0].resultinformation == "inserted successfully")
                    {
                        Dialog.Alert("Your quote is send successfully");
                        // Pops the page before the loading dialog is hidden below.
                        await currntpage.Navigation.PopAsync();
                    }                      
                }
                Dialog.HideLoading();
            }
            catch (Exception)
            {
                Dialog.HideLoading();
            }
        }
        public string Mailercontent
        {
            get
            {
                return _Mailercontent;
            }
            set
            {
                _Mailercontent = value;
                OnPropertyChanged("Mailercontent");
            }
        }
        public string subject
        {
            get
            {
                return _subject;
            }
            set
            {
                _subject = value;
                OnPropertyChanged("subject");
            }
        }

        public string tomail
        {
            get
            {
                return _tomail;
            }
            set
            {
                _tomail = value;
                OnPropertyChanged("tomail");
            }
        }
        /// <summary>
        /// Checks fields in a fixed order and toasts only the first failure: price present, price
        /// at least 1, service mode, subject and description present, then description length, then
        /// subject length. Example: price "50", subject "Hi" and description "Need a plumber" (14
        /// characters) pass every check up to the last one and fail on subject length 2 &lt; 5.
        /// </summary>
        public bool validation()
        {
            bool status = true;
            if (String.IsNullOrEmpty(price))
            {
                Dialog.Toast("Please enter service amount");
                status = false;
                return false;
            }
            if (Convert.ToDouble(price) < 1)
            {
                Dialog.Toast("Please enter valid price");
                status = false;
                return false;
            }
            if (String.IsNullOrEmpty(servicetypeID))
            {
                Dialog.Toast("Please enter service mode");
                status = false;
                return false;
            }
            if (String.IsNullOrEmpty(subject))
            {
                Dialog.Toast("Please enter subject");
                status = false;
                return false;
            }
            if (String.IsNullOrEmpty(Mailercontent))
            {
                Dialog.Toast("Please enter description");
                status = false;
                return false;
            }
            if (Mailercontent.Length < 10)
            {
                Dialog.Toast("Please enter description atleast 10 characters");
                status = false;
                return false;
            }
            if (subject.Length < 5)
            {
                Dialog.Toast("Please enter subject atleast 5 characters");
                status = false;
                return false;
            }
            return status;
        }
        public void Closecontentview()
        {
            contentviewvisible = false;
        }
        public void showcontentview()
        {
            contentviewvisible = true;
        }
        /// <summary>
        /// Sets the flag and shows the popup; nothing in this class sets Isnotintrstdblk back to
        /// false.
        /// </summary>
        public void Opennotintrested()
        {
            Isnotintrstdblk = true;
            contentviewvisible = true;
        }
        /// <summary>
        /// Closes the popup after copying the choice; for example, tapping Per hour sets
        /// Servicetype to "Per hour" and servicetypeID to "2".
        /// </summary>
        public void Selectservice(Notintrested_Param param)
        {
            Servicetype = param.notintrtext;
            servicetypeID = param.notintrid.ToString();
            contentviewvisible = false;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Top page of the main page's navigation stack, or null when the stack is empty.
        /// </summary>
        private Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }

        public bool contentviewvisible
        {
            get
            {
                return _contentviewvisible;
            }
            set
            {
                _contentviewvisible = value;
                OnPropertyChanged("contentviewvisible");
            }
        }
        public string price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
                OnPropertyChanged("price");
            }
        }
        public bool Isnotintrstdblk
        {
            get
            {
                return _isnotintrstdblk;
            }
            set
            {
                _isnotintrstdblk = value;
                OnPropertyChanged("Isnotintrstdblk");
            }
        }
        public string Servicetype
        {
            get
            {
                return _servicetype;
            }
            set
            {
                _servicetype = value;
                OnPropertyChanged("Servicetype");
            }
        }
        public string servicetypeID
        {
            get
            {
                return _servicetypeID;
            }
            set
            {
                _servicetypeID = value;
                OnPropertyChanged("servicetypeID");
            }
        }
    }
}
