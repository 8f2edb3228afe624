/*
 * Drives the screen that shows one lead response, plus its notes, history and call recordings. The
 * constructor stores the ids and starts a Refit request for the response. The first returned row
 * is copied into bindable properties, and the same method sets visibility, text and colours on
 * named controls. Those controls are looked up on whatever page is last on the navigation stack.
 * Commands wired in the constructor do the rest: switch between the basic info, notes and history
 * tabs, load recordings and notes, send or resend quotes, toggle the bookmark and push follow-up
 * pages. Most loaders show the shared loading dialog, await the service and hide it again, and on
 * an exception they swallow the error. The static responseid is shared by every instance and feeds
 * the quote and recording requests, while the detail, notes and history requests use respID.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Messaging;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Refit;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace VelroMex.Localservices.ViewModels
{
    /// <summary>
    /// INotifyPropertyChanged is implemented by hand, and the bound properties raise
    /// PropertyChanged with a literal name from their setters, so the view must bind to exactly
    /// those names.
    /// </summary>
    public class ResponseDetail_VM : INotifyPropertyChanged
    {
        #region fields
        private string _leadstatus;
        private string _adidID;
        private string _respID;
        private string _tag;
        private int _resptype;
        private string _primarytag;
        private string _contributor;
        private string _city;
        private string _postedago;
        private string _quotesentdate;
       
        /// <summary>
        /// Holds "1" when the response is bookmarked and "0" otherwise once a detail load has run;
        /// Favouriteclick reads it to choose the status to request.
        /// </summary>
        private string _sBookmarkstatus;
        private bool _sendquotebtnvisible;
        private bool _leadfbbtnsvisible;
        private bool _nointernetvisible;
        private string _mobileno;
        private string _email;
        private string _adattributemapvalues;
        private string _shortdesc;
        private string _feedback;
        /// <summary>
        /// Basic info starts shown. getresponsedetail and the three tab methods always leave
        /// exactly one of Basicinfovisible, NotesVisible and HistoryVisible true.
        /// </summary>
        private bool _Basicinfovisible = true;
       
        private bool _NotesVisible ;
        private bool _HistoryVisible;
        private string _twiliopin;
        /// <summary>
        /// Starts with the same colour getresponsedetail assigns to the "Lead yet to respond"
        /// status.
        /// </summary>
        public string _leadstatuscolour = "#f8ac59";
        private bool _callblockvisible;
        /// <summary>
        /// The message block starts visible; msgcommounicationvisible and callcommounicationvisible
        /// flip this flag and callblockvisible as a pair.
        /// </summary>
        private bool _messageblockvisible = true;
        private bool _zerocallsvisible;
        private string _servicedate;
        private double _serviceamount;
        private bool _servicedelivervisible = false;
        private bool _Nonotesvisible;
        /// <summary>
        /// Mailercontent, Servicetype and price are the quote body, reason and amount that
        /// submitsendquote posts; resendquote overwrites all three from a history entry before
        /// posting.
        /// </summary>
        private string _Mailercontent = "";
        private string _subject = "";
        private string _price;
        private string _tomail = "";
        /// <summary>
        /// Default reason sent with a quote until Servicetype is changed.
        /// </summary>
        private string _servicetype = "Per service";
        private string _servicetypeID = " ";
        private string _offerprice = " ";
        private bool _offerpricevisible;
        private bool _loader;
        private bool _Morerecsvisible;
        private string _callrecordings;
        private bool _isdesc;
        private bool _isfeedback;
        private bool _quotesentvisible;
        private HtmlWebViewSource _Htmlwebviewsource;
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        private IUserDialogs Dialog = UserDialogs.Instance;
        #region properties

        public List<CallHistory_DATA> Responsedata { get; set; } 

        /// <summary>
        /// All commands are created in the constructor. TapCallHistory is assigned a
        /// Command&lt;CallRecording_DATA&gt;, which is still a Command, so the tapped recording
        /// arrives as its parameter.
        /// </summary>
        public Command Retrydetail { get; set; }
        public Command sendquotecmd { get; set; }
        public Command Tapservicedeliver { get; set; }
        public Command Tapleadfeedback { get; set; }
        public Command TapDetailFavourite { get; set; }
       
        public Command TapBasicinfo { get; set; }
        public Command TapNotes { get; set; }
        public Command TapHistory { get; set; }
        public Command TapCallHistory { get; set; }
        public Command Tapnewnote { get; set; }
        public Command singlehistorytap { get; set; }
        public Command Tapmsgcommunication { get; set; }
        public Command Tapcallcommunication { get; set; }
        public Command TapMakeusercall { get; set; }
        public Command Tapdefaultsendquote { get; set; }
        /// <summary>
        /// Receives the tapped history entry whose amount, reason and description are posted again.
        /// </summary>
        public Command<CommunicationHistory_Data> quoteresendcmd { get; set; }
        public Command MorerecsTap { get; set; }
       
        /// <summary>
        /// Each property from here on that has a backing field stores the value and raises
        /// PropertyChanged with its own name, so bindings refresh; Htmlwebviewsource is the
        /// exception and raises nothing.
        /// </summary>
        public string leadstatus
        {
            get { return _leadstatus; }
            set { _leadstatus = value; OnPropertyChanged("leadstatus"); }
        }
        public string leadstatuscolour
        {
            get { return _leadstatuscolour; }
            set { _leadstatuscolour = value; OnPropertyChanged("leadstatuscolour"); }
        }
        public string adidID
        {
            get { return _adidID; }
            set { _adidID = value; OnPropertyChanged("adidID"); }
        }
        public string respID
        {
            get { return _respID; }
            set { _respID = value; OnPropertyChanged("respID"); }
        }
        public string tag
        {
            get { return _tag; }
            set { _tag = value; OnPropertyChanged("tag"); }
        }
        public int resptype
        {
            get { return _resptype; }
            set { _resptype = value; OnPropertyChanged("resptype"); }
        }
        public string primarytag
        {
            get { return _primarytag; }
            set { _primarytag = value; OnPropertyChanged("primarytag"); }
        }
        public string contributor
        {
            get { return _contributor; }
            set { _contributor = value; OnPropertyChanged("contributor"); }
        }
        public string city
        {
            get { return _city; }
            set { _city = value; OnPropertyChanged("city"); }
        }
        public string postedago
        {
            get { return _postedago; }
            set { _postedago = value; OnPropertyChanged("postedago"); }
        }
        public string quotesentdate
        {
            get { return _quotesentdate; }
            set { _quotesentdate = value; OnPropertyChanged("quotesentdate"); }
        }
        public string sBookmarkstatus
        {
            get { return _sBookmarkstatus; }
            set { _sBookmarkstatus = value; OnPropertyChanged("sBookmarkstatus"); }
        }
        public bool sendquotebtnvisible
        {
            get { return _sendquotebtnvisible; }
            set { _sendquotebtnvisible = value; OnPropertyChanged("sendquotebtnvisible"); }
        }
        public bool leadfbbtnsvisible
        {
            get { return _leadfbbtnsvisible; }
            set { _leadfbbtnsvisible = value; OnPropertyChanged("leadfbbtnsvisible"); }
        }
        public bool nointernetvisible
        {
            get { return _nointernetvisible; }
            set { _nointernetvisible = value; OnPropertyChanged("nointernetvisible"); }
        }
        /// <summary>
        /// Names the bookmark icon file; getresponsedetail and Favouriteclick keep it in step with
        /// sBookmarkstatus.
        /// </summary>
        public string favimage
        {
            get { return _favimage; }
            set { _favimage = value; OnPropertyChanged("favimage"); }
        }

        /// <summary>
        /// Holds the formatted display number built in getresponsedetail, and Makecalltouser dials
        /// this same formatted text.
        /// </summary>
        public string mobileno
        {
            get { return _mobileno; }
            set { _mobileno = value; OnPropertyChanged("mobileno"); }
        }
        public string email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged("email"); }
        }
        public string adattributemapvalues
        {
            get { return _adattributemapvalues; }
            set { _adattributemapvalues = value; OnPropertyChanged("adattributemapvalues"); }
        }
        public string shortdesc
        {
            get { return _shortdesc; }
            set { _shortdesc = value; OnPropertyChanged("shortdesc"); }
        }
        public string feedback
        {
            get { return _feedback; }
            set { _feedback = value; OnPropertyChanged("feedback"); }
        }
        public bool Basicinfovisible
        {
            get { return _Basicinfovisible; }
            set { _Basicinfovisible = value; OnPropertyChanged("Basicinfovisible"); }
        }
        public bool NotesVisible
        {
            get { return _NotesVisible; }
            set { _NotesVisible = value; OnPropertyChanged("NotesVisible"); }
        }
        public bool HistoryVisible
        {
            get { return _HistoryVisible; }
            set { _HistoryVisible = value; OnPropertyChanged("HistoryVisible"); }
        }
        /// <summary>
        /// Holds either the finished "(Pin: ...)" label text or an empty string, never the bare
        /// pin.
        /// </summary>
        public string twiliopin
        {
            get { return _twiliopin; }
            set { _twiliopin = value; OnPropertyChanged("twiliopin"); }
        }
        public bool callblockvisible
        {
            get { return _callblockvisible; }
            set { _callblockvisible = value; OnPropertyChanged("callblockvisible"); }
        }

        public bool messageblockvisible
        {
            get { return _messageblockvisible; }
            set { _messageblockvisible = value; OnPropertyChanged("messageblockvisible"); }
        }

        public bool zerocallsvisible
        {
            get { return _zerocallsvisible; }
            set { _zerocallsvisible = value; OnPropertyChanged("zerocallsvisible"); }
        }

        /// <summary>
        /// servicedate and serviceamount are filled only when the detail reply carries a service
        /// date.
        /// </summary>
        public string servicedate
        {
            get { return _servicedate; }
            set { _servicedate = value; OnPropertyChanged("servicedate"); }
        }
        public double serviceamount
        {
            get { return _serviceamount; }
            set { _serviceamount = value; OnPropertyChanged("serviceamount"); }
        }
        public bool servicedelivervisible
        {
            get { return _servicedelivervisible; }
            set { _servicedelivervisible = value; OnPropertyChanged("servicedelivervisible"); }
        }

        public bool Nonotesvisible
        {
            get { return _Nonotesvisible; }
            set { _Nonotesvisible = value; OnPropertyChanged("Nonotesvisible"); }
        }
        public Command ContentViewTap { get; set; }
        public Command PopupContentTap { get; set; }
        public Command Tapnotintrested { get; set; }
        public Command TapSelectnotintrested { get; set; }
        public Command Tapsendquote { get; set; }
        public List<Notintrested_Param> notintrested { get; set; }
        
        public string price
        {
            get { return _price; }
            set { _price = value; OnPropertyChanged("price"); }
        }
        public string Mailercontent
        {
            get { return _Mailercontent; }
            set { _Mailercontent = value; OnPropertyChanged("Mailercontent"); }
        }
        public string subject
        {
            get
            {
                return _subject;
            }
            set
            {
                _subject = value; OnPropertyChanged("subject");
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
                _tomail = value; OnPropertyChanged("tomail");
            }
        }
        /// <summary>
        /// Sent as the quote reason by submitsendquote and resendquote; resendquote fills it from
        /// the history entry's reason first.
        /// </summary>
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
        
            public string offerprice
        {
            get { return _offerprice; }
            set { _offerprice = value; OnPropertyChanged("offerprice"); }
        }
        public bool offerpricevisible
        {
            get { return _offerpricevisible; }
            set { _offerpricevisible = value; OnPropertyChanged("offerpricevisible"); }
        }
        
        public bool loader
        {
            get { return _loader; }
            set { _loader = value; OnPropertyChanged("loader"); }
        }
        public bool Morerecsvisible
        {
            get { return _Morerecsvisible; }
            set { _Morerecsvisible = value; OnPropertyChanged("Morerecsvisible"); }
        }

        public string callrecordings
        {
            get { return _callrecordings; }
            set { _callrecordings = value; OnPropertyChanged("callrecordings"); }
        }
        public bool isdesc
        {
            get { return _isdesc; }
            set { _isdesc = value; OnPropertyChanged("isdesc"); }
        }
        public bool isfeedback
        {
            get { return _isfeedback; }
            set { _isfeedback = value; OnPropertyChanged("isfeedback"); }
        }
        public bool quotesentvisible
        {
            get { return _quotesentvisible; }
            set { _quotesentvisible = value; OnPropertyChanged("quotesentvisible"); }
        }
        public HtmlWebViewSource Htmlwebviewsource
        {
            get { return _Htmlwebviewsource; }
            set { _Htmlwebviewsource = value; }
        }
        /// <summary>
        /// Static, so all instances share one value and the most recently constructed view model
        /// wins. resendquote, submitsendquote, getcallrecs and getmorerecs read it, while the
        /// detail, notes and history requests use this instance's respID.
        /// </summary>
        public static string responseid = "";
        #endregion


        /// <summary>
        /// The default icon matches the not-bookmarked state that a detail load sets when
        /// bookmarkstatus is not "1".
        /// </summary>
        string _favimage = "FavoriteInactive.png";
        public int pageno = 1;
        /// <summary>
        /// Convert.ToInt32 gives 0 for a null respotype and throws FormatException for non-numeric
        /// text before anything loads. getresponsedetail is async void and runs synchronously up to
        /// its first await. So the loader is shown and adidID and respID are set before the
        /// commands below exist. The rest of the load completes after the constructor returns, and
        /// its named-control lookups work only if the detail page is then last on the navigation
        /// stack.
        /// </summary>
        public ResponseDetail_VM(string adid, string respid, string respotype)
        {
            responseid = respid;
            resptype = Convert.ToInt32(respotype);
            getresponsedetail(adid, respid, resptype.ToString());
            Retrydetail = new Command(retrydetail);
            sendquotecmd = new Command(sendquote);
            Tapservicedeliver = new Command(gotosevicedeliver);
            Tapleadfeedback = new Command(gotoleadfb);
            TapDetailFavourite = new Command(Favouriteclick);
            TapBasicinfo = new Command(Gotobasicinfo);
            TapNotes = new Command(GotoNotes);
            TapHistory = new Command(GotoHistory);
            Tapnewnote = new Command(Gotonewnote);
            singlehistorytap = new Command(singlehistory);
            Tapmsgcommunication = new Command(msgcommounicationvisible);
            Tapcallcommunication = new Command(callcommounicationvisible);
            quoteresendcmd = new Command<CommunicationHistory_Data>(resendquote);
            TapMakeusercall = new Command(Makecalltouser);
            MorerecsTap = new Command(getmorerecs);
            // A generic command is used so the tapped CallRecording_DATA is passed to
            // gotocallhistory as its argument.
            TapCallHistory = new Command<CallRecording_DATA>(gotocallhistory);
            Tapdefaultsendquote = new Command(defaultsendquote);
        }
        /// <summary>
        /// Does nothing when the device reports it cannot place calls. Otherwise it hands the
        /// formatted mobileno, such as "+1 555-123-4567", to the platform dialer.
        /// </summary>
        public void Makecalltouser()
        {
            var dialer = CrossMessaging.Current.PhoneDialer;
            if (dialer.CanMakePhoneCall)
            {
                dialer.MakePhoneCall(mobileno);
            }
        }
        /// <summary>
        /// Copies the entry's amount, reason and description into the bound quote fields so the
        /// screen shows what is being resent. It then posts them for the static responseid with the
        /// globally stored ad id rather than adidID. Only the exact text "inserted successfully" in
        /// the first row counts as success. Any other reply hides the loader without a message, and
        /// an empty ROW_DATA throws into the catch, which does the same.
        /// </summary>
        public async void resendquote(CommunicationHistory_Data data)
        {
            try
            {
                price = data.quoteamount.ToString();
                Servicetype = data.reason;
                Mailercontent = data.shortdesc;
                Dialog.ShowLoading();
                var pushresult = await RestService.For<ILead>(Commonsettings.ServicesAPI).Sendquote(responseid, Mailercontent, Commonsettings.Adid, Servicetype, price, "", Commonsettings.Userguserid);
                if (pushresult.ROW_DATA[0].resultinformation == "inserted successfully")
                {

                    Dialog.Alert("Your quote is send successfully");
                    // On success the history is fetched again, so the new quote and the
                    // recalculated resend buttons appear.
                    histrylist();
                }
                Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                Dialog.HideLoading();
            }
                    
        }

        /// <summary>
        /// Posts the quote currently held in Mailercontent, Servicetype and price, using the same
        /// success test as resendquote.
        /// </summary>
        public async void submitsendquote()
        {
            try
            {
                Dialog.ShowLoading();
                // The page is captured before the await, so on success the page that was on top
                // when the user submitted is the one popped.
                var currentpage = GetCurrentPage();

                var pushresult = await RestService.For<ILead>(Commonsettings.ServicesAPI).Sendquote(responseid, Mailercontent, Commonsettings.Adid, Servicetype, price, "", Commonsettings.Userguserid);
                if (pushresult.ROW_DATA[0].resultinformation == "inserted successfully")
                {
                    Dialog.Alert("Your quote is send successfully");
                    await currentpage.Navigation.PopAsync();
                }
                Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                Dialog.HideLoading();
            }
        }
        /// <summary>
        /// Styles the message tab as active and the call tab as inactive, then shows the message
        /// block. There is no try block, so a missing named control throws a NullReferenceException
        /// out of the command.
        /// </summary>
        public void msgcommounicationvisible()
        {
            var currentpage = GetCurrentPage();
           

            var msgblock = currentpage.FindByName<StackLayout>("msgblkclr"); var callblock = currentpage.FindByName<StackLayout>("callblkclr");
            var msglabel = currentpage.FindByName<Label>("msgtxt"); var calllabel = currentpage.FindByName<Label>("calltxt");
            msgblock.BackgroundColor = Color.White;
            msglabel.TextColor = Color.FromHex("#2e74f0");
            callblock.BackgroundColor = Color.FromHex("#eeecec");
            calllabel.TextColor = Color.FromHex("#333333");
            messageblockvisible = true;
            callblockvisible = false;
        }
        /// <summary>
        /// Mirror of msgcommounicationvisible for the call tab, which also starts loading the
        /// recordings.
        /// </summary>
        public void callcommounicationvisible()
        {
            var currentpage = GetCurrentPage();
            var msgblock = currentpage.FindByName<StackLayout>("msgblkclr"); var callblock = currentpage.FindByName<StackLayout>("callblkclr");
            var msglabel = currentpage.FindByName<Label>("msgtxt"); var calllabel = currentpage.FindByName<Label>("calltxt");
            msgblock.BackgroundColor = Color.FromHex("#eeecec");
            msglabel.TextColor = Color.FromHex("#333333");
            callblock.BackgroundColor = Color.White;
            calllabel.TextColor = Color.FromHex("#2e74f0");
            // getcallrecs is async void and returns at its first await, so the call block below
            // becomes visible while the recordings are still loading behind the loader.
            getcallrecs();
            messageblockvisible = false;
            callblockvisible = true;
        }
        /// <summary>
        /// Pushes the add-note page for this response with the current ids and response type.
        /// </summary>
        public async void Gotonewnote()
        {
            var currentpage = GetCurrentPage();
            await currentpage.Navigation.PushAsync(new Addnewnotes(adidID, respID,resptype));
        }
        /// <summary>
        /// sendquote and defaultsendquote push the same quote page with the lead's email and differ
        /// only in the final "0" or "1" argument.
        /// </summary>
        public async void sendquote()
        {
            var currentpage = GetCurrentPage();
            await currentpage.Navigation.PushAsync(new HistorySendquote(adidID, respID,resptype,email,"0"));
        }
        public async void defaultsendquote()
        {
            var currentpage = GetCurrentPage();
            await currentpage.Navigation.PushAsync(new HistorySendquote(adidID, respID, resptype, email, "1"));
        }
        /// <summary>
        /// Shows the service delivery screen through the Rg.Plugins.Popup service rather than the
        /// page navigation stack.
        /// </summary>
        public async void gotosevicedeliver()
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Service_Deliver(respID,1));
        }
        public async void gotoleadfb()
        {
            var currentpage = GetCurrentPage();
            await currentpage.Navigation.PushAsync(new LeadFeedback_1(respID,1));
        }
        /// <summary>
        /// istag and iscity are set true only when the matching text is neither null nor empty.
        /// </summary>
        private bool _istag;
        public bool istag
        {
            get { return _istag; }
            set { _istag = value; OnPropertyChanged("istag"); }
        }
        private bool _iscity;
        public bool iscity
        {
            get { return _iscity; }
            set { _iscity = value; OnPropertyChanged("iscity"); }
        }
        /// <summary>
        /// Loads one response and fills the detail screen. The string resptype parameter shadows
        /// the int resptype property inside this method. When offline, only nointernetvisible is
        /// raised, and retrydetail calls this method again with the stored ids. Any exception,
        /// including First() or [0] on an empty ROW_DATA or a missing named control, hides the
        /// loader and leaves in place whatever was set before the failure.
        /// </summary>
        public async void getresponsedetail(string adid, string respid,string resptype)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    Dialog.ShowLoading();
                    adidID = adid;
                    respID = respid;
                    // This request is the first await, so everything above it runs before the
                    // constructor returns.
                    var pushresult = await RestService.For<IResponseDetails>(Commonsettings.ServicesAPI).getResponsedata(adid, respid, resptype.ToString(),"");
                    adidID = adid;
                    respID = respid;
                    // First() throws InvalidOperationException when ROW_DATA is empty, and the
                    // catch then only hides the loader.
                    primarytag = pushresult.ROW_DATA.First().primarytag;
                    contributor = pushresult.ROW_DATA.First().contactname;
                    city = pushresult.ROW_DATA[0].city;
                    if ((city != "")&& (city!=null))
                    {
                        iscity = true;
                    }
                    else
                    {
                        iscity = false;
                    }
                  
                    postedago = pushresult.ROW_DATA[0].postedago; 
                    // quotesentdate is overwritten only when the reply has one; an empty value
                    // hides the row but keeps any earlier date in the property.
                    if (string.IsNullOrEmpty(pushresult.ROW_DATA[0].quotesentdate))
                    {
                        quotesentvisible = false;
                    }
                    else
                    {
                        quotesentdate = pushresult.ROW_DATA[0].quotesentdate;
                        quotesentvisible = true;
                    }
                    tag = pushresult.ROW_DATA[0].tag;
                    if ((tag != "")&& (tag!=null))
                    {
                        istag = true;
                    }
                    else
                    {
                        istag = false;
                    }
                    // At least 10 digits are grouped: for example, country code "1" and mobileno
                    // "5551234567" give "+1 555-123-4567". A shorter number is shown as it is.
                    if (pushresult.ROW_DATA[0].mobileno.Length >= 10)
                    {
                        mobileno = "+" + pushresult.ROW_DATA[0].countrycode + " " + pushresult.ROW_DATA[0].mobileno.Substring(0, 3)
                            + "-" + pushresult.ROW_DATA[0].mobileno.Substring(3, 3) + "-" + pushresult.ROW_DATA[0].mobileno.Substring(6, 4);
                    }
                    else
                    {
                        // A number shorter than ten characters, including an empty one, is shown
                        // unformatted after the country code; a null mobileno throws at the Length
                        // check above.
                        mobileno = "+" + pushresult.ROW_DATA[0].countrycode + " " + pushresult.ROW_DATA[0].mobileno;
                    }
                    email = pushresult.ROW_DATA[0].email;
                    adattributemapvalues = pushresult.ROW_DATA[0].adattributemapvalues;
                    shortdesc = pushresult.ROW_DATA[0].shortdesc;
                    // isdesc tracks whether a description exists, so the view can hide an empty
                    // description block.
                    if (string.IsNullOrEmpty(shortdesc))
                    {
                        isdesc = false;
                    }
                    else
                    {
                        isdesc = true;
                    }
                    // feedback is overwritten only when present, and isfeedback can be forced back
                    // to false further down when a service date exists.
                    if (string.IsNullOrEmpty(pushresult.ROW_DATA[0].feedback))
                    {
                        isfeedback = false;
                    }
                    else
                    {
                        feedback = pushresult.ROW_DATA[0].feedback;
                        isfeedback = true;
                    }
                    
                    // Any bookmarkstatus other than "1", including null, counts as not bookmarked,
                    // so this method always leaves sBookmarkstatus at "1" or "0".
                    if (pushresult.ROW_DATA[0].bookmarkstatus == "1")
                    {
                        favimage = "FavoriteYellow.png";
                        sBookmarkstatus = "1";
                    }
                    else
                    {
                        favimage = "FavoriteInactive.png";
                        sBookmarkstatus = "0";
                    }
                    // The offer row appears only when an offer price exists and responsetype is 3
                    // or 4. For example, offerprice "45" with responsetype 3 shows "$45". The same
                    // price with responsetype 2 leaves offerpricevisible as it was, which is false
                    // unless an earlier load set it.
                    if ((!string.IsNullOrEmpty(pushresult.ROW_DATA[0].offerprice)) && (pushresult.ROW_DATA[0].responsetype == 3 || pushresult.ROW_DATA[0].responsetype == 4))
                    {
                        offerpricevisible = true;
                        offerprice = "$" + pushresult.ROW_DATA[0].offerprice;
                    }
                    
                    // For example, a pin of "1234" is shown as "(Pin: 1234)", and a missing pin
                    // clears the text.
                    if (!string.IsNullOrEmpty(pushresult.ROW_DATA[0].twiliopin))
                    {
                        twiliopin = "(Pin: " + pushresult.ROW_DATA[0].twiliopin + ")";
                    }
                    else
                    {
                        twiliopin = "";
                    }
                    

                    // From here the method drives named controls directly. If the detail page is
                    // not last on the navigation stack, FindByName finds nothing and the first
                    // property access throws into the catch.
                    var currentpage = GetCurrentPage();
                        var deliverbtn = currentpage.FindByName<Button>("sevicedeliverbtn");
                        // The service-delivered button is hidden only when servicedelivered is
                        // exactly 1.
                        if (pushresult.ROW_DATA[0].servicedelivered == 1)
                        {
                            deliverbtn.IsVisible = false;
                        }
                        else
                        {
                            deliverbtn.IsVisible = true;
                        }
                        // With no call attempt and no reply, only the send-quote stack is shown.
                        // Any call attempt or reply shows the detail action buttons instead.
                        if (pushresult.ROW_DATA[0].callattempted == 0 && pushresult.ROW_DATA[0].replytorespflag == 0)
                        {
                            var detailsbtns = currentpage.FindByName<StackLayout>("Detailbtnsvisible");
                            var sendbtns = currentpage.FindByName<StackLayout>("btnsendquote");
                            detailsbtns.IsVisible = false;
                            sendbtns.IsVisible = true;
                        }
                        else
                        {
                            var detailsbtns = currentpage.FindByName<StackLayout>("Detailbtnsvisible");
                            var sendbtns = currentpage.FindByName<StackLayout>("btnsendquote");
                            detailsbtns.IsVisible = true;
                            sendbtns.IsVisible = false;
                        }
                        var feedbackbtn = currentpage.FindByName<Button>("leadfbBtn");
                        // The lead feedback button is hidden only when feedbackdelivered is
                        // exactly 1.
                        if (pushresult.ROW_DATA[0].feedbackdelivered == 1)
                        {
                            feedbackbtn.IsVisible = false;
                        }
                        else
                        {
                            feedbackbtn.IsVisible = true;
                        }

                        // Runs after the block above and overrides it. A delivered service or
                        // delivered feedback hides the detail buttons even when a call was
                        // attempted, and sets the detailLayout padding to zero.
                        if (pushresult.ROW_DATA[0].servicedelivered == 1 || pushresult.ROW_DATA[0].feedbackdelivered == 1)
                        {
                            var detailsbtns = currentpage.FindByName<StackLayout>("Detailbtnsvisible");
                            
                            detailsbtns.IsVisible = false;
                            StackLayout bodystack = currentpage.FindByName<StackLayout>("detailLayout");
                            bodystack.Padding = new Thickness(0, 0, 0, 0);

                        }
                        

                        var stackservice = currentpage.FindByName<StackLayout>("stackservice");
                            var stackseramnt = currentpage.FindByName<StackLayout>("stackseramnt");
                            var lblservdate = currentpage.FindByName<Label>("lblservdate");
                            var lblserprice = currentpage.FindByName<Label>("lblserprice");
                            // A service date turns on the service section and copies the date into
                            // both the properties and the label.
                            if (!string.IsNullOrEmpty(pushresult.ROW_DATA[0].servicedate))
                            {
                            servicedate = pushresult.ROW_DATA[0].servicedate;
                            serviceamount = pushresult.ROW_DATA[0].serviceamount;
                            
                                lblservdate.Text = pushresult.ROW_DATA[0].servicedate;
                                // The amount is compared as text, so it is shown only when it does
                                // not print as "0". For example, 0 prints "0" and stays hidden,
                                // while 150.5 prints "150.5" and is shown. The printed form
                                // follows the current culture.
                                if (pushresult.ROW_DATA[0].serviceamount.ToString() != "" && pushresult.ROW_DATA[0].serviceamount.ToString() != "0" && pushresult.ROW_DATA[0].serviceamount.ToString() != null)
                                {
                                    lblserprice.Text = pushresult.ROW_DATA[0].serviceamount.ToString();
                                    stackseramnt.IsVisible = true;
                                }
                                
                                stackservice.IsVisible = true;
                            // A recorded service date hides the feedback text even when feedback
                            // was filled in above.
                            isfeedback = false;


                            }
                            else
                            {
                                stackservice.IsVisible = false;
                            }

                        

                        if (pushresult.ROW_DATA[0].completedflag == 1 || pushresult.ROW_DATA[0].feedbackdelivered == 1 || pushresult.ROW_DATA[0].callattempted == 1 || pushresult.ROW_DATA[0].replytorespflag == 1)
                        {
                                if (pushresult.ROW_DATA[0].completedflag == 1)
                                {
                                    leadstatus = "Job done";
                                    leadstatuscolour = "#23c6c8";
                                }
                                else if (!string.IsNullOrEmpty(pushresult.ROW_DATA[0].feedback))
                                {
                                    if (pushresult.ROW_DATA[0].feedback == "I was asked to call later")
                                    {
                                        leadstatus = "Call back";
                                    }
                                    else
                                    {
                                        leadstatus = "Not converted";
                                    }

                                    leadstatuscolour = "#23c6c8";
                                }
                                else if (pushresult.ROW_DATA[0].replytorespflag == 1)
                                {
                                    leadstatus = "Quote sent";
                                    leadstatuscolour = "#ed5565";
                                }
                                else if (pushresult.ROW_DATA[0].callattempted == 1)
                                {
                                    leadstatus = "Attempted";
                                    leadstatuscolour = "#23c6c8";
                                }
                            }
                            else if (pushresult.ROW_DATA[0].callattempted == 0 && pushresult.ROW_DATA[0].replytorespflag == 0)
                            {
                                leadstatus = "Lead yet to respond";
                                leadstatuscolour = "#f8ac59";
                            }
                        // Resets the tabs to basic info with the same styling as Gotobasicinfo, so
                        // a retry also lands on the first tab.
                        var page = GetCurrentPage();
                        BoxView basicinfobx = page.FindByName<BoxView>("basicinfobxvw");
                        BoxView notesbx = page.FindByName<BoxView>("notesbxvw");
                        BoxView historybx = page.FindByName<BoxView>("historybxvw");
                            Label basictxt = page.FindByName<Label>("basicinfotxt");
                            Label notestxt = page.FindByName<Label>("notestxt");
                            Label historytxt = page.FindByName<Label>("historytxt");
                            basicinfobx.BackgroundColor = Color.FromHex("#2e74f0");
                            notesbx.BackgroundColor = historybx.BackgroundColor = Color.FromHex("#ffffff");
                            basictxt.TextColor = Color.FromHex("#2e74f0"); 
                            historytxt.TextColor = notestxt.TextColor = Color.FromHex("#212121");
                            // Assigning the property to itself raises PropertyChanged for
                            // primarytag, so its binding reads the value again.
                            primarytag = primarytag;
                            // bindjobdtl needs adattributemapvalues in key:value form; a null or
                            // malformed value throws here into the catch before the tab flags
                            // below are set.
                            bindjobdtl();
                            Basicinfovisible = true;
                            NotesVisible = false;
                            HistoryVisible = false;
                            Dialog.HideLoading();
                }
                catch (Exception ex)
                {
                    Dialog.HideLoading();
                }
            }
            else
            {
                // Only the no-internet state is raised here; retrydetail reruns this method with
                // the stored adidID, respID and resptype.
                nointernetvisible = true;
                Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Fetches call recordings for the globally stored ad id and the static responseid after a
        /// fixed two-second pause. It prepares each row for display and binds the rows to the
        /// listcallhistory grid. A null or empty reply shows the zero-calls message instead and
        /// leaves the grid's previous items bound.
        /// </summary>
        public async void getcallrecs()
        {
            try
            {
                Dialog.ShowLoading();
                await Task.Delay(2000);
                var pushresult = await RestService.For<IResponseDetails>(Commonsettings.ServicesAPI).getresponsecall(Commonsettings.Adid,responseid);
                var currentpage = GetCurrentPage();
                var listcallhistory = currentpage.FindByName<HVScrollGridView>("listcallhistory");
              
                if (pushresult != null && pushresult.ROW_DATA.Count > 0)
                {
                    zerocallsvisible = false;
                    foreach (var elm in pushresult.ROW_DATA)
                    {
                        if (string.IsNullOrEmpty(elm.callername))
                        {
                            elm.callername = "Anonymous";
                        }
                        // The rows come fresh from the request, so the "Received : " prefix is
                        // added once per fetched row.
                        elm.crdate = "Received : " + elm.crdate;
                        // The recording URL goes into an HTML audio element with preload='none',
                        // which asks the web view not to fetch the audio until play is pressed.
                        elm.audioview = "<audio controls='controls' preload='none'><source src='" + elm.recordingurl + "'type='audio/mp3'></audio>";
                        elm.audiosource = new HtmlWebViewSource { Html = elm.audioview };
                        // The comparison is done in lower case, so "Outgoing" and "OUTGOING" both
                        // get the outgoing icon. Any other value, including empty, gets the
                        // incoming icon, and a null callflowtype throws into the catch.
                        if (elm.callflowtype.ToLower() == "outgoing")
                        {
                            elm.callimg = "CallOut.png";
                        }
                        else
                        {
                            elm.callimg = "CallIn.png";
                        }
                    }
                    listcallhistory.ItemsSource = pushresult.ROW_DATA;
                }
                else { zerocallsvisible = true; }
                Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                Dialog.HideLoading();
            }
        }
        /// <summary>
        /// Repeats the recordings request and prepares the rows the same way as getcallrecs, then
        /// appends them to Responsedata and rebinds the grid. Unlike getcallrecs there is no try
        /// block, so an exception from the request or a missing control is not caught here.
        /// </summary>
        public async void getmorerecs()
        {
            Dialog.ShowLoading();
            pageno = pageno + 1;
            var pushresult = await RestService.For<IResponseDetails>(Commonsettings.ServicesAPI).getresponsecall(Commonsettings.Adid, responseid);
            var currentpage = GetCurrentPage();
            var listcallhistory = currentpage.FindByName<HVScrollGridView>("listcallhistory");
            if (pushresult != null && pushresult.ROW_DATA.Count > 0)
            {
                zerocallsvisible = false;
                loader = true;
                foreach (var elm in pushresult.ROW_DATA)
                {
                    if (string.IsNullOrEmpty(elm.callername))
                    {
                        elm.callername = "Anonymous";
                    }
                    elm.crdate = "Received : " + elm.crdate;
                    elm.audioview = "<audio controls='controls' preload='none'><source src='" + elm.recordingurl + "'type='audio/mp3'></audio>";
                    elm.audiosource = new HtmlWebViewSource { Html = elm.audioview };
                    if (elm.callflowtype.ToLower() == "outgoing")
                    {
                        elm.callimg = "CallOut.png";
                    }
                    else
                    {
                        elm.callimg = "CallIn.png";
                    }
                }
                loader = false;
            }
            else { zerocallsvisible = true; }
            // More than four returned rows shows the load-more control. For example, 5 rows sets
            // Morerecsvisible true, while 4 or fewer sets it false.
            if (pushresult.ROW_DATA.Count > 4)
            {
                Morerecsvisible = true;
            }
            else
            {
                Morerecsvisible = false;
            }
            Responsedata?.AddRange(pushresult.ROW_DATA);
            // Clearing ItemsSource first makes the grid read the list again, because List<T>
            // raises no change notifications and the same instance is being rebound.
            listcallhistory.ItemsSource = null;
            listcallhistory.ItemsSource = Responsedata;
            Dialog.HideLoading();
        }
        /// <summary>
        /// Opens the call history page for the tapped recording, passing its contentid as text
        /// together with adidID and resptype.
        /// </summary>
        public async void gotocallhistory(CallRecording_DATA data)
        {
            var currentpage = GetCurrentPage();
            await currentpage.Navigation.PushAsync(new Views.CallHistory(data, adidID, data.contentid.ToString(),resptype));
        }
        /// <summary>
        /// Fetches notes for adidID, respID and resptype, then waits two seconds before touching
        /// the page. getcallrecs, by contrast, pauses before its request.
        /// </summary>
        public async void getnewnotes()
        {
            try
            {
                Dialog.ShowLoading();

                var pushresult = await RestService.For<IResponseDetails>(Commonsettings.ServicesAPI).getnewnotes(adidID, respID,resptype);
                await Task.Delay(2000);
                var currentpage = GetCurrentPage();
                var listnewnotes = currentpage.FindByName<HVScrollGridView>("newnoteslist");
               
                if (pushresult != null && pushresult.ROW_DATA.Count > 0)
                {
                    Nonotesvisible = false;
                    foreach (var elm in pushresult.ROW_DATA)
                    {
                        // An isnotereminder of 0 hides the reminder; any other value shows it and
                        // appends the time. For example, reminderdate "Monday" and remindertimetxt
                        // "10:30" become "Monday , 10:30".
                        if (elm.isnotereminder == 0)
                        {
                            elm.remindervisible = false;
                        }
                        else
                        {
                            elm.remindervisible = true;
                            elm.reminderdate = elm.reminderdate + " , " + elm.remindertimetxt;
                        }
                    }
                    listnewnotes.ItemsSource = pushresult.ROW_DATA;
                }
                else
                { Nonotesvisible = true; }
                Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Rebuilds the job details panel from adattributemapvalues, which holds key:value pairs
        /// joined by "::". Neither separator has special meaning in a regular expression, so
        /// Regex.Split splits on them literally. For example, "Size:Large::Color:Red" gives two
        /// rows.
        /// </summary>
        public void bindjobdtl()
        {
            var currentpage = GetCurrentPage();
            StackLayout jobdetails = currentpage.FindByName<StackLayout>("jobdtl");
            string[] array = Regex.Split(adattributemapvalues, "::");
          
            var values = new StackLayout();
            Label key = new Label();
            Label vals = new Label();
            values.Children.Clear();
            // Clearing first means repeated calls, one on each switch to the basic info tab,
            // replace the rows instead of adding duplicates.
            jobdetails.Children.Clear();
            foreach (string val in array)
            {
                // Each pair is split on every colon. "Size:Large" gives key "Size" and value
                // "Large", while "Time:10:30" gives "Time" and "10" and drops the rest. A pair
                // with no colon, including the single empty entry an empty attribute string
                // yields, has no index 1 and throws IndexOutOfRangeException at the value label.
                string[] childarray = Regex.Split(val, ":");

            
                // Each pair becomes its own vertical row, with the key label stacked above the
                // value label.
                values = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions =LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 0, 10, 10),
                };

                key = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 13,
                    FontFamily = "Montserrat-Medium.ttf#Montserrat-Medium",
                    Text = childarray[0].ToString(),
                    TextColor = Color.FromHex("#666666"),
                };
                vals = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                   FontFamily= "Montserrat-Medium.ttf#Montserrat-Medium",
                    FontSize =13,
                    Text = childarray[1].ToString(),
                    TextColor= Color.FromHex("#212121"),
                };

                values.Children.Add(key);
                values.Children.Add(vals);
                jobdetails.Children.Add(values);
            }
        }
        /// <summary>
        /// Marks the basic info tab active with the highlight colour on its underline and text, and
        /// resets the other two tabs. It then re-raises primarytag, rebuilds the job details and
        /// shows only the basic info section.
        /// </summary>
        public void Gotobasicinfo()
        {
            try
            {
                Dialog.ShowLoading();
                var currentpage = GetCurrentPage();
                BoxView basicinfobx = currentpage.FindByName<BoxView>("basicinfobxvw");
                BoxView notesbx = currentpage.FindByName<BoxView>("notesbxvw");
                BoxView historybx = currentpage.FindByName<BoxView>("historybxvw");
                Label basictxt = currentpage.FindByName<Label>("basicinfotxt");
                Label notestxt = currentpage.FindByName<Label>("notestxt");
                Label historytxt = currentpage.FindByName<Label>("historytxt");
                basicinfobx.BackgroundColor = Color.FromHex("#2e74f0");
                notesbx.BackgroundColor = historybx.BackgroundColor = Color.FromHex("#ffffff");
                basictxt.TextColor = Color.FromHex("#2e74f0");
                historytxt.TextColor = notestxt.TextColor = Color.FromHex("#212121");
                primarytag = primarytag;
                bindjobdtl();
                Basicinfovisible = true;
                NotesVisible = false;
                HistoryVisible = false;
                Dialog.HideLoading();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Activates the notes tab and starts getnewnotes, which hides the loading dialog shown
        /// here once the notes arrive or the request fails.
        /// </summary>
        public void GotoNotes()
        {
            try
            {
                Dialog.ShowLoading();
                var currentpage = GetCurrentPage();
                BoxView basicinfobx = currentpage.FindByName<BoxView>("basicinfobxvw");
                BoxView notesbx = currentpage.FindByName<BoxView>("notesbxvw");
                BoxView historybx = currentpage.FindByName<BoxView>("historybxvw");
                Label basictxt = currentpage.FindByName<Label>("basicinfotxt");
                Label notestxt = currentpage.FindByName<Label>("notestxt");
                Label historytxt = currentpage.FindByName<Label>("historytxt");
                notesbx.BackgroundColor = Color.FromHex("#2e74f0");
                basicinfobx.BackgroundColor = historybx.BackgroundColor = Color.FromHex("#ffffff");
                notestxt.TextColor = Color.FromHex("#2e74f0");
                historytxt.TextColor = basictxt.TextColor = Color.FromHex("#212121");
                Basicinfovisible = false;
                NotesVisible = true;
                HistoryVisible = false;
                getnewnotes();

            }
            catch (Exception ex)
            {

            }

            
        }
        /// <summary>
        /// histrylist is async void and returns at its first await, so the history section is
        /// switched visible at once and filled when the reply arrives.
        /// </summary>
        public void GotoHistory()
        {
            try
            {
                Dialog.ShowLoading();
                var currentpage = GetCurrentPage();
                BoxView basicinfobx = currentpage.FindByName<BoxView>("basicinfobxvw");
              
                BoxView notesbx = currentpage.FindByName<BoxView>("notesbxvw");
                BoxView historybx = currentpage.FindByName<BoxView>("historybxvw");
                Label basictxt = currentpage.FindByName<Label>("basicinfotxt");
                Label notestxt = currentpage.FindByName<Label>("notestxt");
                Label historytxt = currentpage.FindByName<Label>("historytxt");
                historybx.BackgroundColor = Color.FromHex("#2e74f0");
                basicinfobx.BackgroundColor = notesbx.BackgroundColor = Color.FromHex("#ffffff");
                historytxt.TextColor = Color.FromHex("#2e74f0");
                notestxt.TextColor = basictxt.TextColor = Color.FromHex("#212121");
                histrylist();
                Basicinfovisible = false;
                NotesVisible = false;
                HistoryVisible = true;

            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Loads the communication history for adidID, respID and resptype, waits two seconds, then
        /// decorates each entry and binds the listdatahistory grid. All of this, including hiding
        /// the loader on success, happens only when that grid is found on the current page.
        /// </summary>
        public async void histrylist()
        {
            try
            {
               Dialog.ShowLoading();

                var pushresult = await RestService.For<IResponseDetails>(Commonsettings.ServicesAPI).Resphistory(adidID, respID, resptype.ToString());
                await Task.Delay(2000);
                var currentpage = GetCurrentPage();
                var listcommunicationhistory = currentpage.FindByName<HVScrollGridView>("listdatahistory");
                var nohistrylayout = currentpage.FindByName<StackLayout>("nohistorystack");
                var msgstack = currentpage.FindByName<StackLayout>("msgstack");
                var sendquotebtn = currentpage.FindByName<Button>("btnquote");
                if (listcommunicationhistory != null)
                {
                    if (pushresult.ROW_DATA.Count > 0)
                    {
                        foreach (var elm in pushresult.ROW_DATA)
                        {
                            // Math.Round decides whether a quote line appears. An amount of 0.4
                            // rounds to 0 and shows none, while 120 with reason "Per service"
                            // gives "Quote : $120 Per service".
                            if (Math.Round(elm.quoteamount) != 0)
                            {
                                if (!string.IsNullOrEmpty(elm.reason))
                                {
                                    elm.quoteamounttxt = "Quote : $" + elm.quoteamount.ToString()+" "+elm.reason;
                                }
                                else
                                {
                                    elm.quoteamounttxt = "Quote : $" + elm.quoteamount.ToString();

                                }
                            }
                            // Resend is hidden once quotecount reaches 3, and also for entries
                            // with postedby 0, for the recent entry and for completed entries. For
                            // example, quotecount 2, postedby 1, isrecent 0 and completedflag 0
                            // shows it.
                            if (elm.quotecount > 3 || elm.postedby == 0 || elm.isrecent == 1 || elm.quotecount == 3 || elm.completedflag == 1)
                            {
                                elm.quoteresendvisible = false;
                            }
                            else
                            {
                                elm.quoteresendvisible = true;
                            }
                            // postedby 0 selects the first row layout and any other value the
                            // second; the other flag keeps its default.
                            if (elm.postedby == 0)
                            {
                                elm.stack1visible = true;
                            }
                            else
                            {
                                elm.stack2visible = true;
                            }
                            // The avatar shows the first character of contactname. An empty name
                            // throws ArgumentOutOfRangeException and a null name throws
                            // NullReferenceException, and both end in the catch.
                            elm.chatpic = elm.contactname.Substring(0, 1);
                        }
                        // Only the last entry's completedflag is checked; when it is 1 the
                        // send-quote button is hidden, and this method never shows it again.
                        if (pushresult.ROW_DATA.LastOrDefault().completedflag == 1)
                        {
                            sendquotebtn.IsVisible = false;
                        }
                        nohistrylayout.IsVisible = false;
                        listcommunicationhistory.ItemsSource = pushresult.ROW_DATA;
                        listcommunicationhistory.IsVisible = true;
                        msgstack.IsVisible = true;
                    }
                    else
                    {
                        listcommunicationhistory.IsVisible = false;
                        nohistrylayout.IsVisible = true;
                        msgstack.IsVisible = false;
                    }
                    Dialog.HideLoading();
                }



            }
            catch (Exception ex)
            {
                Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Reloads the detail with the ids and response type saved by the previous load.
        /// </summary>
        public void retrydetail()
        {
            getresponsedetail(adidID, respID, resptype.ToString());
        }

        /// <summary>
        /// Requests status 1 when sBookmarkstatus is "0", and 0 otherwise, including while it is
        /// still null before the detail has loaded. The local icon and status flip only when the
        /// reply has at least one row, so an empty reply changes nothing.
        /// </summary>
        public async void Favouriteclick()
        {
            try
            {
                Dialog.ShowLoading();
                var currentpage = GetCurrentPage();
                var Status = 0;
                if (sBookmarkstatus == "0")
                {
                    Status = 1;
                }
                var pushresult = await RestService.For<ILead>(Commonsettings.ServicesAPI).SaveandremoveBizfavorite(Commonsettings.Adid,respID,Status,1, resptype);
                if (pushresult.ROW_DATA.Count > 0)
                {
                    if (sBookmarkstatus == "0")
                    {
                        favimage = "FavoriteYellow.png";
                        sBookmarkstatus = "1";
                    }
                    else
                    {
                        favimage = "FavoriteInactive.png";
                        sBookmarkstatus = "0";
                    }

                }

                Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                Dialog.HideLoading();
            }
        }

        /// <summary>
        /// CallerMemberName supplies the name only when a caller omits it. Every setter here passes
        /// its name explicitly, so renaming a property means changing the matching string as well.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public void singlehistory()
        {
           
        }
        /// <summary>
        /// Returns the last page on the main page's navigation stack, or null when that stack is
        /// empty; modal pages sit on a separate stack and are not returned. Every named-control
        /// lookup in this class goes through this method.
        /// </summary>
        private Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }

    }
}
