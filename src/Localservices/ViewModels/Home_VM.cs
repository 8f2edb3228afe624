/*
 * Drives the home dashboard of the local-services app. It fetches one summary row for the current
 * ad through a Refit IHome client and turns its counts into bindable properties and a list of
 * promotional banners. Its commands navigate to the job, response, saved, profile and more pages,
 * always from the page on top of the main navigation stack. Lead-list shortcuts first write a
 * filter code into the static homepage_FilterID and Lead_VM._sortdata. When an executive email is
 * set, list navigation first checks user access. Connectivity decides whether data loads or the
 * offline panel is shown.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.Messaging;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Refit;

namespace VelroMex.Localservices.ViewModels
{
    /// <summary>
    /// Implements INotifyPropertyChanged so that XAML bindings pick up the counts and banners once
    /// the asynchronous load finishes, after the constructor has already returned.
    /// </summary>
    public class Home_VM : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the bindable properties below. Writing a field directly raises no
        /// change notification, so assign through the property to update the view.
        /// </summary>
        double _profilecompletevalue;
        double _overallscorevalue;
        string _overallscoretxt;
        string _profilecompletetxt;

        int _gettodaydata;
        int _getweekdata;
        int _TotalLeads;
        int _reviewscnt;
        public int _Emailresponse;
        int _callresponse;
        int _EmailReplied;
        int _needsfollowup;
        int _Inprogresslead;
        int _completedlead;
        int _mobilecallcnt;
        int _totalleads;
        int _assuredleads;
        int _deliveredleads;
        string _leaftags;
        string _servicetxt;
        int _feedbackcnt;
        /// <summary>
        /// These backing fields are public, but writing them directly skips OnPropertyChanged, so a
        /// bound view keeps showing the old Rejectedjobs or Missedjobs value.
        /// </summary>
        public int _rejectedjobs;
        public int _missedjobs;
        /// <summary>
        /// Static, so the filter code chosen by the last tap is shared by every Home_VM instance
        /// and survives navigation. Each shortcut command writes the same number here and, as a
        /// string, into Lead_VM._sortdata.
        /// </summary>
        public static int homepage_FilterID;
        public event PropertyChangedEventHandler PropertyChanged;
        public Command Taponlistpage { get; set; }
        public Command Taponhome { get; set; }
        public Command Taponfavourite { get; set; }
        public Command Taponprofile { get; set; }
        public Command OveralldataTap { get; set; }
        public Command MonthdataTap { get; set; }
        public Command TaponResponse { get; set; }
        public Command Retrydetail { get; set; }
        public Command Taponmore { get; set; }
        public Command Taphomebtnclick { get; set; }
        /// <summary>
        /// Shared dialog service for the loading overlay. Every ShowLoading in this class is paired
        /// with a HideLoading on both the success path and the exception path.
        /// </summary>
        IUserDialogs _Dialog = UserDialogs.Instance;

        //Tap Commands
        public Command MailnotrepliedTap { get; set; }
        public Command EmailrepliedTap { get; set; }
        public Command CallconnectedTap { get; set; }
        public Command AppointmentfixedTap { get; set; }
        public Command NotreviewedTap { get; set; }
        public Command CompletedleadTap { get; set; }
        public Command ReviewsTap { get; set; }
        public Command HomeCallTap { get; set; }
        public Command LeadfeedbackTap { get; set; }

        /// <summary>
        /// Every property setter follows the same pattern: store the value, then raise
        /// PropertyChanged with the property's own name. The notification fires even when the new
        /// value equals the old one.
        /// </summary>
        public double profilecompletevalue
        {
            get
            {
                return _profilecompletevalue;
            }
            set
            {
                _profilecompletevalue = value;
                OnPropertyChanged("profilecompletevalue");
            }
        }

        public double overallscorevalue
        {
            get
            {
                return _overallscorevalue;
            }
            set
            {
                _overallscorevalue = value;
                OnPropertyChanged("overallscorevalue");
            }
        }

        public string overallscoretxt
        {
            get
            {
                return _overallscoretxt;
            }
            set
            {
                _overallscoretxt = value;
                OnPropertyChanged("overallscoretxt");
            }
        }


        public string profilecompletetxt
        {
            get
            {
                return _profilecompletetxt;
            }
            set
            {
                _profilecompletetxt = value;
                OnPropertyChanged("profilecompletetxt");
            }
        }

        public int gettodaydata
        {
            get
            {
                return _gettodaydata;
            }
            set
            {
                _gettodaydata = value;
                OnPropertyChanged("gettodaydata");
            }
        }

        public int getweekdata
        {
            get
            {
                return _getweekdata;
            }
            set
            {
                _getweekdata = value;
                OnPropertyChanged("getweekdata");
            }
        }

        public int TotalLeads
        {
            get
            {
                return _TotalLeads;
            }
            set
            {
                _TotalLeads = value;
                OnPropertyChanged("TotalLeads");
            }
        }

        public int reviewscnt
        {
            get
            {
                return _reviewscnt;
            }
            set
            {
                _reviewscnt = value;
                OnPropertyChanged("reviewscnt");
            }
        }

        public int Emailresponse
        {
            get
            {
                return _Emailresponse;
            }
            set
            {
                _Emailresponse = value;
                OnPropertyChanged("Emailresponse");
            }
        }

        public int callresponse
        {
            get
            {
                return _callresponse;
            }
            set
            {
                _callresponse = value;
                OnPropertyChanged("callresponse");
            }
        }

        public int EmailReplied
        {
            get
            {
                return _EmailReplied;
            }
            set
            {
                _EmailReplied = value;
                OnPropertyChanged("EmailReplied");
            }
        }

        public int needsfollowup
        {
            get
            {
                return _needsfollowup;
            }
            set
            {
                _needsfollowup = value;
                OnPropertyChanged("needsfollowup");
            }
        }

        public int Inprogresslead
        {
            get
            {
                return _Inprogresslead;
            }
            set
            {
                _Inprogresslead = value;
                OnPropertyChanged("Inprogresslead");
            }
        }

        public int completedlead
        {
            get
            {
                return _completedlead;
            }
            set
            {
                _completedlead = value;
                OnPropertyChanged("completedlead");
            }
        }

        public int mobilecallcnt
        {
            get
            {
                return _mobilecallcnt;
            }
            set
            {
                _mobilecallcnt = value;
                OnPropertyChanged("mobilecallcnt");
            }
        }

        public int totalleads
        {
            get
            {
                return _totalleads;
            }
            set
            {
                _totalleads = value;
                OnPropertyChanged("totalleads");
            }
        }

        public int assuredleads
        {
            get
            {
                return _assuredleads;
            }
            set
            {
                _assuredleads = value;
                OnPropertyChanged("assuredleads");
            }
        }

        public int deliveredleads
        {
            get
            {
                return _deliveredleads;
            }
            set
            {
                _deliveredleads = value;
                OnPropertyChanged("deliveredleads");
            }
        }

        public string leaftags
        {
            get
            {
                return _leaftags;
            }
            set
            {
                _leaftags = value;
                OnPropertyChanged("leaftags");
            }
        }


        public string servicetxt
        {
            get
            {
                return _servicetxt;
            }
            set
            {
                _servicetxt = value;
                OnPropertyChanged("servicetxt");
            }
        }

        public int feedbackcnt
        {
            get
            {
                return _feedbackcnt;
            }
            set
            {
                _feedbackcnt = value;
                OnPropertyChanged("feedbackcnt");
            }
        }

        public int Rejectedjobs
        {
            get
            {
                return _rejectedjobs;
            }
            set
            {
                _rejectedjobs = value;
                OnPropertyChanged("Rejectedjobs");
            }
        }

        public int Missedjobs
        {
            get
            {
                return _missedjobs;
            }
            set
            {
                _missedjobs = value;
                OnPropertyChanged("Missedjobs");
            }
        }

        /// <summary>
        /// The backing list is itself a public property, so assigning _daysdata directly raises no
        /// notification and the banner view would not refresh; set daysdata instead.
        /// </summary>
        public List<Bannerlist> _daysdata { get; set; }
        /// <summary>
        /// Raises PropertyChanged directly rather than through OnPropertyChanged. Because
        /// List&lt;T&gt; does not report changes to its items, the banner list must be built first
        /// and assigned whole, as GetHomePageDetails does.
        /// </summary>
        public List<Bannerlist> daysdata
        {
            get
            {
                return _daysdata;
            }
            set
            {
                _daysdata = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("daysdata"));
            }
        }
        /// <summary>
        /// Starts at 1, so one banner slot is assumed before the first load. GetHomePageDetails
        /// raises it to 2 only when both the new-job count and the yet-to-respond count are
        /// positive.
        /// </summary>
        int _adcnt = 1;
        public int adcnt
        {
            get
            {
                return _adcnt;
            }
            set
            {
                _adcnt = value;
                OnPropertyChanged("adcnt");
            }
        }

        /// <summary>
        /// Set to true by GetHomePageDetails when the summary row's adstatus equals 11. A later
        /// load with any other status keeps the earlier value, because no code here assigns false.
        /// </summary>
        private bool _isexpired;

        public bool Isexpired
        {
            get
            {
                return _isexpired;
            }
            set
            {
                _isexpired = value;
                OnPropertyChanged("Isexpired");
            }
        }
        /// <summary>
        /// Order matters here: any ad id held in Res_Popup.adid is copied into Commonsettings.Adid
        /// before GetHomePageDetails starts, because the load sends Commonsettings.Adid to the
        /// service.
        /// </summary>
        public Home_VM()
        {
            GetCurrentpage();
            if (!string.IsNullOrEmpty(Res_Popup.adid))
            {
                Commonsettings.Adid = Res_Popup.adid;
            }
            // GetHomePageDetails is async void and is not awaited. The constructor therefore goes
            // on assigning commands while the request is in flight, and the counts and banners
            // arrive later through PropertyChanged.
            GetHomePageDetails();
            TaponResponse = new Command(popupresponse);
            Taponhome = new Command(gotohomepage);
            Taponlistpage = new Command(Gotobottomtaplistpage);
            Taponfavourite = new Command(Gotofavourites);
            Taponprofile = new Command(Gotoprofile);
            Retrydetail = new Command(retrydetail);
            Taponmore = new Command(Gotomore);
            Taphomebtnclick = new Command<Bannerlist>(Clickbanner);
            // Each shortcut stores the same filter code twice, as an int in homepage_FilterID and
            // as a string in Lead_VM._sortdata, and then calls Gotolistpage. A new shortcut should
            // set both to matching values.
            MailnotrepliedTap = new Command(() =>
            {
                homepage_FilterID = 7;
                Lead_VM._sortdata = "7";
                Gotolistpage();
            });
            EmailrepliedTap = new Command(() =>
            {
                homepage_FilterID = 5;
                Lead_VM._sortdata = "5";
                Gotolistpage();
            });
            CallconnectedTap = new Command(() =>
            {
                homepage_FilterID = 4;
                Lead_VM._sortdata = "4";
                Gotolistpage();
            });
            AppointmentfixedTap = new Command(() =>
            {
                homepage_FilterID = 6;
                Lead_VM._sortdata = "6";
                Gotolistpage();
            });
            NotreviewedTap = new Command(() =>
            {
                homepage_FilterID = 9;
                Lead_VM._sortdata = "9";
                Gotolistpage();
            });
            CompletedleadTap = new Command(() =>
            {
                homepage_FilterID = 11;
                Lead_VM._sortdata = "11";
                Gotolistpage();
            });
            ReviewsTap = new Command(() =>
            {
                homepage_FilterID = 8;
                Lead_VM._sortdata = "8";
                Gotolistpage();
            });
            LeadfeedbackTap = new Command(() =>
            {
                homepage_FilterID = 10;
                Lead_VM._sortdata = "10";
                Gotolistpage();
            });

            // Fixed starting values for the two gauges: 0.2 is shown as "20%" (0.2 × 100) and 0.7
            // as "7" (0.7 × 10). GetHomePageDetails never assigns these four properties.
            profilecompletevalue = 0.2;
            overallscorevalue = 0.7;
            profilecompletetxt = ((20).ToString()) + "%";
            overallscoretxt = "7";
            HomeCallTap = new Command(Makecall);
        }
        /// <summary>
        /// Dials a fixed number only when the platform reports that it can place phone calls;
        /// otherwise the tap does nothing.
        /// </summary>
        public void Makecall()
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall("+15555550100", null);
        }
        /// <summary>
        /// Banner taps branch on resptyep. The value "0" marks the new-jobs banner and opens Jobs.
        /// Any other value, including the "1" on the respond and default banners, opens
        /// Mailresponses with a filter that runs from a fixed start date up to today.
        /// </summary>
        public async void Clickbanner(Bannerlist bann)
        {
            Page curpage = GetCurrentpage();
            if (bann.resptyep == "0")
            {
                await curpage.Navigation.PushAsync(new Jobs());
            }
            else
            {
                 // A fresh Filtersinfo is built on each tap. bookmarked "-1" and pageno "1" are
                 // passed as strings, and adid and guserid are read from Commonsettings at tap
                 // time.
                 Filtersinfo _info = new Filtersinfo();
                _info.fromdate = "01/01/2014";
                // Formats today with the invariant culture and the MM/dd/yyyy pattern, so the
                // string does not change with the device's locale settings.
                _info.todate = DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                _info.bookmarked = "-1";
                _info.pageno = "1";
                _info.adid = Commonsettings.Adid;
                _info.guserid = Commonsettings.Userguserid;
                await curpage.Navigation.PushAsync(new Mailresponses(_info));
            }
        }
        /// <summary>
        /// Static date range that Gotolistpage and Gotobottomtaplistpage hand to the Response page.
        /// GetHomePageDetails resets both to empty at the start of every online load.
        /// </summary>
        public static string Fromdate = "";
        public static string Todate = "";
        public void gotohomelistingpage(string filterid)
        {
            bool conn = CrossConnectivity.Current.IsConnected;
            if (conn == true)
            {
                try
                {
                    _Dialog.ShowLoading();
                    _Dialog.HideLoading();
                }
                catch (Exception)
                {
                    _Dialog.HideLoading();
                }
            }
        }
        /// <summary>
        /// Does nothing while offline. When connected, it hides the no-internet panel, shows the
        /// two content layouts and reloads, reversing the offline branch of GetHomePageDetails. The
        /// page on top of the stack must define StackLayouts named nointernet, layout1 and layout2.
        /// </summary>
        public void retrydetail()
        {
            //Check Internet connected or not
            bool conn = CrossConnectivity.Current.IsConnected;
            if (conn == true)
            {
                Page curpage = GetCurrentpage();
                StackLayout nointernet = (StackLayout)curpage.FindByName("nointernet");
                StackLayout layout1 = (StackLayout)curpage.FindByName("layout1");
                StackLayout layout2 = (StackLayout)curpage.FindByName("layout2");
                nointernet.IsVisible = false;
                layout1.IsVisible = true;
                layout2.IsVisible = true;
                GetHomePageDetails();
            }
        }
        /// <summary>
        /// Static banner texts built by GetHomePageDetails from the job and yet-to-respond counts.
        /// They keep their last values until the next load that returns a row.
        /// </summary>
        public static string jobtext = "";
        public static string inprogresstext = "";
        async void Gotomore()
        {
            Page curpage = GetCurrentpage();
            await curpage.Navigation.PushAsync(new More());
        }
        /// <summary>
        /// Pushes the response popup, animated, onto the Rg.Plugins popup stack rather than onto
        /// the page navigation stack.
        /// </summary>
        public void popupresponse()
        {
            Page curpage = GetCurrentpage();
            PopupNavigation.Instance.PushAsync(new Res_Popup(), true);
        }
        //Navigate to home page
        public void gotohomepage()
        {
            // PopToRootAsync is not awaited, so the command returns before the pop has finished.
            GetCurrentpage().Navigation.PopToRootAsync();
        }

        //Navigate to Response page 
        public async void Gotolistpage()
        {
            Page curpage = GetCurrentpage();
            if (Commonsettings.ExecEmail != "" && Commonsettings.ExecEmail != null)
            {
                try
                {
                    var data = await RestService.For<ILead>(Commonsettings.ServicesAPI).Chkuseraccess(Commonsettings.ExecEmail, "66");
                    if (data.resultinformation == "0")
                    {
                        await curpage.Navigation.PushAsync(new NoAccess());
                    }
                    else
                    {
                        // Response gets an empty first argument plus the static Fromdate and
                        // Todate, which GetHomePageDetails clears on each online load.
                        await curpage.Navigation.PushAsync(new Response("",Fromdate,Todate));
                    }
                }
                catch (Exception ex)
                {
                    var err = ex.Message;
                }
            }
            else
            {
                await curpage.Navigation.PushAsync(new Response("",Fromdate,Todate));
            }
        }

        //Navigate to List page
        public async void Gotobottomtaplistpage()
        {
            Lead_VM._sortdata = "0";
            homepage_FilterID = 0;
            Page curpage = GetCurrentpage();
            if (Commonsettings.ExecEmail != "" && Commonsettings.ExecEmail != null)
            {
                try
                {
                    var data = await RestService.For<ILead>(Commonsettings.ServicesAPI).Chkuseraccess(Commonsettings.ExecEmail, "66");
                    if (data.resultinformation == "0")
                    {
                        await curpage.Navigation.PushAsync(new NoAccess());
                    }
                    else
                    {
                        await curpage.Navigation.PushAsync(new Jobs());
                    }
                }
                catch (Exception ex)
                {
                    var err = ex.Message;
                }
            }
            else
            {
                await curpage.Navigation.PushAsync(new Jobs());
            }
        }

        //Navigate to Favourite list page
        public void Gotofavourites()
        {
            Page curpage = GetCurrentpage();
            curpage.Navigation.PushAsync(new Saved());
        }

        //Navigate to Profile page
        public void Gotoprofile()
        {
            Page curpage = GetCurrentpage();
            curpage.Navigation.PushAsync(new LS_Profile());
        }
        /// <summary>
        /// Every setter in this class passes its name explicitly, so CallerMemberName fills in the
        /// name only when a caller omits the argument.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns the last page on MainPage's navigation stack, or null when that stack is empty.
        /// Every page-stack push or pop and every FindByName lookup in this class goes through it.
        /// </summary>
        Page GetCurrentpage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }

        //get home page details
        public async void GetHomePageDetails()
        {
            var conn = CrossConnectivity.Current.IsConnected;
            List<Bannerlist> banners = new List<Bannerlist>();
            if (conn == true)
            {
                try
                {
                    // These are reset before the request, so even a load that fails leaves the
                    // Response page with an empty date range.
                    Fromdate = "";
                    Todate = "";
                    _Dialog.ShowLoading("");
                    // A new Refit client is created from Commonsettings.ServicesAPI on each load,
                    // so a changed base address takes effect the next time this runs.
                    var gethomedata = await RestService.For<IHome>(Commonsettings.ServicesAPI).getnewhomedetails(Commonsettings.Adid);
                    // An empty ROW_DATA falls through to a single default banner and leaves every
                    // count at its previous value.
                    if (gethomedata.ROW_DATA.Count > 0)
                    {
                        // These strings embed the raw counts; for example, a newjobcount of 3
                        // gives "You have got 3 new job notifications."
                        jobtext = "You have got " + gethomedata.ROW_DATA[0].newjobcount.ToString() + " new job notifications.";
                        inprogresstext = gethomedata.ROW_DATA[0].yettorespondcount.ToString() + " new customers wants to do business with you, connect now.";
                        // The banner choice follows the two counts. If both are positive, there
                        // are two banners and adcnt is 2. With newjobcount 3 and yettorespondcount
                        // 0, only the jobs banner appears, with resptyep "0". With 0 and 5, only
                        // the respond banner appears, with resptyep "1". If both are below 1, the
                        // default banner appears.
                        if (gethomedata.ROW_DATA[0].newjobcount > 0 && gethomedata.ROW_DATA[0].yettorespondcount > 0)
                        {
                            adcnt = 2;
                            banners.Add(new Bannerlist { image = "ServicesBanner02.png", adcnttext = jobtext, text = "Get back to business and connect with your customers.", resptyep = "0" });
                            banners.Add(new Bannerlist { image = "ServicesBanner03.png", adcnttext = inprogresstext, text = "Act before others & react before regret!Businesses ahead.", resptyep = "1" });
                        }
                        else if(gethomedata.ROW_DATA[0].newjobcount > 0 && gethomedata.ROW_DATA[0].yettorespondcount < 1)
                        {
                            adcnt = 1;
                            banners.Add(new Bannerlist { image = "ServicesBanner02.png", adcnttext = jobtext, text = "Get back to business and connect with your customers.", resptyep = "0" });
                        }
                        else if (gethomedata.ROW_DATA[0].newjobcount < 1 && gethomedata.ROW_DATA[0].yettorespondcount > 0)
                        {
                            banners.Add(new Bannerlist { image = "ServicesBanner03.png", adcnttext = inprogresstext, text = "Act before others & react before regret!Businesses ahead.", resptyep = "1" });
                            adcnt = 1;
                        }
                        else
                        {
                            adcnt = 1;
                            banners.Add(new Bannerlist { image = "ServicesBanner01.png",adcnttext = "Grow your business by contacting the customers", text = "", resptyep = "1" });
                        }
                        // The list is assigned only once it is complete, so the single
                        // PropertyChanged for daysdata delivers all the banners at once.
                        daysdata = banners;
                        // The lead-sent count goes into the lower-case totalleads property, not
                        // into TotalLeads. Inprogresslead takes the same yettorespondcount that
                        // drives the second banner.
                        totalleads = gethomedata.ROW_DATA[0].leadsentcount;
                        assuredleads = gethomedata.ROW_DATA[0].assured;
                        deliveredleads = gethomedata.ROW_DATA[0].delivered;
                        Rejectedjobs = gethomedata.ROW_DATA[0].rejectedcount;
                        Missedjobs = gethomedata.ROW_DATA[0].missedcount;
                        reviewscnt = gethomedata.ROW_DATA[0].reviewcount;
                        Inprogresslead = gethomedata.ROW_DATA[0].yettorespondcount;
                        completedlead = gethomedata.ROW_DATA[0].completedcnt;
                        feedbackcnt = gethomedata.ROW_DATA[0].feedbackcnt;
                        if(gethomedata.ROW_DATA[0].adstatus == 11)
                        {
                            Isexpired = true;
                        }
                    }
                    else
                    {
                        adcnt = 1;
                        banners.Add(new Bannerlist { image = "ServicesBanner01.png",adcnttext = "Grow your business by contacting the customers", text = "", resptyep = "1" });
                        daysdata = banners;
                    }
                    _Dialog.HideLoading();
                }
                catch (Exception)
                {
                    _Dialog.HideLoading();
                }
            }
            else
            {
                // Offline, the no-internet panel is shown and the
                // content layouts are hidden. This relies on the same three named StackLayouts
                // that retrydetail uses.
                Page curpage = GetCurrentpage();
                // Because GetHomePageDetails first runs from the constructor, this lookup uses
                // whichever page is on top of the stack when the view model is created.
                StackLayout nointernet = (StackLayout)curpage.FindByName("nointernet");
                StackLayout layout1 = (StackLayout)curpage.FindByName("layout1");
                StackLayout layout2 = (StackLayout)curpage.FindByName("layout2");
                nointernet.IsVisible = true;
                layout1.IsVisible = false;
                layout2.IsVisible = false;
            }
        }
    }
}
