/*
 * View model for the call history of one response. The constructor copies the caller's details
 * from a CallRecording_DATA, wires four commands and starts getcallhistorylist. getcallhistorylist
 * checks connectivity and fetches the recordings. It gives each row an HTML audio player and a
 * direction icon, and binds the rows to a named grid on the top page. It then calls getnewnotes,
 * which fills the note and reminder properties from the last note returned. The navigation
 * commands open the delivery popup, the feedback page and the add-note page, each with the same
 * RESPID and RESPTYPE.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.Messaging;
using Refit;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    /// <summary>
    /// Every setter raises PropertyChanged under its own name, even when the new value equals the
    /// old one.
    /// </summary>
    public class CallHistory_VM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public Command Tapnewnote { get; set; }
        public Command Tapservicedeliver { get; set; }
        public Command Tapleadfeedback { get; set; }

        public Command TapMakeusercall { get; set; }

        public List<Models.CallHistory_DATA> callhistorylist { get; set; }

        #region Properties
        bool _Morerecsvisible;
        public bool Morerecsvisible
        {
            get
            {
                return _Morerecsvisible;
            }
            set
            {
                _Morerecsvisible = value;
                OnPropertyChanged("Morerecsvisible");
            }
        }
        string _callername;
        public string callername
        {
            get
            {
                return this._callername;
            }
            set
            {
                _callername = value;
                OnPropertyChanged("callername");
            }
        }

        string _callernumber;
        public string callernumber
        {
            get
            {
                return this._callernumber;
            }
            set
            {
                _callernumber = value;
                OnPropertyChanged("callernumber");
            }
        }

        string _callercity;
        public string callercity
        {
            get
            {
                return this._callercity;
            }
            set
            {
                _callercity = value;
                OnPropertyChanged("callercity");
            }
        }

        string _calltype;
        public string calltype
        {
            get
            {
                return this._calltype;
            }
            set
            {
                _calltype = value;
                OnPropertyChanged("calltype");
            }
        }

        string _postedago;
        public string postedago
        {
            get
            {
                return this._postedago;
            }
            set
            {
                _postedago = value;
                OnPropertyChanged("postedago");
            }
        }

        string _callrecordings;
        public string callrecordings
        {
            get
            {
                return this._callrecordings;
            }
            set
            {
                _callrecordings = value;
                OnPropertyChanged("callrecordings");
            }
        }

        /// <summary>
        /// getnewnotes sets this true when at least one note came back and false otherwise, so true
        /// means there is a note to show.
        /// </summary>
        bool _Nonotesvisible;
        public bool Nonotesvisible
        {
            get
            {
                return _Nonotesvisible;
            }
            set
            {
                _Nonotesvisible = value;
                OnPropertyChanged("Nonotesvisible");
            }
        }

        string _crdate;
        public string crdate
        {
            get
            {
                return this._crdate;
            }
            set
            {
                _crdate = value;
                OnPropertyChanged("crdate");
            }
        }

        /// <summary>
        /// Follows the isnotereminder flag of the last note: 0 hides it and any other value shows
        /// it.
        /// </summary>
        bool _remindervisible;
        public bool remindervisible
        {
            get
            {
                return _remindervisible;
            }
            set
            {
                _remindervisible = value;
                OnPropertyChanged("remindervisible");
            }
        }

        /// <summary>
        /// Built as the note's reminder date text, then " , ", then its reminder time text; it
        /// keeps its old value when the reminder is hidden.
        /// </summary>
        string _reminderdate;
        public string reminderdate
        {
            get
            {
                return this._reminderdate;
            }
            set
            {
                _reminderdate = value;
                OnPropertyChanged("reminderdate");
            }
        }

        string _notestitle;
        public string notestitle
        {
            get
            {
                return this._notestitle;
            }
            set
            {
                _notestitle = value;
                OnPropertyChanged("notestitle");
            }
        }

        string _notesdescription;
        public string notesdescription
        {
            get
            {
                return this._notesdescription;
            }
            set
            {
                _notesdescription = value;
                OnPropertyChanged("notesdescription");
            }
        }


        #endregion



        /// <summary>
        /// Both fetches show and hide the loading indicator on this one shared dialog instance.
        /// </summary>
        IUserDialogs Dialog = UserDialogs.Instance;

        public string ADID;
        int RESPTYPE;
        /// <summary>
        /// These three values are passed unchanged to the notes API and to every page these
        /// commands open.
        /// </summary>
        public string RESPID = "";
        /// <summary>
        /// A null data throws on its first use, and the catch swallows it, so the commands stay
        /// unset and nothing is loaded.
        /// </summary>
        public CallHistory_VM(Models.CallRecording_DATA data,string adid,string Respid,int resptype)
        {
            try
            {
                ADID = adid;
                RESPID = Respid;
                RESPTYPE = resptype;

                // A null or empty caller name is shown as "Anonymous".
                if (string.IsNullOrEmpty(data.callername))
                {
                    callername = "Anonymous";
                }
                else
                {
                    callername = data.callername;
                }
                callernumber = data.callernumber;
                postedago = data.postedago;
                callercity = data.callercity;


                Tapnewnote = new Command(Gotonewnote);

                Tapservicedeliver = new Command(gotosevicedeliver);
                Tapleadfeedback = new Command(gotoleadfb);

                TapMakeusercall = new Command(Makeusercall);
                // The constructor does not wait for this async void call, so results reach the
                // page only after it has been built.
                getcallhistorylist();

            }
            catch (Exception ex)
            {

            }
        }
        public void Makeusercall()
        {
            // When the device cannot place calls, nothing happens and no message is shown.
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall(callernumber);
        }
        public async void getcallhistorylist()
        {
            // When offline, only a toast is shown, and neither the history nor the notes are
            // loaded.
            if (CrossConnectivity.Current.IsConnected)// check internet connection 
            {
                try
                {
                    Dialog.ShowLoading("");
                    // The user id and ad id come from Commonsettings rather than from the ADID
                    // field, together with this view model's RESPID.
                    var response = await RestService.For<Interfaces.IResponseDetails>(Helpers.Commonsettings.ServicesAPI).getcallhistoryrecordings(Helpers.Commonsettings.Userguserid, Helpers.Commonsettings.Adid,RESPID);

                    // Named controls are looked up on the page at the top of the main navigation
                    // stack, so this view must still be on top when the response arrives.
                    var currentPage = GetCurrentPage();
                    var stackfeed = currentPage.FindByName<StackLayout>("stackfeed");

                    if (response != null)
                    {

                        // The delivered flags are read from the last row only. An empty ROW_DATA
                        // leaves both null, so the feedback and delivery actions stay shown.
                        string feeddelivered = response.ROW_DATA.LastOrDefault()?.feedbackdelivered;
                        string servicedelivered = response.ROW_DATA.LastOrDefault()?.servicedelivered;
                        foreach (var item in response.ROW_DATA)
                        {
                            // preload='none' means no audio downloads until the user presses play;
                            // the tag is wrapped in an HtmlWebViewSource so each row can render it
                            // in a web view.
                            item.audioview = "<audio controls='controls' preload='none'>" +
        "<source src='" + item.recordingurl +
        "'type='audio/mp3'>" +
    "</audio>";

                            item.audiosource = new HtmlWebViewSource
                            {

                                Html = item.audioview

                            };

                            // The comparison ignores case, and every value other than "outgoing"
                            // gets the incoming icon; a null callflowtype throws, and the catch
                            // below then skips the notes.
                            if (item.callflowtype.ToLower() == "outgoing")
                            {
                                item.callimg = "CallOut.png";
                            }
                            else
                            {
                                item.callimg = "CallIn.png";
                            }
                        }

                        // Either flag equal to "1" hides stackfeed, and nothing in this class
                        // shows it again.
                        if (feeddelivered == "1" || servicedelivered == "1")
                        {
                            stackfeed.IsVisible = false;
                        }

                        var callhistorylst = currentPage.FindByName<Helpers.HVScrollGridView>("callhistorylst");

                        // The rows were changed in place above, so the grid receives the decorated
                        // objects directly.
                        callhistorylst.ItemsSource = response.ROW_DATA;
                    }
                    // Because getnewnotes is async void, this call returns at its first await. The
                    // next line then hides the loader while the notes request is still running,
                    // and getnewnotes hides it again when it finishes.
                    getnewnotes();
                    Dialog.HideLoading();
                }
                catch (Exception ex)
                {
                    Dialog.HideLoading();
                }
            }
            else
            {
                Dialog.Toast("Kindly check your internet connection...");
            }
        }


        public async void getnewnotes()
        {
            try
            {

                Dialog.ShowLoading("");
                // Unlike the history fetch, this uses the ADID field passed to the constructor.
                var response = await RestService.For<Interfaces.IResponseDetails>(Helpers.Commonsettings.ServicesAPI).getnewnotes(ADID, RESPID, RESPTYPE);

                var currentPage = GetCurrentPage();

                // A null response and an empty row list both end here with the note panel flagged
                // as empty.
                if (response != null && response.ROW_DATA.Count > 0)
                {
                    Nonotesvisible = true;

                    // All the note fields come from the last row only; earlier notes are ignored.
                    if (response.ROW_DATA.Last<Models.GetNotes_DATA>().isnotereminder == 0)
                    {
                        remindervisible = false;
                    }
                    else
                    {
                        remindervisible = true;
                        reminderdate = response.ROW_DATA.Last<Models.GetNotes_DATA>().reminderdate + " , " + response.ROW_DATA.Last<Models.GetNotes_DATA>().remindertimetxt;
                    }
                    crdate = response.ROW_DATA.Last<Models.GetNotes_DATA>().crdate;
                    notestitle = response.ROW_DATA.Last<Models.GetNotes_DATA>().notestitle;
                    notesdescription = response.ROW_DATA.Last<Models.GetNotes_DATA>().notesdescription;
                }
                else
                {
                    Nonotesvisible = false;
                }
                Dialog.HideLoading();

            }
            catch (Exception ex)
            {
                Dialog.HideLoading();
            }
        }

        public async void gotosevicedeliver()
        {
            // Shown as an animated popup above the current page rather than pushed on the
            // navigation stack.
            await PopupNavigation.Instance.PushAsync(new Views.Service_Deliver(RESPID,RESPTYPE), true);
        }

        public async void gotoleadfb()
        {
            var currentPage = GetCurrentPage();
            // Pushed onto the navigation of whichever page is on top when the command runs.
            await currentPage.Navigation.PushAsync(new Views.LeadFeedback_1(RESPID, RESPTYPE));
        }

        public async void Gotonewnote()
        {
            var currentPage = GetCurrentPage();
            await currentPage.Navigation.PushAsync(new Views.Addnewnotes(ADID,RESPID,RESPTYPE));
        }





        #region INotifyPropertyChanged Implementation
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raised only when a handler is attached; without a binding, changes are simply
            // dropped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private Page GetCurrentPage()
        {
            // Returns null when the stack is empty, and every caller in this class dereferences
            // the result without a check.
            return Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }

        #endregion
    }
}
