using Acr.UserDialogs;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    /// <summary>
    /// View model of the Jobdetail page (one new job: its answers, "Interested", "Send quote") and
    /// of the Sendquote page (a quote for it).
    /// </summary>
    public class JobDetail_VM : INotifyPropertyChanged
    {
        IUserDialogs Dialog = UserDialogs.Instance;

        private string _Mailercontent = "";
        private bool _contentviewvisible;
        private string _price;
        private bool _isnotintrstdblk = false;
        private string _servicetype = "Per service";
        private string _servicetypeID = " ";
        private Models.Jobdetail _jobdata;
        private List<addetails> _adddetails;
        /// <summary>
        /// notintrid values 1 to 3 become servicetypeID via Selectservice, as on HistorySendquote.
        /// </summary>
        public List<Notintrested_Param> servicetype = new List<Notintrested_Param> {
                    new Notintrested_Param{notintrtext="Per service",notintrid =1},
                    new Notintrested_Param{notintrtext="Per hour",notintrid =2},
                    new Notintrested_Param{notintrtext="Need more info",notintrid =3}};
        string offeradid = "";
        string wantedadid = "";
        string responseid = "";
        bool _quoteblk = true;
        bool _sucessblk = false;

        public Command ContentViewTap { get; set; }
        public Command PopupContentTap { get; set; }
        public Command Tapnotintrested { get; set; }
        public Command TapSelectnotintrested { get; set; }
        public Command Tapsendquote { get; set; }
        public Command Tapmailresponses { get; set; }
        public Command Tapintrested { get; set; }
        public Command Tapopensendquote { get; set; }

        public List<Notintrested_Param> notintrested { get; set; }

        /// <summary>
        /// For the Jobdetail page: the job of wantedadid offered to the business ad adid, loaded at
        /// once.
        /// </summary>
        public JobDetail_VM(string adid, string wantedadid)
        {
            this.offeradid = adid;
            this.wantedadid = wantedadid;
            ContentViewTap = new Command(Closecontentview);
            PopupContentTap = new Command(showcontentview);
            Tapmailresponses = new Command(Gotomailresponses);
            Tapintrested = new Command(Clickintrested);
            Tapopensendquote = new Command(Opensendquote);
            Getjobdetail();
        }

        /// <summary>
        /// For the Sendquote page: respid is the response the quote answers; the page passes it
        /// empty, and the response is then the one the job became when the business took it on.
        /// The price popup lists the service modes.
        /// </summary>
        public JobDetail_VM(string adid, string wantedadid, string respid) : this(adid, wantedadid)
        {
            this.responseid = respid;
            Tapnotintrested = new Command(Opennotintrested);
            TapSelectnotintrested = new Command<Notintrested_Param>(Selectservice);
            Tapsendquote = new Command(sendquote);
            notintrested = servicetype;
        }

        /// <summary>
        /// Loads the job; its answers are "question: answer" parts separated by "::" in
        /// primeadddetails, one question/answer row each (a part with no colon is a question
        /// without answer).
        /// </summary>
        public async void Getjobdetail()
        {
            try
            {
                Dialog.ShowLoading();
                var detail = await RestService.For<IHome>(Commonsettings.ServicesAPI).Getjobdetail(offeradid, wantedadid);
                if (detail.ROW_DATA.Count > 0)
                {
                    Jobdata = detail.ROW_DATA[0];
                    List<addetails> rows = new List<addetails>();
                    if (!string.IsNullOrEmpty(Jobdata.primeadddetails))
                    {
                        foreach (string part in System.Text.RegularExpressions.Regex.Split(Jobdata.primeadddetails, "::"))
                        {
                            string[] childarray = part.Split(new[] { ':' }, 2);
                            rows.Add(new addetails { ques = childarray[0].Trim(), ans = childarray.Length > 1 ? childarray[1].Trim() : "" });
                        }
                    }
                    Adddetails = rows;
                }
                Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Takes the job on: the server makes it one of the business's responses and answers with
        /// the number that relays calls to the customer and the pin for it. As for a relayed call
        /// on the leads list, the pin is the dialog's title and the number is dialled after OK.
        /// </summary>
        public async void Clickintrested()
        {
            try
            {
                Dialog.ShowLoading();
                var intrested = await RestService.For<IHome>(Commonsettings.ServicesAPI).Clickintrested(offeradid, wantedadid, "", Commonsettings.UserMobileOS);
                Dialog.HideLoading();
                if (intrested.ROW_DATA.Count > 0 && !string.IsNullOrEmpty(intrested.ROW_DATA[0].servicerespid))
                {
                    responseid = intrested.ROW_DATA[0].servicerespid;
                    var result = await Dialog.ConfirmAsync("To connect, please enter this pin in dial pad after dialing user phone number.", intrested.ROW_DATA[0].dynamiccallpin, "OK", "");
                    if (result)
                    {
                        var phoneCallTask = Plugin.Messaging.CrossMessaging.Current.PhoneDialer;
                        if (phoneCallTask.CanMakePhoneCall)
                        {
                            phoneCallTask.MakePhoneCall(intrested.ROW_DATA[0].twiliono);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Opens the quote form for this job as a modal page.
        /// </summary>
        public async void Opensendquote()
        {
            await GetCurrentPage().Navigation.PushModalAsync(new Views.Sendquote(offeradid, wantedadid));
        }

        /// <summary>
        /// Sends the quote with the price, the service mode's label and the message. Without a
        /// response yet, the job is taken on first (the server answers with the same response when
        /// it already was). On success the form gives way to the success block.
        /// </summary>
        public async void sendquote()
        {
            try
            {
                Dialog.ShowLoading("");
                if (validation())
                {
                    if (string.IsNullOrEmpty(responseid))
                    {
                        var intrested = await RestService.For<IHome>(Commonsettings.ServicesAPI).Clickintrested(offeradid, wantedadid, "", Commonsettings.UserMobileOS);
                        if (intrested.ROW_DATA.Count > 0)
                        {
                            responseid = intrested.ROW_DATA[0].servicerespid;
                        }
                    }
                    var postResult = await RestService.For<ILead>(Commonsettings.ServicesAPI).Sendquote(responseid, Mailercontent, offeradid, Servicetype, price, "", Commonsettings.Userguserid);
                    if (postResult.ROW_DATA[0].resultinformation == "inserted successfully")
                    {
                        quoteblk = false;
                        sucessblk = true;
                    }
                }
                Dialog.HideLoading();
            }
            catch (Exception)
            {
                Dialog.HideLoading();
            }
        }

        /// <summary>
        /// A quote needs a price and a message; the first one missing is named in a toast.
        /// </summary>
        public bool validation()
        {
            if (String.IsNullOrEmpty(price))
            {
                Dialog.Toast("Please enter service amount");
                return false;
            }
            if (String.IsNullOrEmpty(Mailercontent))
            {
                Dialog.Toast("Please enter description");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The job shown on the Jobdetail page.
        /// </summary>
        public Models.Jobdetail Jobdata
        {
            get { return _jobdata; }
            set { _jobdata = value; OnPropertyChanged("Jobdata"); }
        }

        /// <summary>
        /// The question and answer pairs of the job.
        /// </summary>
        public List<addetails> Adddetails
        {
            get { return _adddetails; }
            set { _adddetails = value; OnPropertyChanged("Adddetails"); }
        }

        public bool quoteblk
        {
            get { return _quoteblk; }
            set { _quoteblk = value; OnPropertyChanged("quoteblk"); }
        }
        public bool sucessblk
        {
            get { return _sucessblk; }
            set { _sucessblk = value; OnPropertyChanged("sucessblk"); }
        }
        public string Mailercontent
        {
            get { return _Mailercontent; }
            set { _Mailercontent = value; OnPropertyChanged("Mailercontent"); }
        }
        public bool contentviewvisible
        {
            get { return _contentviewvisible; }
            set { _contentviewvisible = value; OnPropertyChanged("contentviewvisible"); }
        }
        public string price
        {
            get { return _price; }
            set { _price = value; OnPropertyChanged("price"); }
        }
        public bool Isnotintrstdblk
        {
            get { return _isnotintrstdblk; }
            set { _isnotintrstdblk = value; OnPropertyChanged("Isnotintrstdblk"); }
        }
        public string Servicetype
        {
            get { return _servicetype; }
            set { _servicetype = value; OnPropertyChanged("Servicetype"); }
        }
        public string servicetypeID
        {
            get { return _servicetypeID; }
            set { _servicetypeID = value; OnPropertyChanged("servicetypeID"); }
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
        /// Shows the service-mode list inside the shared popup.
        /// </summary>
        public void Opennotintrested()
        {
            Isnotintrstdblk = true;
            contentviewvisible = true;
        }
        /// <summary>
        /// Picking a mode closes the popup and sets both the shown label and its id.
        /// </summary>
        public void Selectservice(Notintrested_Param param)
        {
            Servicetype = param.notintrtext;
            servicetypeID = param.notintrid.ToString();
            contentviewvisible = false;
        }

        /// <summary>
        /// Opens the unfiltered in-progress list, as the Jobs page's "In progress" tab does; from
        /// the Sendquote page the modal page is closed first, so the list is not pushed under it.
        /// </summary>
        public async void Gotomailresponses()
        {
            if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }
            Filtersinfo data = new Filtersinfo();
            data.fromdate = "01/01/2014";
            data.todate = DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            data.bookmarked = "-1";
            data.adid = Commonsettings.Adid;
            data.pageno = "1";
            data.guserid = Commonsettings.Userguserid;
            await GetCurrentPage().Navigation.PushAsync(new Views.Mailresponses(data));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
    }
}
