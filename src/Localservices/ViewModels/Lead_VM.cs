/*
 * Drives a lead/response listing screen and a favorites screen in a Xamarin.Forms app. One
 * constructor sets up a paged collection of AD_RESPONSE_DATA, and the other a paged collection of
 * RESP_FAVORITE_DATA; both are fetched through a Refit ILead client. Before each fetched row is
 * added to its bound InfiniteScrollCollection, it is decorated in place with display fields:
 * location flag, posted text, tag line, bookmark icon, and lead status label, image and colour.
 * Each collection's OnLoadMore callback requests the next page until the row count reaches the
 * server's totalrecs. Commands bound from the views switch response type, toggle bookmarks, place
 * calls and push other pages, while panel visibility is set directly on named elements of
 * whichever page tops the navigation stack. Static fields, Commonsettings values and
 * Home_VM.homepage_FilterID act as state shared across instances.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extended;


namespace VelroMex.Localservices.ViewModels
{
    /// <summary>
    /// Implements INotifyPropertyChanged so bound views refresh when a property setter calls
    /// OnPropertyChanged. The setters of Isfavoriteimg and responsebtnvisible make no such call, so
    /// changes to those two are not announced to bindings.
    /// </summary>
    public class Lead_VM : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so its value persists across every Lead_VM instance. It starts at "1" and is set
        /// to "0" only by Clicktoredirectresppage.
        /// </summary>
        public static string _sortdata = "1";
        /// <summary>
        /// Static and shared by all instances. The constructor, the tab-switch commands and every
        /// page request read or write this one value, so the latest write decides which filter id
        /// each later getResponsedata call sends.
        /// </summary>
        public static string sFilterid = "";
        /// <summary>
        /// The shared Acr.UserDialogs instance, used for the loading overlay and for the pin
        /// confirmation in Makeacalltouser.
        /// </summary>
        IUserDialogs _Dialog = UserDialogs.Instance;
        bool _isBusy;



        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Background and text colours for the three response-type tabs. The defaults show tab 1
        /// selected: teal background with white text, while tabs 2 and 3 have a white background
        /// with teal text. getBindResponses and ClickShortlisted reassign these through the
        /// property setters, so each change raises PropertyChanged for the bound tab.
        /// </summary>
        string _respactivebgcolor1 = "#03a497";
        public string _respActiveBgColor1
        {
            get { return _respactivebgcolor1; }
            set
            {
                _respactivebgcolor1 = value;
                OnPropertyChanged();
            }
        }
        string _respactivebgcolor2 = "#ffffff";
        public string _respActiveBgColor2
        {
            get { return _respactivebgcolor2; }
            set
            {
                _respactivebgcolor2 = value;
                OnPropertyChanged();
            }
        }
        string _respactivebgcolor3 = "#ffffff";
        public string _respActiveBgColor3
        {
            get { return _respactivebgcolor3; }
            set
            {
                _respactivebgcolor3 = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// These text colour backing fields are public, so a direct write would skip the setter and
        /// raise no notification. Every assignment in this class goes through the
        /// underscore-prefixed properties instead.
        /// </summary>
        public string _respactivetextcolor1 = "#ffffff";
        public string _respActiveTextColor1
        {
            get { return _respactivetextcolor1; }
            set
            {
                _respactivetextcolor1 = value;
                OnPropertyChanged();
            }
        }
        public string _respactivetextcolor2 = "#03a497";
        public string _respActiveTextColor2
        {
            get { return _respactivetextcolor2; }
            set
            {
                _respactivetextcolor2 = value;
                OnPropertyChanged();
            }
        }
        public string _respactivetextcolor3 = "#03a497";
        public string _respActiveTextColor3
        {
            get { return _respactivetextcolor3; }
            set
            {
                _respactivetextcolor3 = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Set true while an OnLoadMore page request runs. It is set back to false when that
        /// request ends, whether it succeeds or throws.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public string _Isfavoriteimg;

        /// <summary>
        /// This setter raises no PropertyChanged. The rows carry their own Isfavoriteimg values,
        /// which the decoration loops and the bookmark commands set.
        /// </summary>
        public string Isfavoriteimg
        {
            get { return _Isfavoriteimg; }

            set
            {
                _Isfavoriteimg = value;

            }
        }
        bool _responsebtnvisible = true;
        /// <summary>
        /// Starts true. Its setter raises no change notification, so a binding only sees the value
        /// it read when it was first evaluated.
        /// </summary>
        public bool responsebtnvisible
        {
            get { return _responsebtnvisible; }
            set { _responsebtnvisible = value; }
        }
        bool _callattemptedvisible;
        public bool callattemptedvisible
        {
            get { return _callattemptedvisible; }

            set
            {
                _callattemptedvisible = value;
                OnPropertyChanged();
            }
        }
        bool _recentad_hotvisible;
        public bool recentad_hotvisible
        {
            get { return _recentad_hotvisible; }

            set
            {
                _recentad_hotvisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Responsedata backs the response list: getBindResponses fills page 1 and the OnLoadMore
        /// callback appends later pages. Responsefavoritedata plays the same role for favorites.
        /// Each is created only by its matching constructor, so the other one stays null on that
        /// instance.
        /// </summary>
        public InfiniteScrollCollection<AD_RESPONSE_DATA> Responsedata { get; set; }
        public InfiniteScrollCollection<RESP_FAVORITE_DATA> Responsefavoritedata { get; set; }

        /// <summary>
        /// Commands bound from XAML. Each constructor assigns only the commands its screen uses and
        /// leaves the rest null. Favoritecommand takes an AD_RESPONSE_DATA row in the listing
        /// constructor and a RESP_FAVORITE_DATA row in the favorites one.
        /// </summary>
        public ICommand Mailresptype { get; set; }
        public ICommand Callresptype { get; set; }
        public ICommand Shortlisted { get; set; }
        public ICommand Favoritecommand { get; set; }
        
        public ICommand OpenFilter { get; set; }
        public ICommand Getreplytoresponse { get; set; }
        public ICommand Calltouser { get; set; }
        public ICommand Redirecttodetailpage { get; set; }
        public ICommand Clickedfavoritepage { get; set; }
        public ICommand Retrylisting { get; set; }
        public ICommand Retryfavoritelisting { get; set; }
        public ICommand Redirectoresppage { get; set; }
        public ICommand Redirecttohome { get; set; }
        public ICommand Gotodetailpage { get; set; }
        public Command Taponfavourite { get; set; }
        public Command Taponprofile { get; set; }
        public Command Taponmore { get; set; }
        /// <summary>
        /// Date bounds sent unchanged with every getResponsedata request. The mail and call tab
        /// switches reset them to empty strings.
        /// </summary>
        string sFromdate = "";
        string sTodate = "";
        

        /// <summary>
        /// Builds the response-list view model in three steps. It resolves the filter id, creates
        /// Responsedata with its paging callback and wires the list commands. Last, it starts
        /// getBindResponses without awaiting it, so the constructor returns before any data
        /// arrives. The named-view lookups in that method happen only after the first request
        /// returns.
        /// </summary>
        public Lead_VM(string filterid, string fromdate, string todate)
        {


            sFilterid = filterid;
            sFromdate = fromdate;
            sTodate = todate;
            // Filter precedence. When Home_VM.homepage_FilterID is nonzero, a non-empty filterid
            // argument wins; otherwise the home id is used. When the home id is zero, an empty
            // filterid becomes "0". Examples: filterid "" with home id 7 gives "7"; filterid "3"
            // with home id 7 gives "3"; filterid "" with home id 0 gives "0".
            if (!string.IsNullOrEmpty(Home_VM.homepage_FilterID.ToString()))
            {
                if (Home_VM.homepage_FilterID != 0)
                {
                    if (!string.IsNullOrEmpty(filterid))
                    {
                        sFilterid = filterid;
                    }
                    else
                    {
                        sFilterid = Home_VM.homepage_FilterID.ToString();
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(sFilterid))
                    {
                        sFilterid = "0";
                    }
                    else
                    {
                        sFilterid = filterid;
                    }

                }
            }
            else
            {
                // Same fallback as the zero-home-id case: an empty argument becomes "0", and any
                // other value is kept as passed.
                if (string.IsNullOrEmpty(sFilterid))
                {
                    sFilterid = "0";
                }
                else
                {
                    sFilterid = filterid;
                }

            }
            // InfiniteScrollCollection invokes OnLoadMore when more rows are wanted and appends
            // whatever list the callback returns. Returning an empty list therefore adds nothing.
            Responsedata = new InfiniteScrollCollection<AD_RESPONSE_DATA>
            {
                OnLoadMore = async () =>
                {
                    var items = new List<AD_RESPONSE_DATA>();
                    // A page is fetched only while the loaded count differs from totalrecs, which
                    // is read from the first row. Because this reads First(), the collection must
                    // already hold a row, which getBindResponses supplies. Example: totalrecs "45"
                    // with 20 rows loaded, the last stamped pageno 1, requests page 2; at 45 rows
                    // nothing is fetched and an empty list is returned.
                    if (Convert.ToInt32(Responsedata.First().totalrecs) != Responsedata.Count)
                    {
                        try
                        {

                            // The next page number comes from the last loaded row's pageno rather
                            // than from a counter kept here, so paging follows the numbers the
                            // server stamped on its rows.
                            var _pageno = Responsedata.Last().pageno + 1;
                            IsBusy = true;
                            // Each page request reads the response type, sFilterid and date bounds
                            // as they are now. A tab switch made between pages therefore changes
                            // what later pages contain.
                            AD_RESPONSE objWPRespdata = await RestService.For<ILead>(Commonsettings.ServicesAPI).getResponsedata(Commonsettings.Adid, Convert.ToString(_pageno), Convert.ToString(Commonsettings._ls_resptype), sFilterid, sFromdate, sTodate);
                            foreach (var Ob in objWPRespdata.ROW_DATA)
                            {
                                // A row with a non-empty city gets it copied into citystatecode
                                // and islocation set true. Otherwise islocation is false and
                                // citystatecode keeps whatever the server sent.
                                if (Ob.city != "" && Ob.city != null)
                                {
                                    Ob.citystatecode = Ob.city;
                                    Ob.islocation = true;
                                }
                                else
                                {
                                    Ob.islocation = false;
                                }
                                // resptype picks the tag line. 4 shows "Opted for" with
                                // offertitle; 3 shows "Looking for" with submenudescr; any other
                                // value shows "Looking for" with leaftag. Example: leaftag
                                // "Plumbing" with leaftagcount 2 becomes "Plumbing + 2 More". An
                                // empty or null leaftag falls back to primarytag.
                                if (Ob.resptype == 4)
                                {
                                    Ob.lookingtext = "Opted for";
                                    Ob.leaftag = Ob.offertitle;
                                }
                                else if (Ob.resptype == 3)
                                {
                                    Ob.lookingtext = "Looking for";
                                    Ob.leaftag = Ob.submenudescr;
                                }
                                else
                                {
                                    Ob.lookingtext = "Looking for";
                                    if (Ob.leaftag != "" && Ob.leaftag != null)
                                    {
                                        if (Ob.leaftagcount > 0)
                                        {
                                            Ob.leaftag = Ob.leaftag + " + " + Ob.leaftagcount + " More";
                                        }
                                        else
                                        {
                                            Ob.leaftag = Ob.leaftag;
                                        }
                                    }
                                    else
                                    {
                                        Ob.leaftag = Ob.primarytag;
                                    }

                                }
                                // Posted text priority. adsminflag 1 uses the relative postedago
                                // with "Posted ". Otherwise adshourflag 1 uses postedtime with
                                // "Posted at ". Otherwise crdate is shown with "Posted on ". When
                                // both flags are 1, the adsminflag form wins.
                                if (Ob.adsminflag == 1)
                                {
                                    Ob.Postedtext = "Posted ";
                                    Ob.postdate = Ob.postedago;
                                }
                                else if (Ob.adshourflag == 1)
                                {
                                    Ob.Postedtext = "Posted at ";
                                    Ob.postdate = Ob.postedtime;
                                }
                                else
                                {
                                    Ob.Postedtext = "Posted on ";
                                    Ob.postdate = Ob.crdate;
                                }
                                // bookmarkstatus 0 shows the outline save icon; any other value
                                // shows the active icon.
                                if (Ob.bookmarkstatus == 0)
                                {
                                    Ob.Isfavoriteimg = "SaveIcon.png";
                                }
                                else
                                {
                                    Ob.Isfavoriteimg = "SaveIconactive.png";
                                }
                                // iscallrail is false only while response type 2 is selected, and
                                // true for every other type.
                                if (Commonsettings._ls_resptype == 2)
                                {
                                    Ob.iscallrail = false;
                                }
                                else
                                {
                                    Ob.iscallrail = true;
                                }
                                // Unread rows (responseread "0", null or empty) show the
                                // view-reply control and hide the call button. They get a
                                // LightYellow background when adshourflag is 1, and White
                                // otherwise. Read rows are always White and show the call button
                                // instead.
                                if (Ob.responseread == "0" || string.IsNullOrEmpty(Ob.responseread))
                                {
                                    if (Ob.adshourflag == 1)
                                    {
                                        Ob.Respbackgroundcolor = "LightYellow";
                                    }
                                    else
                                    {
                                        Ob.Respbackgroundcolor = "White";
                                    }

                                    Ob.iscallbtn = false;
                                    Ob.isviewrply = true;
                                }
                                else
                                {
                                    Ob.Respbackgroundcolor = "White";
                                    Ob.iscallbtn = true;
                                    Ob.isviewrply = false;
                                }



                                // Lead status in priority order: completed, then any feedback
                                // text, then reply sent, then call attempted, then responsetype
                                // "50", then adshourflag. Example: completedflag 1 together with
                                // replytorespflag 1 gives "Job done". A row whose only set flag is
                                // feedbackdelivered 1, with empty feedback, matches none of the
                                // inner branches. Its status fields stay as the server sent them.
                                if (Ob.completedflag == 1 || Ob.feedbackdelivered == 1 || Ob.callattempted == 1 || Ob.replytorespflag == 1 || Ob.adshourflag == 1 || Ob.responsetype == "50")
                                {
                                    if (Ob.completedflag == 1)
                                    {
                                        Ob.leadstatus = "Job done";
                                        Ob.leadstatusimg = "TotalLeads.png";
                                        Ob.leadstatuscolour = "#028369";
                                    }
                                    else if (!string.IsNullOrEmpty(Ob.feedback))
                                    {
                                        if (Ob.feedback == "I was asked to call later")
                                        {
                                            Ob.leadstatus = "Call back";
                                        }
                                        else
                                        {
                                            Ob.leadstatus = "Not converted";
                                        }
                                        Ob.leadstatusimg = "NotOpenIcon.png";
                                        Ob.leadstatuscolour = "#2213ec";
                                    }
                                    else if (Ob.replytorespflag == 1)
                                    {
                                        Ob.leadstatus = "Quote sent";
                                        Ob.leadstatusimg = "EmailResponse.png";
                                        Ob.leadstatuscolour = "#033d7d";
                                    }
                                    else if (Ob.callattempted == 1)
                                    {
                                        Ob.leadstatus = "Attempted";
                                        Ob.leadstatusimg = "AttemptedIcon.png";
                                        Ob.leadstatuscolour = "#033d7d";
                                    }
                                    else if (Ob.responsetype == "50")
                                    {
                                        Ob.leadstatus = "Attempted";
                                        Ob.leadstatusimg = "AttemptedIcon.png";
                                        Ob.leadstatuscolour = "#033d7d";
                                    }
                                    else if (Ob.adshourflag == 1)
                                    {
                                        Ob.leadstatus = "New";
                                        Ob.leadstatusimg = "HotIcon.png";
                                        Ob.leadstatuscolour = "#ac6a03";
                                    }

                                }

                                else if (Ob.callattempted == 0 && Ob.replytorespflag == 0)
                                {
                                    // Reached only when none of the six conditions above hold. At
                                    // that point callattempted and replytorespflag are known not
                                    // to be 1, so only other values such as 2 skip this label and
                                    // leave the status unchanged.
                                    Ob.leadstatus = "Lead yet to respond";
                                    Ob.leadstatusimg = "NotOpenIcon.png";
                                    Ob.leadstatuscolour = "#2213ec";
                                }
                            }
                            // The decorated server list is handed back for the collection to
                            // append.
                            items = objWPRespdata.ROW_DATA;
                            IsBusy = false;
                        }
                        catch (Exception ex)
                        {
                            // If the request or decoration throws, nothing is appended and IsBusy
                            // is cleared. The next OnLoadMore call retries from the same last row,
                            // because pageno is read again from it.
                            IsBusy = false;
                        }
                    }
                    return items;
                }
            };
            // Parameterised commands receive the tapped row as their argument. The others take no
            // parameter.
            Mailresptype = new Command(ClickMailresptype);
            Callresptype = new Command(ClickCallresptype);
            Shortlisted = new Command(ClickShortlisted);
            Favoritecommand = new Command<AD_RESPONSE_DATA>(ClickFavoritecommand);
            OpenFilter = new Command(OpenFilterpage);
            Getreplytoresponse = new Command<AD_RESPONSE_DATA>(Openreplypage);
            Calltouser = new Command<AD_RESPONSE_DATA>(Makeacalltouser);
            Redirecttodetailpage = new Command<AD_RESPONSE_DATA>(ClicktoRedirectpage);
            Clickedfavoritepage = new Command(Redirecttofavoritepage);
            Retrylisting = new Command(Reloadlistingpage);
            Redirecttohome = new Command(Recirecttohomepage);
            Taponprofile = new Command(gotoprofile);
            Taponmore = new Command(Gotomore);
            // Starts the first-page load as a fire-and-forget async void call, after all commands
            // are assigned.
            getBindResponses();
        }
        /// <summary>
        /// Pushes the More page onto the navigation of the page currently on top of the stack.
        /// </summary>
        async void Gotomore()
        {
            await GetCurrentPage().Navigation.PushAsync(new More());
        }
        public static string twilionumber = "";
        /// <summary>
        /// Builds the favorites view model. Only a type of "favorite" sets anything up; any other
        /// value leaves every collection and command null. For "favorite" it creates
        /// Responsefavoritedata with its paging callback, starts the first page with
        /// Bindfavoritedata, and then wires the commands.
        /// </summary>
        public Lead_VM(string type)
        {
            if (type == "favorite")
            {
                Responsefavoritedata = new InfiniteScrollCollection<RESP_FAVORITE_DATA>
                {
                    OnLoadMore = async () =>
                    {
                        var items = new List<RESP_FAVORITE_DATA>();
                        // Same stop rule as the response list: pages are fetched while Count
                        // differs from the first row's totalrecs. Removefavorite lowers totalrecs
                        // on every remaining row when it drops one, which keeps this comparison
                        // aligned after removals.
                        if (Convert.ToInt32(Responsefavoritedata.First().totalrecs) != Responsefavoritedata.Count)
                        {
                            try
                            {
                                var _pageno = Responsefavoritedata.Last().pageno + 1;
                                IsBusy = true;
                                // Favorites are requested by ad id and page number only. No
                                // response type, filter or dates are sent.
                                RESP_FAVORITE objWPfavdata = await RestService.For<ILead>(Commonsettings.ServicesAPI).Getfavoritedata(Commonsettings.Adid, _pageno);
                                // Decoration repeats the response-list rules for location,
                                // bookmark icon, posted text, tag line and lead status. There is
                                // no read-state or iscallrail step for favorites.
                                foreach (var Ob in objWPfavdata.ROW_DATA)
                                {
                                    if (Ob.city != "" && Ob.city != null)
                                    {
                                        Ob.citystatecode = Ob.city;
                                        Ob.islocation = true;
                                    }
                                    else
                                    {
                                        Ob.islocation = false;
                                    }
                                    if (Ob.bookmarkstatus == 0)
                                    {
                                        Ob.Isfavoriteimg = "SaveIcon.png";
                                    }
                                    else
                                    {
                                        Ob.Isfavoriteimg = "SaveIconactive.png";
                                    }
                                    if (Ob.adsminflag == 1)
                                    {
                                        Ob.Postedtext = "Posted ";
                                        Ob.postdate = Ob.postedago;
                                    }
                                    else if (Ob.adshourflag == 1)
                                    {
                                        Ob.Postedtext = "Posted at ";
                                        Ob.postdate = Ob.postedtime;
                                    }
                                    else
                                    {
                                        Ob.Postedtext = "Posted on ";
                                        Ob.postdate = Ob.crdate;
                                    }
                                    if (Ob.resptype == 4)
                                    {
                                        Ob.lookingtext = "Opted for";
                                        Ob.leaftag = Ob.offertitle;
                                    }
                                    else if (Ob.resptype == 3)
                                    {
                                        Ob.lookingtext = "Looking for";
                                        Ob.leaftag = Ob.submenudescr;
                                    }
                                    else
                                    {
                                        Ob.lookingtext = "Looking for";
                                        if (Ob.leaftag != "" && Ob.leaftag != null)
                                        {
                                            if (Ob.leaftagcount > 0)
                                            {
                                                Ob.leaftag = Ob.leaftag + " + " + Ob.leaftagcount + " More";
                                            }
                                            else
                                            {
                                                Ob.leaftag = Ob.leaftag;
                                            }
                                        }
                                        else
                                        {
                                            Ob.leaftag = Ob.primarytag;
                                        }

                                    }
                                    // Same status priority as the response list: completed,
                                    // feedback, reply sent, call attempted, responsetype "50",
                                    // then adshourflag.
                                    if (Ob.completedflag == 1 || Ob.feedbackdelivered == 1 || Ob.callattempted == 1 || Ob.replytorespflag == 1 || Ob.adshourflag == 1 || Ob.responsetype == "50")
                                    {
                                        if (Ob.completedflag == 1)
                                        {
                                            Ob.leadstatus = "Job done";
                                            Ob.leadstatusimg = "TotalLeads.png";
                                            Ob.leadstatuscolour = "#028369";
                                        }
                                        else if (!string.IsNullOrEmpty(Ob.feedback))
                                        {
                                            if (Ob.feedback == "I was asked to call later")
                                            {
                                                Ob.leadstatus = "Call back";
                                            }
                                            else
                                            {
                                                Ob.leadstatus = "Not converted";
                                              
                                            }
                                            Ob.leadstatusimg = "NotOpenIcon.png";
                                            Ob.leadstatuscolour = "#2213ec";
                                        }
                                        else if (Ob.replytorespflag == 1)
                                        {
                                            Ob.leadstatus = "Quote sent";
                                            Ob.leadstatusimg = "EmailResponse.png";
                                            Ob.leadstatuscolour = "#033d7d";
                                        }
                                        else if (Ob.callattempted == 1)
                                        {
                                            Ob.leadstatus = "Attempted";
                                            Ob.leadstatusimg = "AttemptedIcon.png";
                                            Ob.leadstatuscolour = "#033d7d";
                                        }
                                        else if (Ob.responsetype == "50")
                                        {
                                            Ob.leadstatus = "Attempted";
                                            Ob.leadstatusimg = "AttemptedIcon.png";
                                            Ob.leadstatuscolour = "#033d7d";
                                        }
                                        else if (Ob.adshourflag == 1)
                                        {
                                            Ob.leadstatus = "New";
                                            Ob.leadstatusimg = "HotIcon.png";
                                            Ob.leadstatuscolour = "#ac6a03";
                                        }
                                    }
                                    else if (Ob.callattempted == 0 && Ob.replytorespflag == 0)
                                    {
                                        Ob.leadstatus = "Lead yet to respond";
                                        Ob.leadstatusimg = "NotOpenIcon.png";
                                        Ob.leadstatuscolour = "#2213ec";
                                    }

                                }
                                // On failure the empty list is returned, so a later call retries
                                // from the same last row.
                                items = objWPfavdata.ROW_DATA;
                                IsBusy = false;
                            }
                            catch (Exception ex)
                            {
                                IsBusy = false;
                            }
                        }
                        return items;
                    }
                };
                // Bindfavoritedata runs before the commands below are assigned. It only touches
                // the page after its first request completes.
                Bindfavoritedata();
                Favoritecommand = new Command<RESP_FAVORITE_DATA>(Removefavorite);
                Retryfavoritelisting = new Command(Reloadfavoritepage);
                Redirectoresppage = new Command(Clicktoredirectresppage);
                Redirecttohome = new Command(Recirecttohomepage);
                Taponfavourite = new Command(Gotofavourites);
                Taponprofile = new Command(gotoprofile);
               
                Gotodetailpage = new Command<RESP_FAVORITE_DATA>(gotodetailpage);
                Taponmore = new Command(Gotomore);
            }
        }

        /// <summary>
        /// Shows the loading overlay, then opens LS_Detail for the tapped favorite's contentid and
        /// resptype. Any navigation exception is discarded.
        /// </summary>
        public async void gotodetailpage(RESP_FAVORITE_DATA AR)
        {
            _Dialog.ShowLoading();
            try
            {
                await GetCurrentPage().Navigation.PushAsync(new VelroMex.Localservices.Views.LS_Detail(AR.contentid, AR.resptype));
            }
            catch (Exception ex)
            {

            }
            
        }
        /// <summary>
        /// Pushes a new Home page with an empty argument on top of the current stack instead of
        /// popping back.
        /// </summary>
        public async void Recirecttohomepage()
        {
           await GetCurrentPage().Navigation.PushAsync(new Localservices.Views.Home(""));
        }
        /// <summary>
        /// Resets Home_VM.homepage_FilterID to 0 and _sortdata to "0" before opening the Response
        /// page with empty filter and date arguments. Both values are static, so any code that
        /// reads them after the push sees the reset.
        /// </summary>
        public async void Clicktoredirectresppage()
        {
            Home_VM.homepage_FilterID = 0;

            _sortdata = "0";
            await GetCurrentPage().Navigation.PushAsync(new VelroMex.Localservices.Views.Response("","",""));
        }
        /// <summary>
        /// Retry handler for favorites. It re-runs Bindfavoritedata, which rechecks connectivity
        /// and sets panel visibility again.
        /// </summary>
        public void Reloadfavoritepage()
        {
            Bindfavoritedata();
        }
        /// <summary>
        /// Retry handler for the listing. It re-runs getBindResponses with the current shared
        /// filter, dates and response type.
        /// </summary>
        public void Reloadlistingpage()
        {
            getBindResponses();
        }
        /// <summary>
        /// The push is not awaited, so this returns before navigation completes and any navigation
        /// error is not observed here.
        /// </summary>
        public void Gotofavourites()
        {
            GetCurrentPage().Navigation.PushAsync(new Favorate());
        }
        /// <summary>
        /// Also pushes without awaiting, like Gotofavourites.
        /// </summary>
        public void gotoprofile()
        {
            GetCurrentPage().Navigation.PushAsync(new LS_Profile());
        }

        /// <summary>
        /// Sends the bookmark change for a favorite row. When the server returns at least one row,
        /// it drops that row from Responsefavoritedata by contentid. The request carries a bookmark
        /// value of 0 on every path.
        /// </summary>
        public async void Removefavorite(RESP_FAVORITE_DATA RF)
        {
            try
            {
                _Dialog.ShowLoading();
                var bookmarkval = 0;
                if (RF.bookmarkstatus == 1)
                {
                    bookmarkval = 0;
                }
                var objResp_save = await RestService.For<ILead>(Commonsettings.ServicesAPI).SaveandremoveBizfavorite(Commonsettings.Adid, RF.contentid, bookmarkval, Commonsettings._ls_resptype, RF.resptype);
                if (objResp_save.ROW_DATA.Count > 0)
                {
                    // The tapped row's icon and status are flipped locally, even though the row is
                    // then filtered out of the list below.
                    if (RF.bookmarkstatus == 0)
                    {
                        RF.Isfavoriteimg = "SaveIconactive.png";
                        RF.bookmarkstatus = 1;
                    }
                    else
                    {
                        RF.Isfavoriteimg = "SaveIcon.png";
                        RF.bookmarkstatus = 0;
                    }
                    // Rebuilds the list: the other rows are copied out, the collection is cleared,
                    // each copy's totalrecs is lowered by one and the rows are added back.
                    // Example: totalrecs "10" with 10 rows loaded becomes 9 rows, each with
                    // totalrecs "9". OnLoadMore then still sees Count equal to totalrecs and
                    // fetches nothing.
                    InfiniteScrollCollection<RESP_FAVORITE_DATA> objResp_Data = new InfiniteScrollCollection<RESP_FAVORITE_DATA>();
                    List<RESP_FAVORITE_DATA> objResplist = new List<RESP_FAVORITE_DATA>();
                    objResplist = Responsefavoritedata.Where(i => i.contentid != RF.contentid).ToList();
                    objResp_Data?.AddRange(objResplist);
                    OnPropertyChanged("Responsedata");
                    Responsefavoritedata.Clear();
                    var newtotal = 0;
                    if (objResp_Data.Count > 0)
                    {
                        // newtotal stays 0 when no rows remain, so the loop below has nothing to
                        // stamp.
                        newtotal = Convert.ToInt32(objResp_Data.First().totalrecs) - 1;
                    }
                        foreach (RESP_FAVORITE_DATA Ob in objResp_Data)
                        {
                            Ob.totalrecs = Convert.ToString(newtotal);
                        }
                        Responsefavoritedata?.AddRange(objResp_Data);
                        OnPropertyChanged("Responsefavoritedata");
                        objResp_Data.Clear();
                    IsBusy = false;
                    OnPropertyChanged("IsBusy");
                    // With no rows left, the list and its container are hidden and the empty-state
                    // block is shown. Each element is looked up by name on the current page.
                    if (Responsefavoritedata.Count == 0)
                    {
                        var currentpage = GetCurrentPage();
                        StackLayout nolistingblk = currentpage.FindByName<StackLayout>("Nolistblk");
                        ListView listdata = currentpage.FindByName<ListView>("listdata");
                        StackLayout listingdata = currentpage.FindByName<StackLayout>("listingdata");
                        listdata.IsVisible = false;
                        listingdata.IsVisible = false;
                        nolistingblk.IsVisible = true;
                    }
                }
                // The overlay is hidden whether or not the server returned rows.
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }
        public async void Redirecttofavoritepage()
        {
            await GetCurrentPage().Navigation.PushAsync(new Favorate());
        }

        /// <summary>
        /// When online, loads page 1 of favorites and sets panel visibility on the current page.
        /// The list and footer show when the first row's totalrecs is non-empty and not "0";
        /// otherwise the empty block shows. When offline, it waits two seconds, then hides the
        /// list, empty block and footer and shows the nointernet panel. No loading overlay is shown
        /// on that path.
        /// </summary>
        public async void Bindfavoritedata()
        {
            try
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    _Dialog.ShowLoading();
                    // The named-element lookups come after this await, so they act on whichever
                    // page tops the stack when the response arrives.
                    RESP_FAVORITE objLS_FavoriteAD = await RestService.For<ILead>(Commonsettings.ServicesAPI).Getfavoritedata(Commonsettings.Adid, 1);
                    var _currentpage = GetCurrentPage();
                    StackLayout nointernet = _currentpage.FindByName<StackLayout>("nointernet");
                    StackLayout listingitems = _currentpage.FindByName<StackLayout>("listingdata");
                    ListView Listview = _currentpage.FindByName<ListView>("listdata");
                    StackLayout nolistingblk = _currentpage.FindByName<StackLayout>("Nolistblk");
                    StackLayout footertab = _currentpage.FindByName<StackLayout>("footertab");
                    nointernet.IsVisible = false;
                    if (objLS_FavoriteAD.ROW_DATA.Count > 0)
                    {
                        // An empty ROW_DATA and a first row reporting totalrecs "0" or empty both
                        // lead to the empty-state block.
                        if (objLS_FavoriteAD.ROW_DATA.First().totalrecs != "0" && !string.IsNullOrEmpty(objLS_FavoriteAD.ROW_DATA.First().totalrecs))
                        {
                            Listview.IsVisible = true;
                            listingitems.IsVisible = true;
                            nolistingblk.IsVisible = false;
                            footertab.IsVisible = true;
                           
                            foreach (RESP_FAVORITE_DATA Ob in objLS_FavoriteAD.ROW_DATA)
                            {

                                if (Ob.city != "" && Ob.city != null)
                                {
                                    Ob.citystatecode = Ob.city;
                                    Ob.islocation = true;
                                }
                                else
                                {
                                    Ob.islocation = false;
                                }
                                if (Ob.bookmarkstatus == 0)
                                {
                                    Ob.Isfavoriteimg = "SaveIcon.png";
                                }
                                else
                                {
                                    Ob.Isfavoriteimg = "SaveIconactive.png";
                                }
                                if (Ob.adsminflag == 1)
                                {
                                    Ob.Postedtext = "Posted ";
                                    Ob.postdate = Ob.postedago;
                                }
                                else if (Ob.adshourflag == 1)
                                {
                                    Ob.Postedtext = "Posted at ";
                                    Ob.postdate = Ob.postedtime;
                                }
                                else
                                {
                                    Ob.Postedtext = "Posted on ";
                                    Ob.postdate = Ob.crdate;
                                }
                                if (Ob.resptype == 4)
                                {
                                    Ob.lookingtext = "Opted for";
                                    Ob.leaftag = Ob.offertitle;
                                }
                                else if (Ob.resptype == 3)
                                {
                                    Ob.lookingtext = "Looking for";
                                    Ob.leaftag = Ob.submenudescr;
                                }
                                else
                                {
                                    Ob.lookingtext = "Looking for";
                                    if (Ob.leaftag != "" && Ob.leaftag != null)
                                    {
                                        if (Ob.leaftagcount > 0)
                                        {
                                            Ob.leaftag = Ob.leaftag + " + " + Ob.leaftagcount + " More";
                                        }
                                        else
                                        {
                                            Ob.leaftag = Ob.leaftag;
                                        }
                                    }
                                    else
                                    {
                                        Ob.leaftag = Ob.primarytag;
                                    }

                                }


                                if (Ob.completedflag == 1 || Ob.feedbackdelivered == 1 || Ob.callattempted == 1 || Ob.replytorespflag == 1 || Ob.adshourflag == 1 || Ob.responsetype == "50")
                                {
                                    if (Ob.completedflag == 1)
                                    {
                                        Ob.leadstatus = "Job done";
                                        Ob.leadstatusimg = "TotalLeads.png";
                                        Ob.leadstatuscolour = "#028369";
                                    }
                                    else if (!string.IsNullOrEmpty(Ob.feedback))
                                    {
                                        if (Ob.feedback == "I was asked to call later")
                                        {
                                            Ob.leadstatus = "Call back";
                                        }
                                        else
                                        {
                                            Ob.leadstatus = "Not converted";
                                        }
                                        Ob.leadstatusimg = "NotOpenIcon.png";
                                        Ob.leadstatuscolour = "#2213ec";
                                    }

                                    else if (Ob.replytorespflag == 1)
                                    {
                                        Ob.leadstatus = "Quote sent";
                                        Ob.leadstatusimg = "EmailResponse.png";
                                        Ob.leadstatuscolour = "#033d7d";
                                    }
                                    else if (Ob.callattempted == 1)
                                    {
                                        Ob.leadstatus = "Attempted";
                                        Ob.leadstatusimg = "AttemptedIcon.png";
                                        Ob.leadstatuscolour = "#033d7d";
                                    }
                                    else if (Ob.responsetype == "50")
                                    {
                                        Ob.leadstatus = "Attempted";
                                        Ob.leadstatusimg = "AttemptedIcon.png";
                                        Ob.leadstatuscolour = "#033d7d";
                                    }
                                    else if (Ob.adshourflag == 1)
                                    {
                                        Ob.leadstatus = "New";
                                        Ob.leadstatusimg = "HotIcon.png";
                                        Ob.leadstatuscolour = "#ac6a03";
                                    }
                                }

                                else if (Ob.callattempted == 0 && Ob.replytorespflag == 0)
                                {
                                    Ob.leadstatus = "Lead yet to respond";
                                    Ob.leadstatusimg = "NotOpenIcon.png";
                                    Ob.leadstatuscolour = "#2213ec";
                                }
                            }
                            // The decorated rows are appended. The null-conditional means nothing
                            // happens if the collection was never created.
                            Responsefavoritedata?.AddRange(objLS_FavoriteAD.ROW_DATA);
                        }
                        else
                        {
                            listingitems.IsVisible = false;
                            Listview.IsVisible = false;
                            nolistingblk.IsVisible = true;
                            footertab.IsVisible = true;
                           
                        }
                    }
                    else
                    {
                        listingitems.IsVisible = false;
                        Listview.IsVisible = false;
                        nolistingblk.IsVisible = true;
                        footertab.IsVisible = true;
                       
                    }
                    _Dialog.HideLoading();
                    return;
                }
                else
                {
                    await Task.Delay(2000);
                    var currentpage = GetCurrentPage();
                    StackLayout nointernet = currentpage.FindByName<StackLayout>("nointernet");
                    ListView Listview = currentpage.FindByName<ListView>("listdata");
                    StackLayout listingitems = currentpage.FindByName<StackLayout>("listingdata");
                    StackLayout nolistingblk = currentpage.FindByName<StackLayout>("Nolistblk");
                    StackLayout footertab = currentpage.FindByName<StackLayout>("footertab");
                   
                    Listview.IsVisible = false;
                    listingitems.IsVisible = false;
                    nolistingblk.IsVisible = false;
                    footertab.IsVisible = false;
                    
                    nointernet.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a named element missing on the current page,
                // only hides the overlay.
                _Dialog.HideLoading();
            }
        }
        /// <summary>
        /// Shows the loading overlay, then opens LS_Detail for the tapped response row's contentid
        /// and resptype. Navigation exceptions are discarded.
        /// </summary>
        public async void ClicktoRedirectpage(AD_RESPONSE_DATA AR)
        {
            _Dialog.ShowLoading();
           
            try
            {
                await GetCurrentPage().Navigation.PushAsync(new VelroMex.Localservices.Views.LS_Detail(AR.contentid, AR.resptype));
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Calls the person behind a response row and records the call in the history through
        /// SaveCallhistory.
        /// </summary>
        public async void Makeacalltouser(AD_RESPONSE_DATA AR)
        {
            try
            {

                // iscallconnect 1 routes the call through a number and pin fetched from the
                // CallAPI service. The pin is displayed for confirmation, and only after OK is the
                // returned twilionumber dialled and the call logged. Any other value dials the
                // row's mobileno directly.
                if (AR.iscallconnect == 1)
                {
                    _Dialog.ShowLoading();
                    string UniqueDeviceID = Commonsettings.UserDeviceId;
                    RESP_CALL_DATA twilionumdata = await RestService.For<ILead>(Commonsettings.CallAPI).gettwilionumber(AR.adid, AR.contentid, AR.postedvia, UniqueDeviceID);
                    var pinnum = twilionumdata.pin;
                    var countrycode = twilionumdata.countrycode;
                    _Dialog.HideLoading();
                    // ConfirmAsync takes the message, title, OK text and cancel text in that
                    // order. So pinnum appears as the dialog title and the cancel button text is
                    // empty.
                    var result = await _Dialog.ConfirmAsync("To connect, please enter this pin in dial pad after dialing user phone number.", pinnum, "OK", "");
                    if (result)
                    {

                        var phoneCallTask = Plugin.Messaging.CrossMessaging.Current.PhoneDialer;
                        if (phoneCallTask.CanMakePhoneCall)
                        {
                            phoneCallTask.MakePhoneCall(twilionumdata.twilionumber);
                        }
                        // The history save sits outside the CanMakePhoneCall check, so a confirmed
                        // call is logged even when the device cannot place calls. The direct-dial
                        // branch below works the same way.
                        var objAudit = await RestService.For<ILead>(Commonsettings.ServicesAPI).SaveCallhistory(AR.adid, AR.contentid, AR.resptype);
                    }

                }
                else
                {
                    var phoneCallTask = Plugin.Messaging.CrossMessaging.Current.PhoneDialer;
                    if (phoneCallTask.CanMakePhoneCall)
                    {
                        phoneCallTask.MakePhoneCall(AR.mobileno);
                    }
                    var objAudit = await RestService.For<ILead>(Commonsettings.ServicesAPI).SaveCallhistory(AR.adid, AR.contentid, AR.resptype);
                }
            }
            catch (Exception ex)
            {
                // On failure only the overlay is hidden; no message is shown to the user.
                _Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Opens Reply_Mail modally with the row's email, contentid, adid and contactname, and its
        /// resptype converted to text.
        /// </summary>
        public async void Openreplypage(AD_RESPONSE_DATA AR)
        {

            await GetCurrentPage().Navigation.PushModalAsync(new Reply_Mail(AR.email, AR.contentid, AR.adid,AR.contactname, AR.resptype.ToString()));
        }
        /// <summary>
        /// Opens LS_Filter modally. On this view model, sFilterid and the dates are set only by the
        /// constructor and cleared by the mail and call tab switches.
        /// </summary>
        public async void OpenFilterpage()
        {
            await GetCurrentPage().Navigation.PushModalAsync(new LS_Filter());
        }

        /// <summary>
        /// When online, loads page 1 for the current response type, filter and dates, decorates the
        /// rows and appends them to Responsedata. It then shows either the list panels or the empty
        /// block. Offline, it hides every panel and shows nointernet. Callers that switch tabs
        /// clear Responsedata first, because this method appends rather than replaces.
        /// </summary>
        public async void getBindResponses()
        {
            try
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    _Dialog.ShowLoading();
                    // Tab highlight. Type 1 gives tab 1 a teal background with white text and tab
                    // 2 the reverse; type 2 swaps them. Each chained assignment goes through a
                    // property setter, so every colour raises PropertyChanged. Other types leave
                    // all colours, tab 3's included, as they are.
                    if (Commonsettings._ls_resptype == 1)
                    {
                        _respActiveTextColor2 = _respActiveBgColor1 = "#03a497";
                        _respActiveBgColor2 = _respActiveTextColor1 = "#ffffff";

                    }
                    else if (Commonsettings._ls_resptype == 2)
                    {
                        _respActiveTextColor1 = _respActiveBgColor2 = "#03a497";
                        _respActiveBgColor1 = _respActiveTextColor2 = "#ffffff";
                    }
                    // Always requests page 1. Later pages come from OnLoadMore, which continues
                    // from the pageno stamped on these rows.
                    AD_RESPONSE objAD_CurrentAD = await RestService.For<ILead>(Commonsettings.ServicesAPI).getResponsedata(Commonsettings.Adid, "1", Convert.ToString(Commonsettings._ls_resptype), sFilterid,sFromdate,sTodate);
                    var _currentpage = GetCurrentPage();
                    StackLayout nointernet = _currentpage.FindByName<StackLayout>("nointernet");
                    StackLayout listingitems = _currentpage.FindByName<StackLayout>("listingdata");
                    StackLayout listingtab = _currentpage.FindByName<StackLayout>("listtab");
                    ListView Listview = _currentpage.FindByName<ListView>("listdata");
                    StackLayout nolistingblk = _currentpage.FindByName<StackLayout>("Nolistblk");
                    StackLayout footertab= _currentpage.FindByName<StackLayout>("footertab");
                    nointernet.IsVisible = false;

                    if (objAD_CurrentAD.ROW_DATA.Count > 0)
                    {
                        // A first row with totalrecs "0" or empty is treated the same as an empty
                        // result.
                        if (objAD_CurrentAD.ROW_DATA.First().totalrecs != "0" && !string.IsNullOrEmpty(objAD_CurrentAD.ROW_DATA.First().totalrecs))
                        {
                            Listview.IsVisible = true;
                            listingitems.IsVisible = true;
                            nolistingblk.IsVisible = false;
                            footertab.IsVisible = true;
                            listingtab.IsVisible = true;
                            
                            foreach (AD_RESPONSE_DATA Ob in objAD_CurrentAD.ROW_DATA)
                            {
                                if (Ob.city != "" && Ob.city != null)
                                {
                                    Ob.citystatecode = Ob.city;
                                    Ob.islocation = true;
                                }
                                else
                                {
                                    Ob.islocation = false;
                                }
                                if (Ob.bookmarkstatus == 0)
                                {
                                    Ob.Isfavoriteimg = "SaveIcon.png";
                                }
                                else
                                {
                                    Ob.Isfavoriteimg = "SaveIconactive.png";
                                }
                                if (Ob.adsminflag == 1)
                                {
                                    Ob.Postedtext = "Posted ";
                                    Ob.postdate = Ob.postedago;
                                }
                                else if (Ob.adshourflag == 1)
                                {
                                    Ob.Postedtext = "Posted at ";
                                    Ob.postdate = Ob.postedtime;
                                }
                                else
                                {
                                    Ob.Postedtext = "Posted on ";
                                    Ob.postdate = Ob.crdate;
                                }
                                if (Ob.resptype == 4)
                                {
                                    Ob.lookingtext = "Opted for";
                                    Ob.leaftag = Ob.offertitle;
                                }
                                else if (Ob.resptype == 3)
                                {
                                    Ob.lookingtext = "Looking for";
                                    Ob.leaftag = Ob.submenudescr;
                                }
                                else
                                {
                                    Ob.lookingtext = "Looking for";
                                    if (Ob.leaftag != "" && Ob.leaftag != null)
                                    {
                                        if (Ob.leaftagcount > 0)
                                        {
                                            Ob.leaftag = Ob.leaftag + " + " + Ob.leaftagcount + " More";
                                        }
                                        else
                                        {
                                            Ob.leaftag = Ob.leaftag;
                                        }
                                    }
                                    else
                                    {
                                        Ob.leaftag = Ob.primarytag;
                                    }

                                }
                                // iscallrail is false only for response type 2, matching the
                                // paging callback.
                                if (Commonsettings._ls_resptype == 2)
                                {
                                    Ob.iscallrail = false;
                                }
                                else
                                {
                                    Ob.iscallrail = true;
                                }

                                if (Ob.responseread == "0" || string.IsNullOrEmpty(Ob.responseread))
                                {
                                    if (Ob.adshourflag == 1)
                                    {
                                        Ob.Respbackgroundcolor = "LightYellow";
                                    }
                                    else
                                    {
                                        Ob.Respbackgroundcolor = "White";
                                    }

                                    Ob.iscallbtn = false;
                                    Ob.isviewrply = true;
                                }
                                else
                                {
                                    Ob.Respbackgroundcolor = "White";
                                    Ob.iscallbtn = true;
                                    Ob.isviewrply = false;
                                }
                                // Same status priority as the paging callback, so rows from page 1
                                // and from later pages are labelled alike.
                                if (Ob.completedflag == 1 || Ob.feedbackdelivered == 1 || Ob.callattempted == 1 || Ob.replytorespflag == 1 || Ob.adshourflag == 1 || Ob.responsetype == "50")
                                {
                                    if (Ob.completedflag == 1)
                                    {
                                        Ob.leadstatus = "Job done";
                                        Ob.leadstatusimg = "TotalLeads.png";
                                        Ob.leadstatuscolour = "#028369";
                                    }
                                    else if (!string.IsNullOrEmpty(Ob.feedback))
                                    {
                                        if (Ob.feedback == "I was asked to call later")
                                        {
                                            Ob.leadstatus = "Call back";
                                        }
                                        else
                                        {
                                            Ob.leadstatus = "Not converted";
                                        }
                                        Ob.leadstatusimg = "NotOpenIcon.png";
                                        Ob.leadstatuscolour = "#2213ec";
                                    }

                                    else if (Ob.replytorespflag == 1)
                                    {
                                        Ob.leadstatus = "Quote sent";
                                        Ob.leadstatusimg = "EmailResponse.png";
                                        Ob.leadstatuscolour = "#033d7d";
                                    }
                                    else if (Ob.callattempted == 1)
                                    {
                                        Ob.leadstatus = "Attempted";
                                        Ob.leadstatusimg = "AttemptedIcon.png";
                                        Ob.leadstatuscolour = "#033d7d";
                                    }
                                    else if (Ob.responsetype == "50")
                                    {
                                        Ob.leadstatus = "Attempted";
                                        Ob.leadstatusimg = "AttemptedIcon.png";
                                        Ob.leadstatuscolour = "#033d7d";
                                    }
                                    else if (Ob.adshourflag == 1)
                                    {
                                        Ob.leadstatus = "New";
                                        Ob.leadstatusimg = "HotIcon.png";
                                        Ob.leadstatuscolour = "#ac6a03";
                                    }
                                }

                                else if (Ob.callattempted == 0 && Ob.replytorespflag == 0)
                                {
                                    Ob.leadstatus = "Lead yet to respond";
                                    Ob.leadstatusimg = "NotOpenIcon.png";
                                    Ob.leadstatuscolour = "#2213ec";
                                }
                            }

                            // ItemsSource is detached before the append and reattached afterwards.
                            // The ListView then picks up the whole updated collection at once
                            // rather than one change per added row.
                            Listview.ItemsSource = null;
                            Responsedata?.AddRange(objAD_CurrentAD.ROW_DATA);

                            Listview.ItemsSource = Responsedata;


                        }
                        else
                        {
                            // Empty results hide the list and show the empty block. Footer and tab
                            // strip visibility are left as they were.
                            listingitems.IsVisible = false;
                            Listview.IsVisible = false;
                            nolistingblk.IsVisible = true;
                         
                        }
                    }
                    else
                    {
                        listingitems.IsVisible = false;
                        Listview.IsVisible = false;
                        nolistingblk.IsVisible = true;
                        
                    }
                    _Dialog.HideLoading();
                    return;
                }
                else
                {
                    // Offline: the list, container, empty block, tab strip and footer are all
                    // hidden and only nointernet shows. Unlike the favorites page, there is no
                    // delay first.
                    var currentpage = GetCurrentPage();
                    StackLayout nointernet = currentpage.FindByName<StackLayout>("nointernet");
                    ListView Listview = currentpage.FindByName<ListView>("listdata");
                    StackLayout listingitems = currentpage.FindByName<StackLayout>("listingdata");
                    StackLayout nolistingblk = currentpage.FindByName<StackLayout>("Nolistblk");
                    StackLayout listingtab = currentpage.FindByName<StackLayout>("listtab");
                    StackLayout footertab = currentpage.FindByName<StackLayout>("footertab");
                    
                    Listview.IsVisible = false;
                    listingitems.IsVisible = false;
                    nolistingblk.IsVisible = false;
                    listingtab.IsVisible = false;
                    footertab.IsVisible = false;
                    nointernet.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }
        /// <summary>
        /// Toggles the bookmark on a response row through SaveandremoveBizfavorite. The row is
        /// changed locally only when the server returns at least one row.
        /// </summary>
        public async void ClickFavoritecommand(AD_RESPONSE_DATA AD)
        {
            try
            {
                GetCurrentPage();
                _Dialog.ShowLoading();
                var bookmarkval = 0;

                // bookmarkval is the target state: 1 when the row is not bookmarked, otherwise 0.
                // Example: bookmarkstatus 0 sends 1 and, on success, flips the row to 1 with the
                // active icon.
                if (AD.bookmarkstatus == 0)
                {
                    bookmarkval = 1;
                }
                var objResp_save = await RestService.For<ILead>(Commonsettings.ServicesAPI).SaveandremoveBizfavorite(Commonsettings.Adid, AD.contentid, bookmarkval, Commonsettings._ls_resptype, AD.resptype);
                if (objResp_save.ROW_DATA.Count > 0)
                {
                    if (AD.bookmarkstatus == 0)
                    {
                        AD.Isfavoriteimg = "SaveIconactive.png";
                        AD.bookmarkstatus = 1;
                    }
                    else
                    {
                        AD.Isfavoriteimg = "SaveIcon.png";
                        AD.bookmarkstatus = 0;
                    }
                    // The rows are copied out, the collection is cleared and the same rows are
                    // added back. The resulting collection change notifications make the ListView
                    // rebuild its rows, so the flipped icon shows.
                    InfiniteScrollCollection<AD_RESPONSE_DATA> objResp_Data = new InfiniteScrollCollection<AD_RESPONSE_DATA>();

                    objResp_Data?.AddRange(Responsedata);
                    OnPropertyChanged("Responsedata");
                    Responsedata.Clear();
                    Responsedata?.AddRange(objResp_Data);
                    OnPropertyChanged("Responsedata");
                    objResp_Data.Clear();
                }
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }
        /// <summary>
        /// Switches to response type 1 only when online. It clears the shared filter, the date
        /// bounds and the loaded rows, then reloads page 1. While offline, the click does nothing.
        /// </summary>
        public void ClickMailresptype()
        {
            try
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    Commonsettings._ls_resptype = 1;
                    // These are cleared to empty strings rather than "0", so the next requests
                    // send an empty filter id.
                    sFilterid = sFromdate = sTodate = "";
                    Responsedata.Clear();
                    getBindResponses();
                }

            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Same switch to type 2, but without the connectivity check. Offline, the rows are cleared
        /// and getBindResponses then shows the nointernet panel.
        /// </summary>
        public void ClickCallresptype()
        {
            try
            {
                Commonsettings._ls_resptype = 2;
                sFilterid = sFromdate = sTodate = "";
                Responsedata.Clear();
                getBindResponses();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Selects type 3 and gives tab 3 a teal background with white text, while tabs 1 and 2 get
        /// a white background with teal text. It neither clears nor reloads the list.
        /// </summary>
        public void ClickShortlisted()
        {
            Commonsettings._ls_resptype = 3;
            _respActiveTextColor2 = _respActiveTextColor1 = _respActiveBgColor3 = "#03a497";
            _respActiveBgColor2 = _respActiveBgColor1 = _respActiveTextColor3 = "#ffffff";
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters pass nothing. Code
        /// notifying for a different property passes the name explicitly.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the last page on MainPage's navigation stack, or null when the stack is empty.
        /// Every named-element lookup and every push in this class goes through it, so they act on
        /// whichever page is on top at that moment.
        /// </summary>
        public static Page GetCurrentPage()
        {


            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();

        }

    }
}
