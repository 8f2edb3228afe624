/*
 * Backs a page that lists the call recordings for one ad. The constructor merges the filter values
 * into its own fields and builds an infinite-scroll collection whose load-more handler fetches
 * later pages. It wires the item commands to navigation and then calls getcallrecs to load the
 * first page. The first load and each later page call the same getcallrecordings service with
 * ADID, the user id, pageno, the date range and days. Each returned row is rewritten in place with
 * display strings, an HTML audio player and visibility flags before it reaches the list. Page
 * controls are found by name on the top page of the main navigation stack, so that page must
 * define listingloader, stacknoblk, Nolistblk and listcallhistory.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.Messaging;
using Refit;
using Rg.Plugins.Popup.Services;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace VelroMex.Localservices.ViewModels
{
    /// <summary>
    /// Raises PropertyChanged for its bound properties through OnPropertyChanged. callresponselists
    /// and the commands are assigned once, in the constructor.
    /// </summary>
    public class CallResponse_VM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;     

        /// <summary>
        /// The item commands are built as Command&lt;CallRecording_DATA&gt; and take the tapped row
        /// as their parameter. Retrycmd and Tapfilter take none. The constructor assigns all seven.
        /// </summary>
        public Command Tapservicedeliver { get; set; }
        public Command Tapleadfeedback { get; set; }
        public Command Tapnewnote { get; set; }
        public Command<CallRecording_DATA> TapHistory { get; set; }
        public Command Retrycmd { get; set; }
        public Command TapMakeusercall { get; set; }
        public Command Tapfilter { get; set; }
        /// <summary>
        /// One-based page number sent to the recordings service. It starts at 1, is raised by one
        /// before each load-more request and lowered again when that request fails, so it names
        /// the last page loaded.
        /// </summary>
        public int pageno
        {
            get { return _pageno; }
            set
            {
                this._pageno = value;
                OnPropertyChanged("pageno");
            }
        }      
      
        /// <summary>
        /// Set false when a request returns rows and true when it returns none. A load-more that
        /// returns nothing sets it true even though earlier rows stay in the list.
        /// </summary>
        public bool zerocallsvisible
        {
            get { return _zerocallsvisible; }
            set
            {
                this._zerocallsvisible = value;
                OnPropertyChanged("zerocallsvisible");
            }
        }
        public string callrecordings
        {
            get { return _callrecordings; }
            set
            {
                this._callrecordings = value;
                OnPropertyChanged("callrecordings");
            }
        }
        public bool contentviewvisible
        {
            get { return _contentviewvisible; }
            set
            {
                this._contentviewvisible = value;
                OnPropertyChanged("contentviewvisible");
            }
        }
        /// <summary>
        /// getcallrecs binds this as the list's ItemsSource. Its OnLoadMore delegate, set in the
        /// constructor, returns each further page.
        /// </summary>
        public InfiniteScrollCollection<CallRecording_DATA> callresponselists { get; set; }
        IUserDialogs Dialog = UserDialogs.Instance;
        /// <summary>
        /// Default end of the range: today formatted as MM/dd/yyyy with the invariant culture, so
        /// the separator is a slash whatever the device locale.
        /// </summary>
        string todate = DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// Default start of the range, kept when the filter gives no fromdate.
        /// </summary>
        string fromdate = "01/01/2014";
        /// <summary>
        /// Stays empty unless the filter supplies a non-empty days value.
        /// </summary>
        string days = "";
        private bool _zerocallsvisible;
        private string _callrecordings;
        private int _pageno = 1;
        private bool _contentviewvisible;      
        /// <summary>
        /// Set from the constructor arguments after the collection is built. ADID goes into every
        /// recordings request and to the note and history pages. RESPTYPE is passed to each of the
        /// four pages the row commands open.
        /// </summary>
        public string ADID = "", RESPID = "";
        public int RESPTYPE;

        /// <summary>
        /// The filter received by the constructor, handed back to Datefilter when the filter
        /// command opens it.
        /// </summary>
        Filtersinfo postinfo = new Filtersinfo();
        /// <summary>
        /// A filter field replaces its default only when it is neither null nor empty. For example,
        /// info.fromdate = "" keeps "01/01/2014". The first page is requested at the end of the
        /// constructor, after ADID and the filters are set.
        /// </summary>
        public CallResponse_VM(string adid, string respid,int resptype, Filtersinfo info)
        {
            if (info.days != "" && info.days != null)
            {
                days = info.days;
            }
            if (info.fromdate != "" && info.fromdate != null)
            {
                fromdate = info.fromdate;
            }

            if (info.todate != "" && info.todate != null)
            {
                todate = info.todate;
            }
            if (days == null)
            {
                days = "";
            }

            // The load-more handler reads ADID and the filter fields when it runs, not when it is
            // built, so assigning them after this block is enough.
            callresponselists = new InfiniteScrollCollection<CallRecording_DATA>()
            {
               OnLoadMore = async () =>
               {
                   // Stays empty when the last row's totalrecs equals the loaded count. For
                   // example, totalrecs 45 with 45 rows loaded fetches nothing, while 20 rows
                   // loaded fetches the next page.
                   var items = new List<CallRecording_DATA>();

                   // only while fewer records are loaded than the total number of records
                   if (callresponselists.Last().totalrecs != callresponselists.Count)
                   {
                       // Declared outside the try so the catch can hide the spinner.
                       ActivityIndicator jobloader = null;
                       try
                       {
                           var currentpage = GetCurrentPage();
                              // The spinner is looked up by the name listingloader on the page
                              // currently on top of the navigation stack.
                              jobloader = currentpage.FindByName<ActivityIndicator>("listingloader");
                           jobloader.IsRunning = true;
                           jobloader.IsVisible = true;
                           // The page number is raised before the call and rolled back by the catch
                           // if the call fails, so the next scroll asks for the failed page again.
                           pageno = pageno + 1;
                           // Requests the incremented page with the same ADID, date range and days
                           // as the first load.
                           var callinfo = await RestService.For<IResponseDetails>(Helpers.Commonsettings.ServicesAPI).getcallrecordings(ADID,Helpers.Commonsettings.Userguserid, pageno, fromdate,todate,days);
                           if (callinfo != null && callinfo.ROW_DATA.Count > 0)
                           {
                                zerocallsvisible = false;
                               foreach (var call in callinfo.ROW_DATA)
                               {
                                   if (string.IsNullOrEmpty(call.callername))
                                   {
                                       call.callername = "Anonymous";
                                   }
                                    // Only the "+1 " prefix is added here, while the first page
                                    // splits numbers of 10 or more digits into 3-3-4 groups. No
                                    // callimg is set for these rows.
                                    call.callernumber = "+1 " + call.callernumber;
                                    call.postedago = "Received : " + call.postedago;
                                   // The recording URL goes into an HTML audio element with
                                   // preload='none', so nothing is downloaded until the player is
                                   // started. audiosource wraps that HTML for a WebView.
                                   call.audioview = "<audio controls='controls' preload='none'><source src='" + call.recording + "'type='audio/mp3'></audio>";
                                   call.audiosource = new HtmlWebViewSource
                                   {
                                       Html = call.audioview
                                   };
                                   // callflowtype 4 is labelled Outgoing and every other value
                                   // Incoming.
                                   if (call.callflowtype == 4)
                                   {
                                       call.callflowtypetxt = "Outgoing";
                                   }
                                   else
                                   {
                                       call.callflowtypetxt = "Incoming";
                                   }
                                   // isfeedback is true only when neither servicedelivered nor
                                   // feedbackdelivered equals 1.
                                   if (call.servicedelivered==1 || call.feedbackdelivered==1)
                                   {
                                       call.isfeedback = false;
                                   }
                                   else
                                   {
                                       call.isfeedback = true;
                                   }
                                   // isviewhistory is true only for more than one recording. For
                                   // example, recordingcount 2 gives true, and 1 or 0 gives false.
                                   if (call.recordingcount>1)
                                   {
                                       call.isviewhistory = true;
                                   }
                                   else
                                   {
                                       call.isviewhistory = false;
                                   }
                                 
                               }
                              
                                
                           }
                           else
                           {
                                zerocallsvisible = true;
                           }
                           jobloader.IsRunning = false;
                           jobloader.IsVisible = false;
                           // When the request throws, control goes to the catch, which hides the
                           // loader shown above.
                           items = callinfo.ROW_DATA;  
                       }
                       catch(Exception ex)
                       {
                           pageno = pageno - 1;
                           jobloader.IsRunning = false;
                           jobloader.IsVisible = false;
                           // The user sees only a toast. items is still empty, so no rows are
                           // added.
                           Dialog.Toast("Kindly check your internet connection...");
                       }
                   }
                   
                   // The collection appends whatever this returns; the handler itself adds nothing
                   // to callresponselists.
                   return items;
               }
            };
            // These assignments come after the collection is built but before getcallrecs, which
            // reads ADID.
            ADID = adid;
            RESPID = respid;
            RESPTYPE = resptype;
            postinfo = info;

            // Row commands receive the tapped CallRecording_DATA. Retry and filter are
            // parameterless.
            Tapservicedeliver = new Command<CallRecording_DATA>(gotosevicedeliver);
            Tapnewnote = new Command<CallRecording_DATA>(Gotonewnote);
            Tapleadfeedback = new Command<CallRecording_DATA>(gotoleadfb);
            TapHistory = new Command<CallRecording_DATA>(gotocallhistory);
            TapMakeusercall = new Command<CallRecording_DATA>(Makeusercall);
            Retrycmd = new Command(retry);
            Tapfilter = new Command(openfilter);
            // getcallrecs is async void, so the constructor returns before the request completes,
            // and any failure is handled inside that method.
            getcallrecs();
        }

        /// <summary>
        /// Opens Datefilter modally with the same filter object this view model received.
        /// </summary>
        public async void openfilter()
        {
            await GetCurrentPage().Navigation.PushModalAsync(new Datefilter(postinfo));
        }

        /// <summary>
        /// Dials callernumber as already reformatted for display, for example "+1 555-123-4567".
        /// Nothing happens when the device cannot place calls.
        /// </summary>
        public void Makeusercall(CallRecording_DATA callinfo)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            if (phoneDialer.CanMakePhoneCall)
            {
                phoneDialer.MakePhoneCall(callinfo.callernumber);
            }
        }
        /// <summary>
        /// Loads again with the current pageno and filters, adding any rows to the same collection.
        /// </summary>
        public void retry()
        {
            getcallrecs();
        }
        /// <summary>
        /// Loads the current page and sets which of the list, the empty-list block and the offline
        /// block is visible. Any exception hides the loading dialog and shows the offline block.
        /// </summary>
        public async void getcallrecs()
        {
            // With no connection no request is made, and control goes straight to the else branch.
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    // The loading dialog is shown only on the connected path, and each outcome
                    // below hides it.
                    Dialog.ShowLoading("");
                    var callinfo = await RestService.For<IResponseDetails>(Helpers.Commonsettings.ServicesAPI).getcallrecordings(ADID, Helpers.Commonsettings.Userguserid, pageno, fromdate, todate, days);
                    var currentpg = GetCurrentPage();
                    // These names must match the page markup; FindByName returns null for a name
                    // the page lacks.
                    StackLayout stacknoblk = currentpg.FindByName<StackLayout>("stacknoblk");
                    StackLayout nolistblk = currentpg.FindByName<StackLayout>("Nolistblk");
                    ListView listcallhistory = currentpg.FindByName<ListView>("listcallhistory");

                    if (callinfo != null && callinfo.ROW_DATA.Count > 0)
                    {
                        zerocallsvisible = false;
                        foreach (var call in callinfo.ROW_DATA)
                        {
                            if (string.IsNullOrEmpty(call.callername))
                            {
                                call.callername = "Anonymous";
                            }
                            // A number of at least 10 digits is split 3-3-4. For example, 5551234567
                            // becomes "+1 555-123-4567". A shorter number, or none, is left as it is.
                            if (call.callernumber != null && call.callernumber.Length >= 10)
                            {
                                call.callernumber = "+1 "+ call.callernumber.Substring(0, 3) + "-" + call.callernumber.Substring(3, 3) + "-" + call.callernumber.Substring(6, 4);
                            }
                            call.postedago = "Received : " + call.postedago;
                            call.audioview = "<audio controls='controls' preload='none'><source src='" + call.recording + "'type='audio/mp3'></audio>";
                            call.audiosource = new HtmlWebViewSource
                            {
                                Html = call.audioview
                            };
                            // Outgoing rows get CallOut.png and all others CallIn.png, alongside
                            // the text label.
                            if (call.callflowtype == 4)
                            {
                                call.callflowtypetxt = "Outgoing";
                                call.callimg = "CallOut.png";
                            }
                            else
                            {
                                call.callflowtypetxt = "Incoming";
                                call.callimg = "CallIn.png";
                            }
                            if (call.recordingcount > 1)
                            {
                                call.isviewhistory = true;
                            }
                            else
                            {
                                call.isviewhistory = false;
                            }
                            if (call.servicedelivered == 1 || call.feedbackdelivered==1)
                            {
                                call.isfeedback = false;
                            }
                            else
                            {
                                call.isfeedback = true;
                            }

                        }
                        // Shows the list, hides both the empty and offline blocks, and binds the
                        // collection before the rows are added.
                        nolistblk.IsVisible = false;
                        listcallhistory.IsVisible = true;
                        stacknoblk.IsVisible = false;
                        listcallhistory.ItemsSource = callresponselists;
                        OnPropertyChanged("callresponselists");

                        // Rows are added after binding, so the list fills through the collection's
                        // change notices.
                        callresponselists?.AddRange(callinfo.ROW_DATA);
                    }
                    else
                    {
                        // An empty page hides the list and shows Nolistblk instead.
                        zerocallsvisible = true;
                        listcallhistory.IsVisible = false;
                        nolistblk.IsVisible = true;
                    }
                    Dialog.HideLoading();
                }
                catch (Exception ex)
                {
                    // A failed request shows the no-connection block, whose Retry asks again.
                    var currentpg = GetCurrentPage();
                    currentpg.FindByName<StackLayout>("stacknoblk").IsVisible = true;
                    currentpg.FindByName<ListView>("listcallhistory").IsVisible = false;
                    Dialog.HideLoading();

                }
            }
            else
            {
                // Offline: the list is hidden and stacknoblk shown, so its Retry can trigger
                // another attempt.
                var currentpg = GetCurrentPage();
                StackLayout stacknoblk = currentpg.FindByName<StackLayout>("stacknoblk");
                ListView listcallhistory = currentpg.FindByName<ListView>("listcallhistory");
                stacknoblk.IsVisible = true;
                listcallhistory.IsVisible = false;
                Dialog.HideLoading();
            }

        }

        /// <summary>
        /// Each row command passes contentid as a string, together with RESPTYPE.
        /// </summary>
        public async void Gotonewnote(CallRecording_DATA data)
        {
           await GetCurrentPage().Navigation.PushAsync(new Addnewnotes(ADID, data.contentid.ToString(),RESPTYPE));
        }

        public async void gotosevicedeliver(CallRecording_DATA data)
        {
            // Service delivery opens as an animated Rg.Plugins.Popup popup rather than a pushed
            // page.
            await PopupNavigation.Instance.PushAsync(new Service_Deliver( data.contentid.ToString(),RESPTYPE), true);
        }

        public async void gotoleadfb(CallRecording_DATA data)
        {
            await GetCurrentPage().Navigation.PushAsync(new LeadFeedback_1( data.contentid.ToString(),RESPTYPE));
        }

        public async void gotocallhistory(CallRecording_DATA data)
        {
            // The history page also receives the whole row and ADID.
            await GetCurrentPage().Navigation.PushAsync(new Views.CallHistory(data, ADID, data.contentid.ToString(),RESPTYPE));
        }
        /// <summary>
        /// Callers in this class pass the property name explicitly. Without an argument,
        /// CallerMemberName supplies the calling member's name.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns the last page on the main page's navigation stack, or null if that stack is
        /// empty. Every lookup by name in this class goes through it.
        /// </summary>
        Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
    }    
}
