using Acr.UserDialogs;
using VelroMex.Helpers;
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
    /// View model of the Jobdetail page (one new job) and of the Sendquote page (a quote for it).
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

        public List<Notintrested_Param> notintrested { get; set; }

        /// <summary>
        /// For the Jobdetail page: the job of wantedadid offered to the business ad adid.
        /// </summary>
        public JobDetail_VM(string adid, string wantedadid)
        {
            this.offeradid = adid;
            this.wantedadid = wantedadid;
            ContentViewTap = new Command(Closecontentview);
            PopupContentTap = new Command(showcontentview);
            Tapmailresponses = new Command(Gotomailresponses);
        }

        /// <summary>
        /// For the Sendquote page: respid is the response the quote answers; the price popup lists
        /// the service modes.
        /// </summary>
        public JobDetail_VM(string adid, string wantedadid, string respid) : this(adid, wantedadid)
        {
            this.responseid = respid;
            Tapnotintrested = new Command(Opennotintrested);
            TapSelectnotintrested = new Command<Notintrested_Param>(Selectservice);
            notintrested = servicetype;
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
        /// Opens the unfiltered in-progress list, as the Jobs page's "In progress" tab does.
        /// </summary>
        public async void Gotomailresponses()
        {
            Filtersinfo data = new Filtersinfo();
            data.fromdate = "01/01/2014";
            data.todate = DateTime.Now.ToString("MM/dd/yyyy");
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
