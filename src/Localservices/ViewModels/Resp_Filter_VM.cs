/*
 * A view model that serves two modal screens, picked by which constructor runs. The filter screen
 * offers a radio list of sort options and a date choice; applying it closes the modal and opens a
 * fresh Response page for that sort and date range. The mail screen checks a subject and body,
 * cuts the body to 250 characters and sends the reply through the ILead Refit API. State is shared
 * through the static selecteddatevalue and Lead_VM._sortdata. Pages and list views are found
 * through the application's navigation stacks, not held by reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    public class Resp_Filter_VM : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so it is shared by all instances and keeps its value between filter screens.
        /// FilterApply reads "1" as today, "2" as yesterday and "3" as the Date to Todate range;
        /// any other value, "" included, gives empty dates. Resetvalues clears it.
        /// </summary>
        public static string selecteddatevalue = "";
        public event PropertyChangedEventHandler PropertyChanged;
        private IUserDialogs _Dialog = UserDialogs.Instance;
        // date
        private DateTime _Date = DateTime.Now.Date;
        private DateTime _Todate = DateTime.Now.Date;
        /// <summary>
        /// Date and Todate raise no PropertyChanged, so setting them from code does not refresh the
        /// view. Only FilterApply reads them, and only when selecteddatevalue is "3".
        /// </summary>
        public DateTime Date { get => _Date; set => _Date = value; }
        public DateTime Todate { get => _Todate; set => _Todate = value; }

        #region Binding
        public string _Dateimg = "downarrowGrey.png";
        public string Dateimg
        {
            get => _Dateimg;
            set
            {
                _Dateimg = value;
                OnPropertyChanged("Dateimg");
            }
        }
        /// <summary>
        /// Open/closed flag for the date block: 0 is closed and 1 is open. Dateblkclick keeps it in
        /// step with Dateimg and Dateblk.
        /// </summary>
        public int Dateimgnum = 0;
        private bool _Dateblk = false;
        public bool Dateblk
        {
            get => _Dateblk;
            set
            {
                _Dateblk = value;
                OnPropertyChanged("Dateblk");
            }
        }
        public string _Filterblkimg = "downarrowGrey.png";
        public string Filterblkimg
        {
            get => _Filterblkimg;
            set
            {
                _Filterblkimg = value;
                OnPropertyChanged("Filterblkimg");
            }
        }
        /// <summary>
        /// Open/closed flag for the filter block, with the same 0/1 meaning. The filter constructor
        /// starts it at 1, so the first tap on Filterblkclick closes the block.
        /// </summary>
        public int Filterblkimgnum = 0;
        private bool _Filtercontentblk = false;
        public bool Filtercontentblk
        {
            get => _Filtercontentblk;
            set
            {
                _Filtercontentblk = value;
                OnPropertyChanged("Filtercontentblk");
            }
        }

        /// <summary>
        /// These setters raise no change events, so the mail constructor raises "Mailto" itself.
        /// Replyvalidation checks Mailsubject and Mailercontent before sending.
        /// </summary>
        private string _Mailto = "";
        public string Mailto { get => _Mailto; set => _Mailto = value; }

        private string _Mailsubject = "";
        public string Mailsubject { get => _Mailsubject; set => _Mailsubject = value; }

        private string _Mailercontent = "";
        public string Mailercontent { get => _Mailercontent; set => _Mailercontent = value; }

        private bool _Filteravail = false;
        public bool Filteravail
        {
            get => _Filteravail;
            set
            {
                _Filteravail = value;
                OnPropertyChanged("Filteravail");
            }
        }
        #endregion
        #region Commandlink
        public ICommand FilterClickedcommand { get; set; }
        public ICommand FilterApplyClick { get; set; }
        public ICommand Dateclick { get; set; }
        public ICommand Filterblkclick { get; set; }
        public ICommand SendEmail { get; set; }
        public ICommand Backbtncommand { get; set; }
        public ICommand Resetcommand { get; set; }
        #endregion

        #region Variable and object
        /// <summary>
        /// The sort options built by Bindsortingdata. Each item's image field shows whether its
        /// radio is checked, and the sortdata ListView is rebound to this list after each change.
        /// </summary>
        List<RESP_FILTER> sort = new List<RESP_FILTER>();

        /// <summary>
        /// Holds the mail target given to the mail constructor; Sendmailtouser adds subject and
        /// shortdesc before the call.
        /// </summary>
        private REPLY_MAILER reply = new REPLY_MAILER();
        #endregion

        #region Constructor
        /// <summary>
        /// Only the type "filter" wires commands; any other string leaves every command null. Sort
        /// options are added only when Commonsettings._ls_resptype is 1.
        /// </summary>
        public Resp_Filter_VM(string type)
        {


            if (type == "filter")
            {
                if (Commonsettings._ls_resptype == 1)
                {
                    // Bindsortingdata is async void, so the constructor goes on at once and the
                    // list is bound about two seconds later.
                    Bindsortingdata();
                    Filteravail = true;
                }
                this.Filterblkimg = "minusGrey.png";
                this.Filterblkimgnum = 1;
                this.Filtercontentblk = true;

                this.FilterClickedcommand = new Command<RESP_FILTER>(async (tapped) =>
                {
                    await FilterChange(tapped);
                });
                this.FilterApplyClick = new Command(FilterApply);
                this.Dateclick = new Command(Dateblkclick);
                this.Filterblkclick = new Command(Filterblkopenclose);
                this.Backbtncommand = new Command(BackbtncommandmodalClick);
                this.Resetcommand = new Command(Resetvalues);
            }
        }

        /// <summary>
        /// The mail constructor sets only SendEmail and Backbtncommand. Mailto and reply.useremail
        /// get the same address.
        /// </summary>
        public Resp_Filter_VM(string email, string contentid, string adid, string contactname,string resptype)
        {
            SendEmail = new Command(Sendmailtouser);
            reply.adid = adid;
            reply.contentid = contentid;
            Mailto = reply.useremail = email;
            reply.contactname = contactname;
            reply.resptype = resptype;
            OnPropertyChanged("Mailto");
            Backbtncommand = new Command(BackbtncommandmodalClick);
        }
        #endregion

        #region generic function
        public async void BackbtncommandmodalClick()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();

        }
        /// <summary>
        /// Finds the "day1" and "day3" frames and the "sortdata" list on the top modal page, greys
        /// the frames and unchecks every option. Lead_VM._sortdata becomes "0", which matches no
        /// option id (they run from "4" to "11"). Setting ItemsSource to null and back to the same
        /// list makes the ListView rebuild its rows, so the changed images show.
        /// </summary>
        public void Resetvalues()
        {
            var currentmodal = GetCurrentModalPage();
            Frame todayframe = currentmodal.FindByName<Frame>("day1");
            Frame rangeframe = currentmodal.FindByName<Frame>("day3");
            selecteddatevalue = "";
            todayframe.BackgroundColor = rangeframe.BackgroundColor = Color.FromHex("#e6e5e5");
            ListView sortdata = currentmodal.FindByName<ListView>("sortdata");
            foreach (RESP_FILTER item in sort)
            {
                item.image = "RadioButtonUnChecked.png";
            }
            Lead_VM._sortdata = "0";
            sortdata.ItemsSource = null;
            sortdata.ItemsSource = sort;
        }
        public async void BackbtncommandClick()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();

        }

        #endregion
        //Mailer module

        #region Mailer

        public bool Replyvalidation()
        {
            // Checks the subject first. The first empty field shows a toast and returns false, so
            // only one message shows per tap.
            bool saveval = true;
            if (string.IsNullOrEmpty(Mailsubject))
            {
                this._Dialog.Toast("Please write a Subject");
                return false;
            }

            if (string.IsNullOrEmpty(Mailercontent))
            {
                this._Dialog.Toast("Please wirte a Email Content");
                return false;
            }
            return saveval;
        }
        /// <summary>
        /// Shows loading, validates, trims the body, sends, and on success alerts the user and
        /// closes the modal. For example, a 300-character body is cut to its first 250 characters,
        /// and Mailercontent itself is overwritten, so the form keeps the shortened text.
        /// </summary>
        public async void Sendmailtouser()
        {
            this._Dialog.ShowLoading();
            try
            {
                if (Replyvalidation())
                {
                    if (Mailercontent.Length > 250)
                    {
                        Mailercontent = Mailercontent.Substring(0, 250);
                    }
                    reply.shortdesc = Mailercontent;
                    reply.subject = Mailsubject;
                    var leadApi = RestService.For<ILead>(Commonsettings.ServicesAPI);




                    REPLY_MAILER pyload = new REPLY_MAILER();
                    pyload.contentid = reply.contentid;
                    pyload.shortdesc = reply.shortdesc;
                    pyload.adid = Commonsettings.Adid;
                    pyload.useremail = reply.useremail;
                    pyload.contactname = reply.contactname;
                    pyload.subject = reply.subject;
                    // The call sends reply's fields, so the adid and resptype given to the
                    // constructor are used.
                    var resultdata = await leadApi.Replymailertouser(reply.contentid, reply.shortdesc, reply.adid, reply.useremail, reply.contactname, reply.subject, reply.resptype);
                    // Success is only this exact result text in the first row. Any other result
                    // leaves the modal open and shows no message.
                    if (resultdata.ROW_DATA[0].resultinformation == "inserted successfully")
                    {
                        this._Dialog.Alert("Email sent sucessfully", "Thank you", "Ok");
                        await GetCurrentPage().Navigation.PopModalAsync();
                    }

                }
            }
            catch (Exception)
            {
                // Any exception from building the client, the call or reading its result shows
                // this connectivity toast, whatever the cause.
                this._Dialog.Toast("Kindly check your internet connection...");
            }

            // Runs on every path, including a failed validation, so the loading indicator never
            // stays up.
            this._Dialog.HideLoading();
        }

        #endregion
        /// <summary>
        /// Flips the block between open (minus icon, content shown) and closed (down arrow, content
        /// hidden). The extra OnPropertyChanged calls repeat what the setters already raise.
        /// </summary>
        public void Filterblkopenclose()
        {
            if (Filterblkimgnum == 0)
            {
                this.Filterblkimg = "minusGrey.png";
                this.Filterblkimgnum = 1;
                this.Filtercontentblk = true;
            }
            else
            {
                this.Filterblkimg = "downarrowGrey.png";
                this.Filterblkimgnum = 0;
                this.Filtercontentblk = false;
            }
            OnPropertyChanged("Filterblkimg");
            OnPropertyChanged("Filtercontentblk");
        }
        public void Dateblkclick()
        {
            if (Dateimgnum == 0)
            {
                this.Dateimg = "minusGrey.png";
                this.Dateimgnum = 1;
                this.Dateblk = true;
            }
            else
            {
                this.Dateimg = "downarrowGrey.png";
                this.Dateimgnum = 0;
                this.Dateblk = false;
            }
            OnPropertyChanged("Dateimg");
            OnPropertyChanged("Dateblk");

        }

        #region Filter apply

        /// <summary>
        /// Builds from and to dates as "yyyy-MM-dd" strings. Today and yesterday give the same from
        /// and to value; with no choice both are empty.
        /// </summary>
        public async void FilterApply()
        {
            String fromdate = "";
            String todate = "";
            if (selecteddatevalue == "1") //date
            {
                todate = fromdate = DateTime.Now.ToString("yyyy-MM-dd");
            }
            else if (selecteddatevalue == "2") //Yesterday
            {
                todate = fromdate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
            }
            else if (selecteddatevalue == "3") // terms
            {
                fromdate = Date.ToString("yyyy-MM-dd");
                todate = Todate.ToString("yyyy-MM-dd");
            }
            else
            {
                fromdate = "";
                todate = "";
            }
            // The page is taken before the modal is popped, so the push and removal below act on
            // the page stack behind the modal.
            var curpage = GetCurrentPage();
            await curpage.Navigation.PopModalAsync();
            await curpage.Navigation.PushAsync(new Response(Lead_VM._sortdata, fromdate, todate));
            // Removes the page just below the new Response, so Back skips the old results. For
            // example, with [Home, Response] the push gives [Home, Response, new Response]; Count
            // is 3, index 1 is removed, leaving [Home, new Response].
            curpage.Navigation.RemovePage(curpage.Navigation.NavigationStack[curpage.Navigation.NavigationStack.Count - 2]);
        }
        #endregion
        #region FilterScroll
        /// <summary>
        /// Checks only the option whose id matches the tapped one and stores that id in
        /// Lead_VM._sortdata; if none matches, all are unchecked and the stored value stays as it
        /// was. The method has no await, so it runs to the end before returning.
        /// </summary>
        public async Task FilterChange(RESP_FILTER tapped)
        {
            foreach (RESP_FILTER item in sort)
            {
                if (item.id == tapped.id)
                {
                    item.image = "RadioButtonChecked.png";
                    Lead_VM._sortdata = tapped.id;
                }
                else
                {
                    item.image = "RadioButtonUnChecked.png";
                }

            }
            var currentmodal = GetCurrentModalPage();
            ListView sortdata = currentmodal.FindByName<ListView>("sortdata");
            sortdata.ItemsSource = null;
            sortdata.ItemsSource = sort;

        }


        /// <summary>
        /// Adds eight fixed options, ids "4" to "11", to this instance's list, which starts empty
        /// for each new view model.
        /// </summary>
        public async void Bindsortingdata()
        {
            try
            {
                this._Dialog.ShowLoading();
                sort.Add(new RESP_FILTER() { id = "4", text = "Call attempted", image = "RadioButtonUnChecked.png" });
                sort.Add(new RESP_FILTER() { id = "5", text = "Email replied", image = "RadioButtonUnChecked.png" });
                sort.Add(new RESP_FILTER() { id = "6", text = "Appointment fixed", image = "RadioButtonUnChecked.png" });
                sort.Add(new RESP_FILTER() { id = "7", text = "Email yet to be replied", image = "RadioButtonUnChecked.png" });
                sort.Add(new RESP_FILTER() { id = "8", text = "Reviews", image = "RadioButtonUnChecked.png" });
                sort.Add(new RESP_FILTER() { id = "9", text = "Reviews yet to collect", image = "RadioButtonUnChecked.png" });
                sort.Add(new RESP_FILTER() { id = "10", text = "Lead feedback", image = "RadioButtonUnChecked.png" });
                sort.Add(new RESP_FILTER() { id = "11", text = "Completed leads", image = "RadioButtonUnChecked.png" });
                // Waits two seconds before looking up "sortdata", so the modal page has time to be
                // shown. If the lookup runs earlier, ModalStack may not hold this page and
                // FindByName can return null. The catch then hides the loading, and the list is
                // left unbound.
                await Task.Delay(2000);
                // If the lookup fails and throws, the catch hides the loading and the list stays
                // unbound.
                var currentmodal = GetCurrentModalPage();
                ListView sortdata = currentmodal.FindByName<ListView>("sortdata");
                // Restores the last chosen sort by checking the option whose id equals
                // Lead_VM._sortdata; "0" checks none.
                foreach (RESP_FILTER item in sort)
                {
                    if (Lead_VM._sortdata == item.id)
                    {
                        item.image = "RadioButtonChecked.png";
                    }
                    else
                    {
                        item.image = "RadioButtonUnChecked.png";
                    }
                }
                sortdata.ItemsSource = sort;
                this._Dialog.HideLoading();
            }
            catch (Exception)
            {
                this._Dialog.HideLoading();
            }
        }
        #endregion
        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this,
                new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// LastOrDefault gives null when the stack is empty, and callers use the result without a
        /// null check.
        /// </summary>
        public static Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
        /// <summary>
        /// Returns the top modal page, the one the filter and mail views look up controls on; null
        /// when no modal is open.
        /// </summary>
        public static Page GetCurrentModalPage()
        {
            return Application.Current.MainPage.Navigation.ModalStack.LastOrDefault();
        }

    }
}
