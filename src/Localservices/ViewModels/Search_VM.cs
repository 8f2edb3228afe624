/*
 * Drives the search and date-filter sheet for responses. The constructor wires the date commands
 * when opened as the filter page and the search commands otherwise, and it seeds the search fields
 * from the incoming Filtersinfo. Tag and status choices come from overlay lists, and typed city
 * text triggers a remote suggestion lookup whose chosen row supplies the city URL. Each finishing
 * action packs the choices into a new Filtersinfo with page 1 and the shared adid and user id. It
 * then closes the modal, pushes a results page and removes the page that was on top before.
 */
using Acr.UserDialogs;
using Refit;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    public class Search_VM : INotifyPropertyChanged
    {
        public bool _iscustondate;
        public bool _cityvisible;
        IUserDialogs _Dialog = UserDialogs.Instance;
        /// <summary>
        /// All three dates start at today with no time part; Clickcustomdate reads Date and Todate
        /// when building the range.
        /// </summary>
        DateTime _Date = DateTime.Now.Date, _Todate = DateTime.Now.Date, _maxdate = DateTime.Now.Date;
        /// <summary>
        /// Copied from the incoming filter. A value of "1" sends the date and search actions to the
        /// Saved page instead of a responses page, and the value is passed on in every new
        /// Filtersinfo.
        /// </summary>
        string isbookmark = "";
        public event PropertyChangedEventHandler PropertyChanged;
        public Command ContentViewTap { get; set; }
        public Command PopupContentTap { get; set; }
        public Command PopupresponseTap { get; set; }
        public List<leaftags> _tagslist { get; set; }
        private bool _isnotintrstdblk;
        private bool _responseblk;
        private bool _responseviewvisible;
        private bool _contentviewvisible;
        /// <summary>
        /// Trainingcity holds the typed city text and SelTrainingcity the text of the last chosen
        /// suggestion. Selcity holds that suggestion's URL value, which is what the search actually
        /// sends as newcityurl.
        /// </summary>
        public string _trcity = "";
        public string _name = "";
        public string _seltrcity = "";
        public string _selcity = "";
        /// <summary>
        /// Display labels for the chosen status and tag; the values sent to the search are kept
        /// separately in respstatus and tagid.
        /// </summary>
        private string _resptext = "";
        private string _servicetext = "";
        /// <summary>
        /// Filled only in the search branch of the constructor; daysdata is filled only in the
        /// filter branch.
        /// </summary>
        public List<Models.Search> response { get; set; }
        public List<Datefilters> daysdata { get; set; }
        public Command Tapselecttags { get; set; }
        public Command Tapopentags { get; set; }
        public Command Tapopenrespstatus { get; set; }
        public Command Tapselectrespstatus { get; set; }
        public Command Cityajaxcommand { get; set; }
        public Command Tapsearch { get; set; }
        public Command Tapreset { get; set; }
        public Command Tapselectdate { get; set; }
        public Command Tapclickcustomdate { get; set; }
        public Command TapOpencustomdate { get; set; }
        public List<leaftags> tagslist
        {
            get { return _tagslist; }
            set
            {
                _tagslist = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("tagslist"));
            }
        }
        /// <summary>
        /// Date, Todate and maxdate raise no change notification, so assigning them from code does
        /// not refresh bound controls.
        /// </summary>
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                _Date = value;
            }
        }
        public DateTime Todate
        {
            get { return _Todate; }
            set
            {
                _Todate = value;
            }
        }
        public DateTime maxdate
        {
            get { return _maxdate; }
            set
            {
                _maxdate = value;
            }
        }
        /// <summary>
        /// Each entry's noofdays goes to Selectdate. There "0" is handled as the whole range, and
        /// any other value goes into Filtersinfo.days unchanged, e.g. Last 7 days sends "7".
        /// </summary>
        public List<Datefilters> datelist = new List<Datefilters>()
        {
            new Datefilters(){day="All",noofdays="0"},
            new Datefilters() {day="Today",noofdays="-1" },
            new Datefilters() {day="Yesterday",noofdays="1" },
            new Datefilters() {day="Last 3 days",noofdays="3" },
            new Datefilters() {day="Last 7 days",noofdays="7" },
            new Datefilters() {day="Last 15 days",noofdays="15" },
            new Datefilters() {day="Last 1 month",noofdays="30" },
            new Datefilters() {day="Last 2 months",noofdays="60" },
            new Datefilters() {day="Custom",noofdays="custom" },

        };
        /// <summary>
        /// Fixed status choices. Selectrespstatus sends the id as a string in Filtersinfo.flag,
        /// e.g. Quote sent becomes "3", while the label is kept in resptext.
        /// </summary>
        public List<Models.Search> responsestatus = new List<Models.Search>()
        {
            new Models.Search(){responsestatus="Job done",responsestatusid=1},
            new Models.Search() {responsestatus="Not converted",responsestatusid=8 },
            new Models.Search() {responsestatus="Call back",responsestatusid=7 },
            new Models.Search() {responsestatus="Quote sent",responsestatusid=3 },
            new Models.Search() {responsestatus="Call attempted",responsestatusid=4 },
            new Models.Search() {responsestatus="Lead yet to respond",responsestatusid=9},
        };
        /// <summary>
        /// tagid and respstatus belong to this instance, so each Search starts from the filter it
        /// is given; Clickreset clears them.
        /// </summary>
        public string tagid = "";
        public string respstatus = "";
        /// <summary>
        /// Any page value other than "filter" selects the search mode. In that mode a field is
        /// restored from info only when the incoming value is neither null nor empty.
        /// </summary>
        public Search_VM(string page, Filtersinfo info)
        {
            isbookmark = info.bookmarked;
            // In the filter branch the tag, status, city and name fields are left empty.
            if (page == "filter")
            {
                daysdata = datelist;
                Tapselectdate = new Command<string>(Selectdate);
                Tapclickcustomdate = new Command(Clickcustomdate);
                TapOpencustomdate = new Command(Opencustomdate);
            }
            else
            {
                // Getleaftags hides this indicator once its request finishes or throws.
                _Dialog.ShowLoading("");
                response = responsestatus;
                // Getleaftags is async void and is not awaited, so the constructor returns before
                // the tags arrive; the tagslist setter raises a change when they do.
                Getleaftags();
                Tapselecttags = new Command<leaftags>(selecttags);
                Tapselectrespstatus = new Command<Models.Search>(Selectrespstatus);
                Tapopentags = new Command(Opentags);
                Tapopenrespstatus = new Command(Openrespstatus);
                ContentViewTap = new Command(Closecontentview);
                PopupContentTap = new Command(showcontentview);
                PopupresponseTap = new Command(showresponseview);
                Cityajaxcommand = new Command<Cityajax>(Selectajaxcity);
                Tapsearch = new Command(Clicksearch);
                Tapreset = new Command(Clickreset);
                // Trainingcity is set while SelTrainingcity still differs, so its setter starts a
                // city lookup. That lookup clears Selcity before its first await. The next two
                // lines then store the chosen text and URL, and the lookup may still show
                // suggestions when it returns.
                if (info.newcityurl != "" && info.newcityurl != null)
                {
                    Trainingcity = info.city;
                    SelTrainingcity = info.city;
                    Selcity = info.newcityurl;
                }
                if (info.leaftype != "" && info.leaftype != null)
                {
                    // Tag and status travel as value-and-label pairs. Clicksearch writes them to
                    // leaftype/tagname and flag/responsestatus, and these lines read them back.
                    tagid = info.leaftype;
                    servicetext = info.tagname;
                }
                if (info.flag != "" && info.flag != null)
                {
                    respstatus = info.flag;
                    resptext = info.responsestatus;
                }
                if (info.searchtxt != "" && info.searchtxt != null)
                {
                    Name = info.searchtxt;
                }
            }
        }
        /// <summary>
        /// Only reveals the custom date controls; no navigation happens until Clickcustomdate runs.
        /// </summary>
        public void Opencustomdate()
        {
            iscustondate = true;
        }
        /// <summary>
        /// Sends the custom range as yyyy-MM-dd in the invariant culture, so the text does not
        /// follow the device's culture or calendar.
        /// </summary>
        public async void Clickcustomdate()
        {
            // Captured before the modal is popped. GetCurrentPage reads the main navigation stack,
            // which does not hold modal pages, so this is the page beneath the sheet.
            var currpage = GetCurrentPage();
            Filtersinfo info = new Filtersinfo();
            info.bookmarked = isbookmark;
            info.pageno = "1";
            info.adid = Helpers.Commonsettings.Adid;
            info.guserid = Helpers.Commonsettings.Userguserid;
            info.isfilter = "1";
            info.fromdate = Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            info.todate = Todate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            await currpage.Navigation.PopModalAsync(true);
            // Bookmarked filters go to Saved, which receives no filter. Otherwise a shared
            // response type of 0 picks Callresponses and any other value picks Mailresponses.
            if (isbookmark == "1")
            {
                await currpage.Navigation.PushAsync(new Saved());
            }
            else if (Helpers.Commonsettings._ls_resptype == 0)
            {
                await currpage.Navigation.PushAsync(new Callresponses(Helpers.Commonsettings.Adid, "", 0, info));
            }
            else
            {
                await currpage.Navigation.PushAsync(new Mailresponses(info));
            }
            // After the push the new page is last, so Count - 2 is the page that was on top
            // before. Removing it lets the new results take its place instead of stacking above
            // it, which needs at least two pages on the stack.
            currpage.Navigation.RemovePage(currpage.Navigation.NavigationStack[currpage.Navigation.NavigationStack.Count - 2]);
        }
        /// <summary>
        /// For "0" it sends a fixed start date and today, both formatted MM/dd/yyyy in the
        /// invariant culture, as fromdate and todate. For any other value it sets only days.
        /// </summary>
        public async void Selectdate(string noofdays)
        {
            var currpage = GetCurrentPage();
            Filtersinfo info = new Filtersinfo();
            info.bookmarked = isbookmark;
            info.pageno = "1";
            info.adid = Helpers.Commonsettings.Adid;
            info.guserid = Helpers.Commonsettings.Userguserid;
            info.isfilter = "1";
            if (noofdays == "0")
            {
                info.fromdate = "01/01/2014";
                info.todate = DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                info.days = noofdays;
            }
            await currpage.Navigation.PopModalAsync(true);
            if (isbookmark == "1")
            {
                await currpage.Navigation.PushAsync(new Saved());
            }
            else if (Helpers.Commonsettings._ls_resptype == 0)
            { await currpage.Navigation.PushAsync(new Callresponses(Helpers.Commonsettings.Adid, "", 0, info)); }
            else
            {
                await currpage.Navigation.PushAsync(new Mailresponses(info));
            }
            currpage.Navigation.RemovePage(currpage.Navigation.NavigationStack[currpage.Navigation.NavigationStack.Count - 2]);
        }
        /// <summary>
        /// Clears every search field before copying them, so searchtxt, newcityurl, flag and
        /// leaftype all go out as empty strings with isfilter "0". It always pushes Mailresponses,
        /// whatever isbookmark or the response type holds.
        /// </summary>
        public async void Clickreset()
        {
            Name = "";
            respstatus = "";
            Selcity = "";
            tagid = "";
            // Trainingcity is cleared while SelTrainingcity still holds any earlier choice, so if
            // a city had been set its setter starts a lookup for the empty text.
            Trainingcity = "";
            SelTrainingcity = "";
            servicetext = "";
            resptext = "";
            var currpage = GetCurrentPage();
            Filtersinfo info = new Filtersinfo();
            info.bookmarked = isbookmark;
            info.pageno = "1";
            info.adid = Helpers.Commonsettings.Adid;
            info.guserid = Helpers.Commonsettings.Userguserid;
            info.searchtxt = Name;
            info.newcityurl = Selcity;
            info.flag = respstatus;
            info.leaftype = tagid;
            info.isfilter = "0";
            await currpage.Navigation.PopModalAsync(true);
            await currpage.Navigation.PushAsync(new Mailresponses(info));
            currpage.Navigation.RemovePage(currpage.Navigation.NavigationStack[currpage.Navigation.NavigationStack.Count - 2]);
        }
        public async void Clicksearch()
        {
            // At least one of name, chosen city URL, status id or tag id must be non-empty. Typed
            // city text alone does not count, because Selcity is filled only by picking a
            // suggestion or by the constructor, and it is cleared whenever the text changes.
            if (Name != "" || Selcity != "" || respstatus != "" || tagid != "")
            {
                Page currpage = GetCurrentPage();
                Filtersinfo info = new Filtersinfo();
                info.bookmarked = isbookmark;
                info.pageno = "1";
                info.adid = Helpers.Commonsettings.Adid;
                info.guserid = Helpers.Commonsettings.Userguserid;
                info.searchtxt = Name;
                info.newcityurl = Selcity;
                info.flag = respstatus;
                info.leaftype = tagid;
                info.isfilter = "0";
                // The display labels travel with the ids, so a Search_VM built from this filter
                // can show them again.
                info.city = Trainingcity;
                info.tagname = servicetext;
                info.responsestatus = resptext;
                await currpage.Navigation.PopModalAsync(true);
                // Unlike the date actions there is no response-type check here: non-bookmarked
                // searches always go to Mailresponses.
                if (isbookmark == "1")
                { await currpage.Navigation.PushAsync(new Saved()); }
                else
                {
                    await currpage.Navigation.PushAsync(new Mailresponses(info));
                }
                currpage.Navigation.RemovePage(currpage.Navigation.NavigationStack[currpage.Navigation.NavigationStack.Count - 2]);
            }
            else
            {
                _Dialog.Toast("Please choose any one of the above");
            }
        }
        /// <summary>
        /// Returns the last page of the main page's navigation stack, or null when that stack is
        /// empty.
        /// </summary>
        public static Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
        /// <summary>
        /// This setter, like the other setters that compare first, raises PropertyChanged only on a
        /// real change. tagslist, CityAjax, the label properties and the overlay properties raise
        /// it on every assignment.
        /// </summary>
        public bool iscustondate
        {
            get { return _iscustondate; }
            set
            {
                if (_iscustondate != value)
                {
                    _iscustondate = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("iscustondate"));
                }
            }
        }
        /// <summary>
        /// Each change of the typed text starts a new lookup unless the text equals
        /// SelTrainingcity, which is how picking a suggestion avoids searching again. The lookup
        /// clears Selcity, so editing the text drops an earlier chosen city.
        /// </summary>
        public string Trainingcity
        {
            get { return _trcity; }
            set
            {
                if (_trcity != value)
                {
                    _trcity = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Trainingcity"));
                    if (SelTrainingcity != _trcity)
                    {
                        ajaxcity(_trcity);
                    }
                }
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name"));
                }
            }
        }
        public string SelTrainingcity
        {
            get { return _seltrcity; }
            set
            {
                if (_seltrcity != value)
                {
                    _seltrcity = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SelTrainingcity"));
                }
            }
        }
        public string Selcity
        {
            get { return _selcity; }
            set
            {
                if (_selcity != value)
                {
                    _selcity = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Selcity"));
                }
            }
        }
        public List<Cityajax> _cityajax { get; set; }
        public List<Cityajax> CityAjax
        {
            get { return _cityajax; }
            set
            {
                _cityajax = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CityAjax"));
            }
        }
        public bool CityVisible
        {
            get { return _cityvisible; }
            set
            {
                if (_cityvisible != value)
                {
                    _cityvisible = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CityVisible"));
                }
            }
        }
        /// <summary>
        /// Loads suggestions for the typed text from the login API with the "all" option. Each row
        /// gets fullcity as "city, statecode", e.g. city A with statecode B gives "A, B". The list
        /// is shown only when rows came back, and any exception hides it without an error message.
        /// </summary>
        public async void ajaxcity(string city)
        {
            // Runs before the first await, so Selcity is empty as soon as the text changes, even
            // if the request later fails.
            Selcity = "";
            try
            {
                Cityajaxlist cities = await RestService.For<ILead>(Helpers.Commonsettings.LoginAPI).Getcityajax(city, "all");
                if (cities.ROW_DS != null)
                {
                    foreach (Cityajax suggestion in cities.ROW_DS)
                    {
                        suggestion.fullcity = suggestion.city + ", " + suggestion.statecode;
                    }
                    CityVisible = true;
                }
                else
                {
                    // When ROW_DS is null, the assignment below also sets CityAjax to null.
                    CityVisible = false;
                }
                // Handed to the list only now: its rows read fullcity once, when they are built.
                CityAjax = cities.ROW_DS;
            }
            catch (Exception)
            {
                CityVisible = false;
            }
        }
        /// <summary>
        /// SelTrainingcity is set first so that both properties hold the same text when
        /// Trainingcity's setter compares them, and no new lookup starts. Selcity takes the row's
        /// citystatecodeurl, which the search sends.
        /// </summary>
        public void Selectajaxcity(Cityajax model)
        {
            SelTrainingcity = model.city + ", " + model.statecode;
            Trainingcity = model.city + ", " + model.statecode;
            Selcity = model.citystatecodeurl;
            CityVisible = false;
        }
        public string resptext
        {
            get
            {
                return _resptext;
            }

            set
            {
                _resptext = value;
                OnPropertyChanged("resptext");
            }
        }
        public string servicetext
        {
            get
            {
                return _servicetext;
            }

            set
            {
                _servicetext = value;
                OnPropertyChanged("servicetext");
            }
        }
        /// <summary>
        /// Shows the tag label, keeps its contentid as the value sent as leaftype, and closes the
        /// tag overlay.
        /// </summary>
        public void selecttags(leaftags tagt)
        {
            servicetext = tagt.tag;
            tagid = tagt.contentid;
            contentviewvisible = false;
        }
        /// <summary>
        /// Closes only the status overlay; responseblk stays set.
        /// </summary>
        public void Selectrespstatus(Models.Search srch)
        {
            resptext = srch.responsestatus;
            respstatus = srch.responsestatusid.ToString();
            responseviewvisible = false;
        }
        /// <summary>
        /// Isnotintrstdblk is set here, and neither selecttags nor Closecontentview resets it.
        /// </summary>
        public void Opentags()
        {
            Isnotintrstdblk = true;
            contentviewvisible = true;
        }
        /// <summary>
        /// Same pattern as Opentags for the status overlay; responseblk is left set after a choice.
        /// </summary>
        public void Openrespstatus()
        {
            responseblk = true;
            responseviewvisible = true;
        }
        /// <summary>
        /// Fetches tags for the shared adid from the services API. tagslist is replaced only when
        /// at least one row came back, so an empty reply keeps the previous list. The loading
        /// indicator is hidden on both the success path and the failure path.
        /// </summary>
        public async void Getleaftags()
        {
            try
            {
                leaftagslist tags = await RestService.For<ILead>(Helpers.Commonsettings.ServicesAPI).Gettags(Helpers.Commonsettings.Adid);
                if (tags.ROW_DATA.Count > 0)
                {
                    tagslist = tags.ROW_DATA;
                }
                _Dialog.HideLoading();
            }
            catch (Exception)
            {
                _Dialog.HideLoading();
            }
        }
        /// <summary>
        /// Callers in this class pass the name explicitly; CallerMemberName supplies it only when
        /// the argument is omitted.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool Isnotintrstdblk
        {
            get { return _isnotintrstdblk; }
            set
            {
                _isnotintrstdblk = value;
                OnPropertyChanged("Isnotintrstdblk");
            }
        }
        public bool responseblk
        {
            get { return _responseblk; }
            set
            {
                _responseblk = value;
                OnPropertyChanged("responseblk");
            }
        }
        public bool responseviewvisible
        {
            get
            {
                return _responseviewvisible;
            }

            set
            {
                _responseviewvisible = value;
                OnPropertyChanged("responseviewvisible");
            }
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
        /// <summary>
        /// Hides both overlays at once, while the flags set by Opentags and Openrespstatus stay as
        /// they are.
        /// </summary>
        public void Closecontentview()
        {
            contentviewvisible = false;
            responseviewvisible = false;
        }
        /// <summary>
        /// Reopens the tag overlay without touching Isnotintrstdblk; showresponseview does the same
        /// for the status overlay.
        /// </summary>
        public void showcontentview()
        {
            contentviewvisible = true;
        }
        public void showresponseview()
        {
            responseviewvisible = true;
        }
    }
}
