/*
 * Drives a three-level feedback flow for a response. Each constructor loads one level of options
 * from the getfeedback service into its own list, and each level's tap command opens the next
 * page, records a choice or finishes the flow. The first constructor writes the response id into
 * the static ResponseDetail_VM.responseid, and later levels read it from there along with
 * Commonsettings.Adid, so the first level must be built before the others. Finishing sets
 * Commonsettings.isfeedabck to "1" and removes the feedback pages from the top of the navigation
 * stack, and every service call is wrapped in a loading dialog that is hidden on success or
 * failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    public class Feedback_VM : INotifyPropertyChanged
    {
        IUserDialogs _Dialog = UserDialogs.Instance;
        public static string isfeedback = "0";
        private bool _contentviewvisible;
        private bool _resultidsixvisible;
        private bool _resultidsevenvisible;
        private string _sharetextdetails = "";
        List<FEED_BACK_DATA> _FeedbackFirstList;
        List<FEED_BACK_DATA> _FeedbackSecondList;
        List<FEED_BACK_DATA> _FeedbackThirdList;
        /// <summary>
        /// Kept per instance but only set by the first constructor; later levels use the static
        /// copy on ResponseDetail_VM instead.
        /// </summary>
        string responseid = "";
        /// <summary>
        /// Response type forwarded to every service call after the first level and to each page
        /// pushed from here; defaults to 1.
        /// </summary>
        int respotype = 1;

        /// <summary>
        /// Builds the first level: stores the response id both locally and statically, starts
        /// loading the option list without awaiting it, and wires taps to open the second page. The
        /// list property raises PropertyChanged when the load finishes, so bindings fill in later.
        /// </summary>
        public Feedback_VM(string respid, int resptype)
        {
            this.responseid = respid;
            ResponseDetail_VM.responseid = respid;
            this.respotype = resptype;
            firstfeedbackcategory();
            FirstfeedbackTap = new Command<FEED_BACK_DATA>(gotoleadfeedback2);
        }
        /// <summary>
        /// Builds the second level from the option tapped on the first page, loading the options
        /// under its questionid.
        /// </summary>
        public Feedback_VM(FEED_BACK_DATA feedbackdata,int resptype)
        {
            this.respotype = resptype;
            secondfeedbackcategory(feedbackdata);
            SecondfeedbackTap = new Command<FEED_BACK_DATA>(gotoleadfeedback3);
        }
        /// <summary>
        /// Builds the third level; thirdfbpage is not read here.
        /// </summary>
        public Feedback_VM(string quesid,string thirdfbpage, int resptype)
        {
            this.respotype = resptype;
            thirdfeedbackcategory(quesid);
            thirdfeedbackTap = new Command<FEED_BACK_DATA>(submitleadfeedback);
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sends the final choice, marks feedback as given and closes the flow. The result is not
        /// inspected; an exception hides the loading dialog and leaves the pages in place.
        /// </summary>
        public async void submitleadfeedback(FEED_BACK_DATA feedbackdata)
        {
            try
            {
                _Dialog.ShowLoading("");
                Page currntpage = GetCurrentPage();
                var postResult = await RestService.For<IHome>(Commonsettings.ServicesAPI).getfeedback(feedbackdata.questionid, Commonsettings.Adid, ResponseDetail_VM.responseid,this.respotype);
                _Dialog.HideLoading();
                Commonsettings.isfeedabck = "1";
                // Count is re-read before each removal, so these three lines drop the three
                // topmost pages: with five pages on the stack, indexes 4, 3 and 2 go and two
                // remain.
                currntpage.Navigation.RemovePage(currntpage.Navigation.NavigationStack[currntpage.Navigation.NavigationStack.Count - 1]);
                currntpage.Navigation.RemovePage(currntpage.Navigation.NavigationStack[currntpage.Navigation.NavigationStack.Count - 1]);
                currntpage.Navigation.RemovePage(currntpage.Navigation.NavigationStack[currntpage.Navigation.NavigationStack.Count - 1]);
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }

        public async void gotoleadfeedback2(FEED_BACK_DATA feedbackdata)
        {
            // Opens the second level for the tapped option; nothing is fetched here, so no loading
            // dialog is shown.
            await GetCurrentPage().Navigation.PushAsync(new LeadFeedback_2(feedbackdata, this.respotype));
        }
        /// <summary>
        /// The top-level request passes empty ids and type 1 regardless of respotype, so it does
        /// not depend on the response or advertiser; a failure leaves FeedbackFirstList null.
        /// </summary>
        public async void firstfeedbackcategory()
        {
            try
            {
                _Dialog.ShowLoading("");
                var postResult = await RestService.For<IHome>(Commonsettings.ServicesAPI).getfeedback("", "", "",1);
                FeedbackFirstList = postResult.ROW_DATA;
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }
        /// <summary>
        /// Loads the options under the tapped first-level questionid, sending the advertiser id,
        /// the static response id and respotype.
        /// </summary>
        public async void secondfeedbackcategory(FEED_BACK_DATA feedbackdata)
        {
            try
            {
                _Dialog.ShowLoading("");
                var postResult = await RestService.For<IHome>(Commonsettings.ServicesAPI).getfeedback(feedbackdata.questionid, Commonsettings.Adid, ResponseDetail_VM.responseid,this.respotype);
                FeedbackSecondList = postResult.ROW_DATA;
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }
        /// <summary>
        /// Same request as the second level, but keyed by the questionid string given to the
        /// third-level constructor; results go to FeedbackThirdList.
        /// </summary>
        public async void thirdfeedbackcategory(string questionid)
        {
            try
            {
                _Dialog.ShowLoading("");
                var postResult = await RestService.For<IHome>(Commonsettings.ServicesAPI).getfeedback(questionid, Commonsettings.Adid, ResponseDetail_VM.responseid,this.respotype);
                FeedbackThirdList = postResult.ROW_DATA;
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }
        /// <summary>
        /// Handles a second-level tap by questionid. For 3, 5 or 7 it records the choice and opens
        /// Feedback_Deliver. For 4 it records it and opens LeadFeedback_3. For 6 it records it,
        /// marks feedback as given, removes the two topmost pages and shows an advice alert. Any
        /// other id does nothing.
        /// </summary>
        public async void gotoleadfeedback3(FEED_BACK_DATA feedbackdata)
        {
            try
            {
                Page currentpage = GetCurrentPage();
                if (feedbackdata.questionid == "3" || feedbackdata.questionid == "7" || feedbackdata.questionid =="5")
                {
                    _Dialog.ShowLoading("");
                    var postResult2 = await RestService.For<IHome>(Commonsettings.ServicesAPI).getfeedback(feedbackdata.questionid, Commonsettings.Adid, ResponseDetail_VM.responseid,this.respotype);
                    _Dialog.HideLoading();
                    await currentpage.Navigation.PushAsync(new Feedback_Deliver(feedbackdata.questionid, this.respotype));
                }
                else if (feedbackdata.questionid == "4")
                {
                    _Dialog.ShowLoading("");
                    var postResult2 = await RestService.For<IHome>(Commonsettings.ServicesAPI).getfeedback(feedbackdata.questionid, Commonsettings.Adid, ResponseDetail_VM.responseid,this.respotype);
                    _Dialog.HideLoading();
                    await currentpage.Navigation.PushAsync(new LeadFeedback_3(feedbackdata.questionid, "3", this.respotype));

                }
                else if (feedbackdata.questionid == "6")
                {
                    _Dialog.ShowLoading("");
                    Page currntpage = GetCurrentPage();
                    var postResult2 = await RestService.For<IHome>(Commonsettings.ServicesAPI).getfeedback(feedbackdata.questionid, Commonsettings.Adid, ResponseDetail_VM.responseid,this.respotype);
                    _Dialog.HideLoading();
                    Commonsettings.isfeedabck = "1";
                    // Only two pages come off here, since this branch runs from the second level,
                    // whereas submitleadfeedback removes three from the third.
                    currntpage.Navigation.RemovePage(currntpage.Navigation.NavigationStack[currntpage.Navigation.NavigationStack.Count - 1]);
                    currntpage.Navigation.RemovePage(currntpage.Navigation.NavigationStack[currntpage.Navigation.NavigationStack.Count - 1]);
                    _Dialog.Alert("Typically successful business try to call the lead 2 or 3 times to convert", "", "OK");
                }
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }
        public Command<FEED_BACK_DATA> FirstfeedbackTap
        {
            set; get;
        }
        public Command<FEED_BACK_DATA> SecondfeedbackTap
        {
            set; get;
        }
        public Command<FEED_BACK_DATA> thirdfeedbackTap
        {
            set; get;
        }

        public ICommand resultidsix { get; set; }

        public ICommand resultidseven { get; set; }

        public Command PopupContentTap
        {
            set; get;
        }
        public Command ContentViewTap
        {
            get; set;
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
        public bool resultidsixvisible
        {
            get
            {
                return _resultidsixvisible;
            }
            set
            {
                _resultidsixvisible = value;
                OnPropertyChanged("resultidsixvisible");
            }
        }
        public bool resultidsevenvisible
        {
            get
            {
                return _resultidsevenvisible;
            }
            set
            {
                _resultidsevenvisible = value;
                OnPropertyChanged("resultidsevenvisible");
            }
        }
        public string sharetextdetails
        {
            get { return _sharetextdetails; }
            set
            {
                _sharetextdetails = value;
                OnPropertyChanged("sharetextdetails");
            }
        }
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public List<FEED_BACK_DATA> FeedbackFirstList
        {
            get { return _FeedbackFirstList; }
            set
            {
                _FeedbackFirstList = value;
                OnPropertyChanged("FeedbackFirstList");
            }
        }
        public List<FEED_BACK_DATA> FeedbackSecondList
        {
            get { return _FeedbackSecondList; }
            set
            {
                _FeedbackSecondList = value;
                OnPropertyChanged("FeedbackSecondList");
            }
        }
        public List<FEED_BACK_DATA> FeedbackThirdList
        {
            get { return _FeedbackThirdList; }
            set
            {
                _FeedbackThirdList = value;
                OnPropertyChanged("FeedbackThirdList");
            }
        }
        /// <summary>
        /// Returns the top page of the main page's navigation stack, or null if the stack is empty;
        /// it is static so it needs no instance.
        /// </summary>
        public static Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
    }
}
