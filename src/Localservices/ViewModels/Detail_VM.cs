/*
 * Drives the detail screen for one response: the constructor wires every tap command and starts an
 * async load that fetches the response row, fills bindable properties, and also reaches straight
 * into named elements of the top navigation page to set visibility, colors, icons and the page
 * title. Four tab commands each set one section flag and recolor the tab markers; the history tab
 * fetches its list from the server on every open. The other commands bookmark, save notes, dial
 * through a relay number or the stored mobile number, and open reply, service and feedback pages
 * with ids and types kept from the load. Three type values steer the flow: restype from the
 * constructor, resptype from the server row, and the global Commonsettings._ls_resptype.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.Messaging;
using Refit;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    /// <summary>
    /// Implements INotifyPropertyChanged by hand: each bindable setter stores the value and raises
    /// PropertyChanged with its name written as a string literal, so renaming a property means
    /// changing that string too or the binding stops updating.
    /// </summary>
    public class Detail_VM : INotifyPropertyChanged
    {

        /// <summary>
        /// Shared dialog service, used here for the loading indicator and for the pin confirmation
        /// in the relay call path.
        /// </summary>
        IUserDialogs _Dialog = UserDialogs.Instance;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tab commands for the four sections; each handler sets exactly one of Basicinfovisible,
        /// NotesVisible, HistoryVisible and TagsVisible to true and the other three to false.
        /// </summary>
        public Command TapBasicinfo { get; set; }
        public Command TapNotes { get; set; }
        public Command TapHistory { get; set; }
        public Command TapTags { get; set; }
        public Command TapDetailFavourite { get; set; }
        /// <summary>
        /// Both of these open another page and pass the server's resptype, not the constructor's
        /// restype.
        /// </summary>
        public Command Tapservicedeliver { get; set; }
        public Command Tapleadfeedback { get; set; }
        /// <summary>
        /// Tapaddnotes only swaps the saved-notes display for the editor; the save itself happens
        /// in Taponnotesubmit.
        /// </summary>
        public Command Tapaddnotes { get; set; }
        public Command Taponnotesubmit { get; set; }
        /// <summary>
        /// Chooses between relay and direct dialing from iscallconnetct, which is filled by the
        /// detail load.
        /// </summary>
        public Command Calltouser { get; set; }

        public Command Getreplytoresponse { get; set; }
        public Command singlehistorytap { get; set; }

        /// <summary>
        /// Reloads only when a connection is present; a tap while still offline changes nothing.
        /// </summary>
        public Command Retrydetail { get; set; }

        /// <summary>
        /// True by default so the basic info section shows first; GetSingledataDetails turns it off
        /// when Commonsettings._ls_resptype is not 1, and the notes section opens instead.
        /// </summary>
        bool _Basicinfovisible = true;

        public bool Basicinfovisible
        {
            get { return _Basicinfovisible; }
            set
            {
                _Basicinfovisible = value;
                OnPropertyChanged("Basicinfovisible");

            }

        }

        /// <summary>
        /// Starts at 1 and is replaced by the row's resptype during the load; from then on it goes
        /// to the reply, service and feedback pages and to the relay call log. Not the same field
        /// as restype.
        /// </summary>
        int resptype = 1;
        /// <summary>
        /// Cleared together with Basicinfovisible when the global type is not 1, so anything bound
        /// to it hides along with the section.
        /// </summary>
        bool _Basicmenuavail = true;

        public bool Basicmenuavail
        {
            get { return _Basicmenuavail; }
            set
            {
                _Basicmenuavail = value;
                OnPropertyChanged("Basicmenuavail");

            }

        }



        bool _NotesVisible;

        public bool NotesVisible
        {
            get { return _NotesVisible; }
            set
            {
                _NotesVisible = value;
                OnPropertyChanged("NotesVisible");

            }

        }

        bool _HistoryVisible;

        public bool HistoryVisible
        {
            get { return _HistoryVisible; }
            set
            {
                _HistoryVisible = value;
                OnPropertyChanged("HistoryVisible");

            }

        }

        bool _TagsVisible;

        public bool TagsVisible
        {
            get { return _TagsVisible; }
            set
            {
                _TagsVisible = value;
                OnPropertyChanged("TagsVisible");

            }

        }

        /// <summary>
        /// Filled from the row's contactname and passed on to the reply page.
        /// </summary>
        string _name;

        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("name");

            }

        }

        /// <summary>
        /// Filled from the row's supertag field.
        /// </summary>
        string _businessname;

        public string businessname
        {
            get { return _businessname; }
            set
            {
                _businessname = value;
                OnPropertyChanged("businessname");

            }

        }

        /// <summary>
        /// Set from the row only when Commonsettings._ls_resptype is 1; otherwise it keeps its
        /// previous value.
        /// </summary>
        string _primarytag;

        public string primarytag
        {
            get { return _primarytag; }
            set
            {
                _primarytag = value;
                OnPropertyChanged("primarytag");

            }

        }


        bool _Addnotesvisible;

        public bool Addnotesvisible
        {
            get { return _Addnotesvisible; }
            set
            {
                _Addnotesvisible = value;
                OnPropertyChanged("Addnotesvisible");

            }

        }

        /// <summary>
        /// dbnotesvisible and Addnotesvisible are kept opposite: the saved notes show while this
        /// one is true, the editor while the other is.
        /// </summary>
        bool _dbnotesvisible = true;
        public bool dbnotesvisible
        {
            get { return _dbnotesvisible; }
            set
            {
                _dbnotesvisible = value;
                OnPropertyChanged("dbnotesvisible");

            }

        }

        /// <summary>
        /// Starts empty and is replaced only when the row's notes are non-empty, so a reload that
        /// returns empty notes keeps the text already shown.
        /// </summary>
        string _dbnotes = "";

        public string dbnotes
        {
            get { return _dbnotes; }
            set
            {
                _dbnotes = value;
                OnPropertyChanged("dbnotes");

            }

        }




        /// <summary>
        /// Text typed for a new note; Addnotessubmit sends it unchanged and shows it as the saved
        /// notes at once.
        /// </summary>
        string _editornotes;
        public string editornotes
        {
            get { return _editornotes; }
            set
            {
                _editornotes = value;
                OnPropertyChanged("editornotes");

            }

        }

        /// <summary>
        /// Month name and year of the row's crdate, from the pattern "MMMM yyyy"; the day of the
        /// month is not part of it.
        /// </summary>
        string _detailDate;
        public string detailDate
        {
            get { return _detailDate; }
            set
            {
                _detailDate = value;
                OnPropertyChanged("detailDate");

            }

        }

        /// <summary>
        /// Twelve-hour time of crdate with a dot separator and an AM/PM designator: 15:45 becomes
        /// "03.45 PM" under an English culture.
        /// </summary>
        string _detailTime;
        public string detailTime
        {
            get { return _detailTime; }
            set
            {
                _detailTime = value;
                OnPropertyChanged("detailTime");

            }

        }

        string _notes;
        public string notes
        {
            get { return _notes; }
            set
            {
                _notes = value;
                OnPropertyChanged("notes");

            }
        }

        /// <summary>
        /// needdate and needdateavail are set only for global type 1 and only when the row's
        /// needdate is non-empty; otherwise needdate stays empty.
        /// </summary>
        string _needdate = "";
        public string needdate
        {
            get { return _needdate; }
            set
            {
                _needdate = value;
                OnPropertyChanged("needdate");

            }

        }

        bool _needdateavail;
        public bool needdateavail
        {
            get { return _needdateavail; }
            set
            {
                _needdateavail = value;
                OnPropertyChanged("needdateavail");
            }

        }

        string _shortdesc;

        public string shortdesc
        {
            get { return _shortdesc; }
            set
            {
                _shortdesc = value;
                OnPropertyChanged("shortdesc");
            }

        }

        /// <summary>
        /// city and cityavail are filled only when restype is 1 and the row's city is non-empty;
        /// otherwise city keeps its empty default.
        /// </summary>
        string _city = "";

        public string city
        {
            get { return _city; }
            set
            {
                _city = value;
                OnPropertyChanged("city");
            }
        }

        /// <summary>
        /// shortdesc is copied from the row even when empty, but this flag turns true only for a
        /// non-empty value.
        /// </summary>
        bool _descavail;

        public bool descavail
        {
            get { return _descavail; }
            set
            {
                _descavail = value;
                OnPropertyChanged("descavail");

            }
        }
        bool _cityavail;

        public bool cityavail
        {
            get { return _cityavail; }
            set
            {
                _cityavail = value;
                OnPropertyChanged("cityavail");

            }
        }

        /// <summary>
        /// Bound title from the row for global type 1; the page's own Title is set separately
        /// during the load, with its own fallback text.
        /// </summary>
        string _title;

        public string title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("title");
            }

        }

        /// <summary>
        /// True only when Commonsettings._ls_resptype is 1; Iscallormailtabavail follows the same
        /// rule.
        /// </summary>
        bool _Callandmailavail;

        public bool Callandmailavail
        {
            get { return _Callandmailavail; }
            set
            {
                _Callandmailavail = value;
                OnPropertyChanged("Callandmailavail");
            }

        }

        /// <summary>
        /// Status icon chosen together with leadstatus in the precedence chain of
        /// GetSingledataDetails.
        /// </summary>
        string _callrespimg;

        public string callrespimg
        {
            get { return _callrespimg; }
            set
            {
                _callrespimg = value;
                OnPropertyChanged("callrespimg");
            }

        }

        string _mailrespimg;

        public string mailrespimg
        {
            get { return _mailrespimg; }
            set
            {
                _mailrespimg = value;
                OnPropertyChanged("mailrespimg");
            }

        }

        bool _Iscallormailtabavail;

        public bool Iscallormailtabavail
        {
            get { return _Iscallormailtabavail; }
            set
            {
                _Iscallormailtabavail = value;
                OnPropertyChanged("Iscallormailtabavail");
            }

        }

        /// <summary>
        /// History list height, set by GotoHistory to 50 per row.
        /// </summary>
        int height;

        public int Height
        {
            get { return height; }
            set
            {
                height = value;
                OnPropertyChanged("Height");
            }


        }

        /// <summary>
        /// Response id from the constructor; every server request and every page opened here
        /// receives it.
        /// </summary>
        string sRespid = "";
        /// <summary>
        /// Bookmark state as a string: empty until the load, then the row's bookmarkstatus, and
        /// flipped between "0" and "1" by Favouriteclick after a save that returns rows.
        /// </summary>
        string sBookmarkstatus = "";
        /// <summary>
        /// Email and mobile number from the row; sEmail goes to the reply page and sMobileno is
        /// dialed directly when iscallconnetct is not 1. Both stay empty until the load sets them.
        /// </summary>
        string sEmail = "";
        string sMobileno = "";

        /// <summary>
        /// Type from the constructor; decides whether tags and city are loaded and is sent with the
        /// detail, bookmark and direct-call requests.
        /// </summary>
        int restype = 1;

        bool _attemptvisible;

        public bool attemptvisible
        {
            get { return _attemptvisible; }
            set
            {
                _attemptvisible = value;
                OnPropertyChanged("attemptvisible");
            }

        }

        bool _quotesentvisible;

        public bool quotesentvisible
        {
            get { return _quotesentvisible; }
            set
            {
                _quotesentvisible = value;
                OnPropertyChanged("quotesentvisible");
            }

        }

        bool _servicedeliverVisible;

        public bool servicedeliverVisible
        {
            get { return _servicedeliverVisible; }
            set
            {
                _servicedeliverVisible = value;
                OnPropertyChanged("servicedeliverVisible");
            }
        }

        string _serviceamt;

        public string serviceamt
        {
            get { return _serviceamt; }
            set
            {
                _serviceamt = value;
                OnPropertyChanged("serviceamt");
            }
        }

        bool _completedvisible;

        public bool completedvisible
        {
            get { return _completedvisible; }
            set
            {
                _completedvisible = value;
                OnPropertyChanged("completedvisible");
            }
        }

        bool _mailrepliedvisible;

        public bool mailrepliedvisible
        {
            get { return _mailrepliedvisible; }
            set
            {
                _mailrepliedvisible = value;
                OnPropertyChanged("mailrepliedvisible");
            }
        }

        /// <summary>
        /// Status text for the lead, chosen in GetSingledataDetails together with callrespimg and
        /// the label color.
        /// </summary>
        string _leadstatus;

        public string leadstatus
        {
            get { return _leadstatus; }
            set
            {
                _leadstatus = value;
                OnPropertyChanged("leadstatus");
            }
        }

        string _leaftag;

        public string leaftag
        {
            get { return _leaftag; }
            set
            {
                _leaftag = value;
                OnPropertyChanged("leaftag");
            }

        }
        /// <summary>
        /// Also serves as the expanded flag for the tags past the first ten: Openmoreservices flips
        /// it, and true means the extra list is open with the "less services" label.
        /// </summary>
        bool _isleaftag;

        public bool isleaftag
        {
            get { return _isleaftag; }
            set
            {
                _isleaftag = value;
                OnPropertyChanged("isleaftag");
            }
        }

        /// <summary>
        /// Set true when the tag request returns no row list, and forced false when restype or the
        /// server's resptype is not 1.
        /// </summary>
        bool _isprimetag;

        public bool isprimetag
        {
            get
            {
                return _isprimetag;

            }
            set
            {
                _isprimetag = value;
                OnPropertyChanged("isprimetag");
            }

        }

        /// <summary>
        /// First ten tags from the tag request, in the order the server returned them.
        /// </summary>
        List<leaftag> _listofleaftag;

        public List<leaftag> Listofleaftag
        {
            get
            {
                return _listofleaftag;

            }
            set
            {
                _listofleaftag = value;
                OnPropertyChanged("Listofleaftag");
            }

        }

        /// <summary>
        /// Tags beyond the first ten; assigned only when more than ten arrive, otherwise it keeps
        /// its earlier value, which is null on a fresh instance.
        /// </summary>
        List<leaftag> _listofleaftag2;

        public List<leaftag> Listofleaftag2
        {
            get
            {
                return _listofleaftag2;

            }
            set
            {
                _listofleaftag2 = value;
                OnPropertyChanged("Listofleaftag2");
            }

        }

        /// <summary>
        /// This setter, like those of Admoreservices and Adcountservices, raises no change notice,
        /// so code that assigns these must call OnPropertyChanged with the name itself, as
        /// Openmoreservices does.
        /// </summary>
        string _MoreservIcon = "plusIcon.png";

        public string MoreservIcon
        {
            get { return _MoreservIcon; }
            set
            {
                _MoreservIcon = value;
            }
        }

        bool _Admoreservices;

        public bool Admoreservices
        {
            get { return _Admoreservices; }
            set
            {
                _Admoreservices = value;
            }
        }

        /// <summary>
        /// Label such as "3 more services", built from the size of Listofleaftag2.
        /// </summary>
        string _Adcountservices = "";

        public string Adcountservices
        {
            get { return _Adcountservices; }
            set
            {
                _Adcountservices = value;
            }
        }

        public Command Clickmoreservices { get; set; }

        /// <summary>
        /// Copied from the row's iscallconnect; 0 by default, so a call tapped before the load
        /// finishes takes the direct path with sMobileno still empty.
        /// </summary>
        int iscallconnetct;

        /// <summary>
        /// Turned on when a feedback or service-delivered text exists; nothing here sets it back to
        /// false.
        /// </summary>
        bool _isfeedback;

        public bool isfeedback
        {
            get
            {
                return _isfeedback;
            }
            set
            {
                _isfeedback = value;
                OnPropertyChanged("isfeedback");
            }
        }

        /// <summary>
        /// issubmenudescr and isoffertitle each turn on only when their text from the row is
        /// neither null nor empty.
        /// </summary>
        bool _issubmenudescr;

        public bool issubmenudescr
        {
            get
            {
                return _issubmenudescr;
            }
            set
            {
                _issubmenudescr = value;
                OnPropertyChanged("issubmenudescr");
            }
        }

        bool _isoffertitle;

        public bool isoffertitle
        {
            get
            {
                return _isoffertitle;
            }
            set
            {
                _isoffertitle = value;
                OnPropertyChanged("isoffertitle");
            }
        }

        string _feedback;

        public string feedback
        {
            get
            {
                return _feedback;
            }
            set
            {
                _feedback = value;
                OnPropertyChanged("feedback");
            }
        }

        string _submenudescr;

        public string submenudescr
        {
            get
            {
                return _submenudescr;
            }
            set
            {
                _submenudescr = value;
                OnPropertyChanged("submenudescr");
            }
        }

        string _offertitle;

        public string offertitle
        {
            get
            {
                return _offertitle;
            }
            set
            {
                _offertitle = value;
                OnPropertyChanged("offertitle");
            }
        }
        /// <summary>
        /// True by default; turned off only when restype is not 1, since no tags are requested
        /// then.
        /// </summary>
        bool _istagvisible = true;

        public bool istagvisible
        {
            get
            {
                return _istagvisible;
            }
            set
            {
                _istagvisible = value;
                OnPropertyChanged("istagvisible");
            }
        }

        /// <summary>
        /// The id and type are stored before the commands and the load because the load reads
        /// sRespid and restype. GetSingledataDetails is async void: when connected, the constructor
        /// returns at its first await and the rest runs later, so its named-element lookups act on
        /// whatever page is on top at that moment.
        /// </summary>
        public Detail_VM(string respid, int resptype)
        {

            responseid = respid;
            sRespid = respid;
            restype = resptype;
            TapBasicinfo = new Command(Gotobasicinfo);
            TapNotes = new Command(GotoNotes);
            TapHistory = new Command(GotoHistory);
            TapTags = new Command(GotoTags);
            TapDetailFavourite = new Command(Favouriteclick);
            Tapservicedeliver = new Command(Servicedelivered);
            Tapleadfeedback = new Command(Leadfeedback);
            Tapaddnotes = new Command(Taptoaddnotes);
            Taponnotesubmit = new Command(Addnotessubmit);
            Calltouser = new Command(Makeacalltouser);
            Getreplytoresponse = new Command(Openreplypage);
            Retrydetail = new Command(retrydetail);
            singlehistorytap = new Command(singlehistory);
            Clickmoreservices = new Command(Openmoreservices);
            GetSingledataDetails();
        }

        /// <summary>
        /// Flips between showing and hiding the tags past the first ten. With 13 tags,
        /// Listofleaftag2 holds 3; from the collapsed state a tap sets isleaftag true, the minus
        /// icon and "3 less services", and the next tap sets isleaftag false, the plus icon and "3
        /// more services". Admoreservices stays true in both branches.
        /// </summary>
        public void Openmoreservices()
        {
            if (isleaftag)
            {
                isleaftag = false;
                MoreservIcon = "plusIcon.png";
                Admoreservices = true;
                Adcountservices = Listofleaftag2.Count.ToString() + " more services";
            }
            else
            {
                isleaftag = true;
                Admoreservices = true;
                MoreservIcon = "minusGrey2.png";
                Adcountservices = Listofleaftag2.Count.ToString() + " less services";
            }

            // These notices are required because three of these four properties have setters that
            // raise nothing on their own.
            OnPropertyChanged("MoreservIcon");
            OnPropertyChanged("isleaftag");
            OnPropertyChanged("Admoreservices");
            OnPropertyChanged("Adcountservices");
        }
        /// <summary>
        /// Static, so each constructed Detail_VM overwrites it; it holds the id of the most
        /// recently created instance, shared by all of them.
        /// </summary>
        public static string responseid = "";

        /// <summary>
        /// Loads one response and projects it onto the screen. Inside the try the order is: button
        /// and strip visibility, text fields, tag lists, type-dependent sections, bookmark icon,
        /// page title and finally the status label. Any exception, including an empty ROW_DATA list
        /// at the first [0] access, jumps to the catch, which hides the loader and keeps whatever
        /// was set before the failure.
        /// </summary>
        public async void GetSingledataDetails()
        {

            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    _Dialog.ShowLoading("");

                    // Sends Commonsettings.Adid, the id, the global type and restype, with both
                    // type values converted to strings.
                    var response = await RestService.For<IHome>(Commonsettings.ServicesAPI).getsingledatadetails(Commonsettings.Adid, sRespid, Convert.ToString(Commonsettings._ls_resptype), restype.ToString());


                    var objdata = response.ROW_DATA.Count;

                    // Looked up after the await, so it is the top page when the response arrives,
                    // not when the load began.
                    var currentPage = GetCurrentPage();

                    var ServiceBtn = currentPage.FindByName<Button>("sevicedeliverbtn");

                    // Only the exact string "1" hides the service button; any other value, empty
                    // included, shows it.
                    if (response.ROW_DATA[0].servicedelivered == "1")
                    {
                        ServiceBtn.IsVisible = false;
                    }
                    else
                    {
                        ServiceBtn.IsVisible = true;
                    }

                    // The action-button strip is shown only once a call was attempted or a reply
                    // was sent. The delivered check below can hide it again afterwards.
                    if (response.ROW_DATA[0].callattempted == 0 && response.ROW_DATA[0].replytorespflag == 0)
                    {
                        var Detailbtnsvisible = currentPage.FindByName<StackLayout>("Detailbtnsvisible");
                        Detailbtnsvisible.IsVisible = false;
                    }
                    else
                    {
                        var Detailbtnsvisible = currentPage.FindByName<StackLayout>("Detailbtnsvisible");
                        Detailbtnsvisible.IsVisible = true;
                    }

                    // Read later by Makeacalltouser: 1 selects the relay path, anything else the
                    // direct dial.
                    iscallconnetct = response.ROW_DATA[0].iscallconnect;

                    var leadfeedbackBtn = currentPage.FindByName<Button>("leadfbBtn");

                    if (response.ROW_DATA[0].feedbackdelivered == "1")
                    {
                        leadfeedbackBtn.IsVisible = false;
                    }
                    else
                    {
                        leadfeedbackBtn.IsVisible = true;
                    }

                    // Overwrites resptype, not restype; the reply, service, feedback and
                    // relay-call paths use this value from here on.
                    resptype = response.ROW_DATA[0].resptype;

                    // A delivered service or delivered feedback wins over the check above. The
                    // strip is hidden and the layout loses the padding that was reserved for it.
                    if (response.ROW_DATA[0].servicedelivered == "1" || response.ROW_DATA[0].feedbackdelivered == "1")
                    {
                        var Detailbtnsvisible = currentPage.FindByName<StackLayout>("Detailbtnsvisible");
                        Detailbtnsvisible.IsVisible = false;
                        var detailLayout = currentPage.FindByName<StackLayout>("detailLayout");
                        detailLayout.Padding = new Thickness(0, 0, 0, 0);
                    }

                    name = response.ROW_DATA[0].contactname;
                    businessname = response.ROW_DATA[0].supertag;

                    sEmail = response.ROW_DATA[0].email;
                    sMobileno = response.ROW_DATA[0].mobileno;



                    // Service text wins over feedback text. A serviceamount of "0" counts as no
                    // service even when a date is set, so the feedback text is used if non-empty;
                    // when neither holds, feedback and isfeedback are left as they were.
                    if (response.ROW_DATA[0].feedback != "" || (response.ROW_DATA[0].servicedate != "" && response.ROW_DATA[0].serviceamount != "0"))
                    {
                        if (response.ROW_DATA[0].servicedate != "" && response.ROW_DATA[0].serviceamount != "0")
                        {
                            // For serviceamount "150" the text ends with "amount( $150)"; the date
                            // is inserted as received, without formatting.
                            feedback = "Service delivered date (" + response.ROW_DATA[0].servicedate + ") and amount( $" + response.ROW_DATA[0].serviceamount + ")";
                        }
                        else
                        {
                            feedback = response.ROW_DATA[0].feedback;
                        }

                        isfeedback = true;
                    }

                    if (response.ROW_DATA[0].submenudescr != "" && response.ROW_DATA[0].submenudescr != null)
                    {
                        submenudescr = response.ROW_DATA[0].submenudescr;
                        issubmenudescr = true;
                    }

                    if (response.ROW_DATA[0].offertitle != "" && response.ROW_DATA[0].offertitle != null)
                    {
                        offertitle = response.ROW_DATA[0].offertitle;
                        isoffertitle = true;
                    }

                    // Tags are requested only for restype 1, in a second request after the detail
                    // row has been applied.
                    if (restype == 1)
                    {
                        var leaftag = await RestService.For<IHome>(Commonsettings.ServicesAPI).GetleaftagListofData(sRespid);
                        var currentPage1 = GetCurrentPage();

                        if (leaftag.ROW_DATA != null)
                        {
                            // Take(10) keeps the first ten in server order. With 13 tags
                            // Listofleaftag gets 10 and Listofleaftag2 the other 3, giving "3 more
                            // services"; with exactly 10 there is no second list and
                            // Admoreservices is false.
                            Listofleaftag = leaftag.ROW_DATA.Take(10).ToList();

                            if (leaftag.ROW_DATA.Count > 10)
                            {
                                Listofleaftag2 = leaftag.ROW_DATA.Skip(10).ToList();

                                Listofleaftag2.Count().ToString();

                                Adcountservices = Listofleaftag2.Count().ToString() + " more services";
                                Admoreservices = true;
                            }
                            else
                            {
                                isleaftag = false;
                                Admoreservices = false;
                            }
                        }
                        else
                        {
                            // A null list falls back to the primary tag instead of the tag list.
                            isleaftag = false;
                            isprimetag = true;
                        }
                        // Raised by hand because the Admoreservices and Adcountservices setters
                        // notify nothing.
                        OnPropertyChanged("Admoreservices");
                        OnPropertyChanged("Adcountservices");
                    }
                    else
                    {
                        // A restype other than 1 hides the tag section entirely and clears both
                        // tag flags.
                        istagvisible = false;
                        isleaftag = false;
                        isprimetag = false;
                    }







                    // Keys on the global Commonsettings._ls_resptype, not on restype. Type 1 fills
                    // the basic info and enables call and mail; any other value hides the basic
                    // info tab and opens the notes section instead.
                    if (Commonsettings._ls_resptype == 1)
                    {
                        Callandmailavail = true;

                        primarytag = response.ROW_DATA[0].primarytag;

                        title = response.ROW_DATA[0].title;
                        shortdesc = response.ROW_DATA[0].shortdesc;
                        if (!string.IsNullOrEmpty(response.ROW_DATA[0].shortdesc))
                        {
                            descavail = true;
                        }

                        if (!string.IsNullOrEmpty(response.ROW_DATA[0].needdate))
                        {
                            needdate = response.ROW_DATA[0].needdate.ToString();
                            needdateavail = true;
                        }

                        Iscallormailtabavail = true;

                    }
                    else
                    {
                        Callandmailavail = false;

                        Basicinfovisible = false;
                        Basicmenuavail = false;
                        NotesVisible = true;

                        Iscallormailtabavail = false;
                    }

                    // Converted with ToString, so the comparisons with "1" below work the same
                    // whether the row holds a number or a string.
                    sBookmarkstatus = response.ROW_DATA[0].bookmarkstatus.ToString();

                    detailDate = response.ROW_DATA[0].crdate.ToString("MMMM yyyy");

                    detailTime = response.ROW_DATA[0].crdate.ToString("hh.mm tt");




                    if (!string.IsNullOrEmpty(response.ROW_DATA[0].notes))
                    {
                        dbnotes = response.ROW_DATA[0].notes.ToString();
                    }

                    if (restype == 1)
                    {
                        if (!string.IsNullOrEmpty(response.ROW_DATA[0].city))
                        {
                            city = response.ROW_DATA[0].city.ToString();
                            cityavail = true;
                        }
                    }



                    // Looked up again after the tag request's await, so the title and toolbar
                    // changes go to the page on top now.
                    currentPage = GetCurrentPage();

                    // A null or empty title falls back to "Response Details".
                    if (string.IsNullOrEmpty(response.ROW_DATA[0].title))
                    {
                        currentPage.Title = "Response Details";
                    }
                    else
                    {
                        currentPage.Title = response.ROW_DATA[0].title.ToString();
                    }


                    // The toolbar item is found by name; its icon is filled for status "1" and
                    // outlined for any other value.
                    var Detailfb = currentPage.FindByName<ToolbarItem>("Detailfavicon");

                    if (sBookmarkstatus == "1")
                    {
                        Detailfb.Icon = "SaveIconWhiteFill.png";
                    }
                    else
                    {
                        Detailfb.Icon = "SaveIconWhite.png";
                    }


                    // Status precedence, first match wins: completedflag 1, then non-empty
                    // feedback text, then replytorespflag 1, then callattempted 1, then
                    // responsetype "50", then adshourflag 1. Example: completedflag 0, empty
                    // feedback, replytorespflag 1 and callattempted 1 gives "Quote sent". If only
                    // feedbackdelivered is "1" with empty feedback, no inner branch matches and
                    // leadstatus and callrespimg keep their previous values.
                    if (response.ROW_DATA[0].completedflag == 1 || response.ROW_DATA[0].feedbackdelivered == "1" || response.ROW_DATA[0].callattempted == 1 || response.ROW_DATA[0].replytorespflag == 1 || response.ROW_DATA[0].adshourflag == 1 || response.ROW_DATA[0].responsetype == "50")
                    {
                        if (response.ROW_DATA[0].completedflag == 1)
                        {
                            var attempttxt = currentPage.FindByName<Label>("attempttxt");
                            attempttxt.TextColor = Color.FromHex("#028369");
                            leadstatus = "Job done";

                            callrespimg = "CheckedSymbol2.png";
                        }
                        else if (response.ROW_DATA[0].feedback != "" && response.ROW_DATA[0].feedback != null)
                        {
                            var attempttxt = currentPage.FindByName<Label>("attempttxt");
                            attempttxt.TextColor = Color.FromHex("#2213ec");

                            // Only this exact sentence maps to "Call back"; any other feedback
                            // text, even a small variation, is shown as "Not converted".
                            if (response.ROW_DATA[0].feedback == "I was asked to call later")
                            {
                                leadstatus = "Call back";
                            }
                            else
                            {
                                leadstatus = "Not converted";
                            }


                            callrespimg = "NotOpenIcon.png";
                        }
                        else if (response.ROW_DATA[0].replytorespflag == 1)
                        {
                            var attempttxt = currentPage.FindByName<Label>("attempttxt");
                            attempttxt.TextColor = Color.FromHex("#033d7d");
                            leadstatus = "Quote sent";
                            callrespimg = "EmailResponse.png";
                        }
                        else if (response.ROW_DATA[0].callattempted == 1)
                        {
                            var attempttxt = currentPage.FindByName<Label>("attempttxt");
                            attempttxt.TextColor = Color.FromHex("#033d7d");
                            leadstatus = "Attempted";

                            callrespimg = "AttemptedIcon.png";

                        }
                        else if (response.ROW_DATA[0].responsetype == "50")
                        {
                            // responsetype is compared as the string "50" and gets the same label
                            // and icon as an attempted call.
                            var attempttxt = currentPage.FindByName<Label>("attempttxt");
                            attempttxt.TextColor = Color.FromHex("#033d7d");
                            leadstatus = "Attempted";

                            callrespimg = "AttemptedIcon.png";
                        }
                        else if (response.ROW_DATA[0].adshourflag == 1)
                        {
                            var attempttxt = currentPage.FindByName<Label>("attempttxt");
                            attempttxt.TextColor = Color.FromHex("#ac6a03");
                            leadstatus = "New";

                            callrespimg = "HotIcon.png";
                        }
                    }
                    else if (response.ROW_DATA[0].callattempted == 0 && response.ROW_DATA[0].replytorespflag == 0)
                    {
                        // Reached when none of the outer conditions holds; values other than 0 and
                        // 1 in these two flags match neither branch and leave the status
                        // unchanged.
                        var attempttxt = currentPage.FindByName<Label>("attempttxt");
                        attempttxt.TextColor = Color.FromHex("#2213ec");
                        leadstatus = "Lead yet to respond";
                        callrespimg = "NotOpenIcon.png";

                    }

                    // Uses the server's resptype and runs after the tag block, so it overrides the
                    // isprimetag = true that a null tag list set.
                    if (resptype != 1)
                    {

                        isprimetag = false;
                    }

                    _Dialog.HideLoading();
                }
                catch (Exception exc)
                {
                    _Dialog.HideLoading();
                    exc.Message.ToString();
                }
            }
            else
            {
                // Offline path: no request is made; the no-connection panel replaces the detail
                // content and the button strip until retrydetail succeeds.
                _Dialog.HideLoading();
                var currentPage = GetCurrentPage();

                var nointernetsw = currentPage.FindByName<StackLayout>("nointernet");
                var Detailbtnsvisible = currentPage.FindByName<StackLayout>("Detailbtnsvisible");
                var overalldetail = currentPage.FindByName<StackLayout>("overalldetail");


                nointernetsw.IsVisible = true;
                Detailbtnsvisible.IsVisible = false;
                overalldetail.IsVisible = false;
            }
        }



        /// <summary>
        /// Shows the content and strip again before reloading; the load may hide the strip once
        /// more based on the row's flags.
        /// </summary>
        public void retrydetail()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var currentPage = GetCurrentPage();

                var nointernetsw = currentPage.FindByName<StackLayout>("nointernet");
                var Detailbtnsvisible = currentPage.FindByName<StackLayout>("Detailbtnsvisible");
                var overalldetail = currentPage.FindByName<StackLayout>("overalldetail");


                nointernetsw.IsVisible = false;
                Detailbtnsvisible.IsVisible = true;
                overalldetail.IsVisible = true;

                GetSingledataDetails();
            }
        }




        /// <summary>
        /// The four tab methods share one pattern: find the four marker BoxViews and labels by
        /// name, give the chosen tab the selected colors and the others the plain ones, then set
        /// exactly one section flag. A failed lookup is swallowed by the catch.
        /// </summary>
        public void Gotobasicinfo()
        {
            try
            {
                _Dialog.ShowLoading("");
                var currentPage = GetCurrentPage();
                var basicinfobxvw = currentPage.FindByName<BoxView>("basicinfobxvw");
                var notesbxvw = currentPage.FindByName<BoxView>("notesbxvw");
                var historybxvw = currentPage.FindByName<BoxView>("historybxvw");
                var tagsbxvw = currentPage.FindByName<BoxView>("tagsbxvw");

                basicinfobxvw.BackgroundColor = Color.FromHex("#2e74f0");
                notesbxvw.BackgroundColor = historybxvw.BackgroundColor = tagsbxvw.BackgroundColor = Color.FromHex("#ffffff");

                var basicinfotxt = currentPage.FindByName<Label>("basicinfotxt");
                var notestxt = currentPage.FindByName<Label>("notestxt");
                var historytxt = currentPage.FindByName<Label>("historytxt");
                var tagstxt = currentPage.FindByName<Label>("tagstxt");

                basicinfotxt.TextColor = Color.FromHex("#2e74f0");
                notestxt.TextColor = historytxt.TextColor = tagstxt.TextColor = Color.FromHex("#212121");

                // Self-assignments that only raise PropertyChanged, so bindings re-read these two
                // values when the tab opens.
                primarytag = primarytag;
                shortdesc = shortdesc;
                Basicinfovisible = true;
                NotesVisible = false;
                HistoryVisible = false;
                TagsVisible = false;

                _Dialog.HideLoading();
            }
            catch (Exception exc)
            {



            }
        }

        /// <summary>
        /// Same pattern as Gotobasicinfo with the notes marker selected; whether the editor or the
        /// saved notes show is left as it was.
        /// </summary>
        public void GotoNotes()
        {
            try
            {
                _Dialog.ShowLoading("");
                var currentPage = GetCurrentPage();
                var basicinfobxvw = currentPage.FindByName<BoxView>("basicinfobxvw");
                var notesbxvw = currentPage.FindByName<BoxView>("notesbxvw");
                var historybxvw = currentPage.FindByName<BoxView>("historybxvw");
                var tagsbxvw = currentPage.FindByName<BoxView>("tagsbxvw");

                notesbxvw.BackgroundColor = Color.FromHex("#2e74f0");
                basicinfobxvw.BackgroundColor = historybxvw.BackgroundColor = tagsbxvw.BackgroundColor = Color.FromHex("#ffffff");

                var basicinfotxt = currentPage.FindByName<Label>("basicinfotxt");
                var notestxt = currentPage.FindByName<Label>("notestxt");
                var historytxt = currentPage.FindByName<Label>("historytxt");
                var tagstxt = currentPage.FindByName<Label>("tagstxt");

                notestxt.TextColor = Color.FromHex("#2e74f0");
                basicinfotxt.TextColor = historytxt.TextColor = tagstxt.TextColor = Color.FromHex("#212121");

                Basicinfovisible = false;
                NotesVisible = true;
                HistoryVisible = false;
                TagsVisible = false;

                _Dialog.HideLoading();
            }
            catch (Exception exc)
            {



            }
        }

        /// <summary>
        /// Switches the tab highlight first, then loads history from the server each time the tab
        /// is opened. A failure hides the loader and leaves the tab as it was.
        /// </summary>
        public async void GotoHistory()
        {
            try
            {
                _Dialog.ShowLoading("");
                var currentPage = GetCurrentPage();
                var basicinfobxvw = currentPage.FindByName<BoxView>("basicinfobxvw");
                var notesbxvw = currentPage.FindByName<BoxView>("notesbxvw");
                var historybxvw = currentPage.FindByName<BoxView>("historybxvw");
                var tagsbxvw = currentPage.FindByName<BoxView>("tagsbxvw");

                historybxvw.BackgroundColor = Color.FromHex("#2e74f0");
                notesbxvw.BackgroundColor = tagsbxvw.BackgroundColor = Color.FromHex("#ffffff");
                // historybxvw is set to the selected color twice; the end state matches the other
                // tabs: history selected, the other three white.
                historybxvw.BackgroundColor = Color.FromHex("#2e74f0");
                basicinfobxvw.BackgroundColor = Color.FromHex("#ffffff");

                var basicinfotxt = currentPage.FindByName<Label>("basicinfotxt");
                var notestxt = currentPage.FindByName<Label>("notestxt");
                var historytxt = currentPage.FindByName<Label>("historytxt");
                var tagstxt = currentPage.FindByName<Label>("tagstxt");

                historytxt.TextColor = Color.FromHex("#2e74f0");
                notestxt.TextColor = basicinfotxt.TextColor = tagstxt.TextColor = Color.FromHex("#212121");

                Basicinfovisible = false;
                NotesVisible = false;
                HistoryVisible = true;
                TagsVisible = false;

                // Requested after the flags are set, so the history section is already visible
                // with its previous rows while the request runs.
                var responseitems = await RestService.For<IHome>(Commonsettings.ServicesAPI).Resphistory(Commonsettings.Adid, sRespid);
                var listsw = currentPage.FindByName<ListView>("listdatahistory");
                var nohistorystack = currentPage.FindByName<StackLayout>("nohistorystack");
                // An empty list hides the ListView and shows the no-history panel instead.
                if (responseitems.ROW_DATA.Count > 0)
                {
                    listsw.IsVisible = true;
                    nohistorystack.IsVisible = false;
                    foreach (var data in responseitems.ROW_DATA)
                    {
                        // Exact, case-sensitive match on "call"; every other type, empty included,
                        // gets the mail icon.
                        if (data.type == "call")
                        {
                            data.image = "phonesymbol2.png";

                        }
                        else
                        {
                            data.image = "contactmail.png";
                        }

                        // Filled in before binding so the item template sees it: day, full month
                        // name and year, then the twelve-hour time with a dot.
                        data.dateandtime = data.crdate.ToString("dd MMMM yyyy") + ", " + data.crdate.ToString("hh.mm tt");
                    }

                    // Clearing first makes the ListView drop its old rows before the new list is
                    // bound.
                    listsw.ItemsSource = null;

                    listsw.ItemsSource = responseitems.ROW_DATA;

                    // Each row counts 40 plus 10, so 50 per row: 4 entries give a Height of 200.
                    Height = (responseitems.ROW_DATA.Count * 40) + (responseitems.ROW_DATA.Count * 10);
                    OnPropertyChanged("Height");
                }
                else
                {
                    listsw.IsVisible = false;
                    nohistorystack.IsVisible = true;
                }

                _Dialog.HideLoading();
            }
            catch (Exception exc)
            {
                _Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Same pattern as the other tab methods, but without showing the loading indicator.
        /// </summary>
        public void GotoTags()
        {
            try
            {
                var currentPage = GetCurrentPage();
                var basicinfobxvw = currentPage.FindByName<BoxView>("basicinfobxvw");
                var notesbxvw = currentPage.FindByName<BoxView>("notesbxvw");
                var historybxvw = currentPage.FindByName<BoxView>("historybxvw");
                var tagsbxvw = currentPage.FindByName<BoxView>("tagsbxvw");

                tagsbxvw.BackgroundColor = Color.FromHex("#2e74f0");
                basicinfobxvw.BackgroundColor = notesbxvw.BackgroundColor = historybxvw.BackgroundColor = Color.FromHex("#ffffff");

                var basicinfotxt = currentPage.FindByName<Label>("basicinfotxt");
                var notestxt = currentPage.FindByName<Label>("notestxt");
                var historytxt = currentPage.FindByName<Label>("historytxt");
                var tagstxt = currentPage.FindByName<Label>("tagstxt");

                tagstxt.TextColor = Color.FromHex("#2e74f0");
                historytxt.TextColor = notestxt.TextColor = basicinfotxt.TextColor = Color.FromHex("#212121");

                Basicinfovisible = false;
                NotesVisible = false;
                HistoryVisible = false;
                TagsVisible = true;
            }
            catch (Exception exc)
            {


            }
        }

        /// <summary>
        /// Sends 1 (bookmark) only when the current status is "0". Any other status, including "1"
        /// or empty, sends 0. The icon and local status flip only if the server returns at least
        /// one row. A request failure hides the loader and leaves the icon as it was.
        /// </summary>
        public async void Favouriteclick()
        {
            try
            {
                _Dialog.ShowLoading("");
                var currentPage = GetCurrentPage();

                var Detailfavicon = currentPage.FindByName<ToolbarItem>("Detailfavicon");

                int sBookmarkstatusvalue = 0;

                if (sBookmarkstatus == "0")
                {
                    sBookmarkstatusvalue = 1;
                }

                // Sends both the global type and restype; only the row count of the reply is
                // checked, not its contents.
                var responseitems = await RestService.For<ILead>(Commonsettings.ServicesAPI).SaveandremoveBizfavorite(Commonsettings.Adid, sRespid, sBookmarkstatusvalue, Commonsettings._ls_resptype,restype);
                var dataavail = responseitems.ROW_DATA.Count;

                if (dataavail > 0)
                {

                    // The flip follows the status read before the request: starting from "" a
                    // successful save leaves "0" and the outlined icon, so the next tap sends 1.
                    if (sBookmarkstatus == "0")
                    {
                        Detailfavicon.Icon = "SaveIconWhiteFill.png";
                        sBookmarkstatus = "1";
                    }
                    else
                    {
                        Detailfavicon.Icon = "SaveIconWhite.png";
                        sBookmarkstatus = "0";
                    }
                }

                _Dialog.HideLoading();
            }
            catch (Exception exc)
            {
                _Dialog.HideLoading();
            }

        }




        /// <summary>
        /// Only swaps visibility; editornotes is not cleared here, so it still holds the last text
        /// typed.
        /// </summary>
        public void Taptoaddnotes()
        {
            dbnotesvisible = false;
            Addnotesvisible = true;

        }

        /// <summary>
        /// The displayed notes are replaced with the editor text before the server call. A failed
        /// save puts the old notes back and opens the editor again with the new text.
        /// </summary>
        public async void Addnotessubmit()
        {

            string oldnotes = dbnotes;
            dbnotesvisible = true;
            Addnotesvisible = false;

            dbnotes = editornotes;

            try
            {
                // The reply is not inspected; only an exception from the request restores the old
                // notes.
                var addnotes = await RestService.For<IHome>(Commonsettings.ServicesAPI).Addnotes(Commonsettings.Adid, sRespid, editornotes, Convert.ToString(Commonsettings._ls_resptype));

            }
            catch (Exception exc)
            {
                dbnotes = oldnotes;
                dbnotesvisible = false;
                Addnotesvisible = true;
            }

        }

        /// <summary>
        /// Two paths chosen by iscallconnetct. With 1, the call API returns a relay number and pin;
        /// the loader is hidden before the pin dialog so it does not cover it, and only a
        /// confirmation dials and logs. Any other value dials sMobileno at once and logs the call.
        /// </summary>
        public async void Makeacalltouser()
        {
            try
            {
                if (iscallconnetct == 1)
                {

                    _Dialog.ShowLoading("");

                    string deviceId = Commonsettings.UserDeviceId;

                    // The number lookup goes to Commonsettings.CallAPI, while the call history is
                    // saved through ServicesAPI.
                    var callApi = RestService.For<ILead>(Commonsettings.CallAPI);


                    var mobileos = Commonsettings.UserMobileOS;

                    var twilionumdata = await callApi.gettwilionumber(Commonsettings.Adid, sRespid, mobileos, deviceId);

                    string pin = twilionumdata.pin;

                    var countrycode = twilionumdata.countrycode;

                    _Dialog.HideLoading();

                    // Acr.UserDialogs takes the message first and the title second, so the pin
                    // shows as the dialog title; the cancel label is an empty string.
                    var userconfirmation = await _Dialog.ConfirmAsync("To connect, please enter this pin in dial pad after dialing user phone number.", pin, "OK", "");
                    if (userconfirmation)
                    {
                        var phoneDialer = CrossMessaging.Current.PhoneDialer;
                        // The call history below is saved whether or not the device could place
                        // the call, since it sits outside this check.
                        if (phoneDialer.CanMakePhoneCall)
                        {
                            phoneDialer.MakePhoneCall(twilionumdata.twilionumber);
                        }

                        // The relay path logs the call with the server's resptype, while the
                        // direct path below uses restype.
                        var savehistory = await RestService.For<ILead>(Commonsettings.ServicesAPI).SaveCallhistory(Commonsettings.Adid, sRespid,resptype);

                    }

                }
                else
                {
                    var phoneDialer = CrossMessaging.Current.PhoneDialer;
                    // As on the relay path, the log request runs even when the dialer cannot place
                    // calls.
                    if (phoneDialer.CanMakePhoneCall)
                    {
                        phoneDialer.MakePhoneCall(sMobileno);
                    }
                    var savehistory = await RestService.For<ILead>(Commonsettings.ServicesAPI).SaveCallhistory(Commonsettings.Adid, sRespid, restype);
                }

            }
            catch (Exception exc1)
            {
                _Dialog.HideLoading();

            }

        }

        /// <summary>
        /// Opens the reply page modally with values from the load; before the load finishes sEmail
        /// is empty and name is null.
        /// </summary>
        public async void Openreplypage()
        {
            await GetCurrentPage().Navigation.PushModalAsync(new Views.Reply_Mail(sEmail, sRespid, Commonsettings.Adid, name,resptype.ToString()));
        }

        /// <summary>
        /// Shows the service page as an animated popup through PopupNavigation; the push is not
        /// awaited, so the command returns at once.
        /// </summary>
        public void Servicedelivered()
        {
            GetCurrentPage();

            PopupNavigation.Instance.PushAsync(new Service_Deliver(sRespid,resptype), true);
        }

        /// <summary>
        /// Pushes the feedback page onto the current page's navigation stack as a normal page, not
        /// a modal.
        /// </summary>
        public async void Leadfeedback()
        {
            await GetCurrentPage().Navigation.PushAsync(new LeadFeedback_1(sRespid, resptype));
        }

        public void singlehistory()
        {


        }

        /// <summary>
        /// Every caller here passes the name explicitly; the CallerMemberName default would only
        /// fill in a call made without arguments. With no subscribers the ?. skips the event.
        /// </summary>
        void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the last page of the main page's navigation stack, or null when the stack is
        /// empty. Every named-element lookup in this class goes through it, so they all act on that
        /// top page.
        /// </summary>
        Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }

    }
}
