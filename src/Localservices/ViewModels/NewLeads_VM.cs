using Acr.UserDialogs;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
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
    /// View model for the lead lists of the Jobs page (type "0": the listing's open jobs, a page at
    /// a time, and above them the jobs it took on) and of the Missedjobs page (type "2": the jobs
    /// it let expire).
    /// </summary>
    public class NewLeads_VM : INotifyPropertyChanged
    {
        private bool _isBusy;
        private bool _contentviewvisible;
        private bool _isnotintrstdblk = false;
        private List<Newleads> _respleadsdata;

        public event PropertyChangedEventHandler PropertyChanged;

        IUserDialogs _Dialog = UserDialogs.Instance;
        string leadstype = "0";
        /// <summary>
        /// The lead whose "Not interested" button opened the reason list.
        /// </summary>
        Newleads notintrestedlead;

        /// <summary>
        /// The reasons offered for "Not interested"; the chosen text is what the server stores.
        /// </summary>
        public List<Notintrested_Param> reasons = new List<Notintrested_Param> {
                    new Notintrested_Param{notintrtext="Not my type of work",notintrid =1},
                    new Notintrested_Param{notintrtext="Too far from my area",notintrid =2},
                    new Notintrested_Param{notintrtext="Too busy right now",notintrid =3},
                    new Notintrested_Param{notintrtext="Budget too low",notintrid =4},
                    new Notintrested_Param{notintrtext="Other",notintrid =5}};

        public InfiniteScrollCollection<Newleads> Responsedata { get; set; }
        public List<Notintrested_Param> notintrested { get; set; }
        public Command Tapnotintrested { get; set; }
        public Command TapViewdetail { get; set; }
        public Command TaprespViewdetail { get; set; }
        public Command TapSelectnotintrested { get; set; }
        public Command ContentViewTap { get; set; }
        public Command PopupContentTap { get; set; }

        public NewLeads_VM(string type)
        {
            leadstype = type;
            Tapnotintrested = new Command<Newleads>(Opennotintrested);
            TapViewdetail = new Command<Newleads>(Gotojobdetail);
            TaprespViewdetail = new Command<Newleads>(Gotoresponsedetail);
            TapSelectnotintrested = new Command<Notintrested_Param>(Selectnotintrested);
            ContentViewTap = new Command(Closecontentview);
            PopupContentTap = new Command(showcontentview);
            notintrested = reasons;
            // As on Mailresponses, the first page is filled by Getnewjobs, and OnLoadMore only
            // appends later pages while fewer rows are held than the total the first row reports.
            // The missed list comes in one reply, so its total always equals its count.
            Responsedata = new InfiniteScrollCollection<Newleads>
            {
                OnLoadMore = async () =>
                {
                    List<Newleads> items = new List<Newleads>();
                    if (Convert.ToInt32(Responsedata.First().totalrecs) != Responsedata.Count)
                    {
                        try
                        {
                            int nextpage = Responsedata.Last().pageno;
                            nextpage = nextpage + 1;
                            IsBusy = true;
                            var feedback = await RestService.For<ILead>(Commonsettings.ServicesAPI).Getnewjobs(Commonsettings.Adid, nextpage.ToString(), "0");
                            foreach (Newleads item in feedback.ROW_DATA)
                            {
                                Bindrowdata(item);
                            }
                            items = feedback.ROW_DATA; IsBusy = false;
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    return items;
                }
            };
            if (leadstype == "2")
            {
                Getmissedjobs();
            }
            else
            {
                Getnewjobs();
            }
        }

        /// <summary>
        /// Loads the first page of the listing's open jobs, then the jobs it took on, and shows them
        /// by finding the named list and layouts on the current page, so the page must be on top of
        /// the stack when the reply comes.
        /// </summary>
        public async void Getnewjobs()
        {
            try
            {
                _Dialog.ShowLoading();
                var feedback = await RestService.For<ILead>(Commonsettings.ServicesAPI).Getnewjobs(Commonsettings.Adid, "1", "0");
                Bindlist(feedback);
                var taken = await RestService.For<ILead>(Commonsettings.ServicesAPI).Getnewjobs(Commonsettings.Adid, "1", "1");
                foreach (Newleads item in taken.ROW_DATA)
                {
                    Bindrowdata(item);
                }
                Respleadsdata = taken.ROW_DATA;
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Loads the jobs the listing missed; only the listing's owner (Userguserid) gets them.
        /// </summary>
        public async void Getmissedjobs()
        {
            try
            {
                _Dialog.ShowLoading();
                var feedback = await RestService.For<ILead>(Commonsettings.ServicesAPI).Getrespleads(Commonsettings.Adid, Commonsettings.Userguserid);
                Bindlist(feedback);
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Fills listdata from the first page, or shows the empty-state block when there are no rows
        /// or the first row reports a total of 0.
        /// </summary>
        void Bindlist(Newleadslist feedback)
        {
            var page = GetCurrentPage();
            var lstview = page.FindByName<ListView>("listdata");
            var Nolistblk = page.FindByName<StackLayout>("Nolistblk");
            var list = page.FindByName<StackLayout>("stacklist");
            if (feedback.ROW_DATA.Count > 0 && feedback.ROW_DATA.First().totalrecs != 0)
            {
                foreach (Newleads item in feedback.ROW_DATA)
                {
                    Bindrowdata(item);
                }
                // The items source is detached before the collection is refilled and set again,
                // so the list view picks up the new contents.
                lstview.ItemsSource = null;
                if (Responsedata.Count > 0)
                {
                    Responsedata.Clear();
                }
                Responsedata?.AddRange(feedback.ROW_DATA);
                lstview.ItemsSource = Responsedata;
                list.IsVisible = true;
                Nolistblk.IsVisible = false;
            }
            else
            {
                list.IsVisible = false;
                Nolistblk.IsVisible = true;
            }
        }

        /// <summary>
        /// Derives the row's shown fields as Mailresponses_VM does: the address, the tag rows, a
        /// budget tag split on its colon (so a budget tag needs one), up to four tag3 chips, the
        /// best time to call from the extra details, and the status label and colour.
        /// </summary>
        void Bindrowdata(Newleads item)
        {
            item.address = item.city;
            if (item.city != "" && item.city != null)
            {
                item.iscity = true;
            }
            else
            {
                item.iscity = false;
            }
            if (item.tag != "" && item.tag != null)
            {
                item.istag = true;
            }
            else
            {
                item.istag = false;
            }
            item.postedago = "Request received " + item.postedago;
            if (item.tag1 != null && item.tag1 != "")
            {
                item.istag1 = true;
            }
            else
            {
                item.istag1 = false;
            }
            if (item.tag2 != null && item.tag2 != "")
            {
                if (item.tag2.Contains("budget"))
                {
                    string[] budgetparts = item.tag2.Split(':');
                    item.budgettext = budgetparts[0];
                    item.budgetprice = budgetparts[1];
                    item.istag2budget = true;
                    item.istag2 = false;
                }
                else
                {
                    item.istag2budget = false;
                    item.istag2 = true;
                }
            }
            else
            {
                item.istag2 = false;
            }
            if (item.tag3 != null && item.tag3 != "")
            {
                string[] words = System.Text.RegularExpressions.Regex.Split(item.tag3, "::");
                item.tag3one = words[0];
                item.tag3onevisible = true;
                item.tag3twovisible = words.Length >= 2;
                item.tag3threevisible = words.Length >= 3;
                item.tag3fourvisible = words.Length >= 4;
                if (words.Length >= 2) item.tag3two = words[1];
                if (words.Length >= 3) item.tag3three = words[2];
                if (words.Length >= 4) item.tag3four = words[3];
                item.istag3 = true;
            }
            else
            {
                item.istag3 = false;
            }
            if (item.primeadddetails != "" && item.primeadddetails != null)
            {
                string[] details = System.Text.RegularExpressions.Regex.Split(item.primeadddetails, "::");
                foreach (string detail in details)
                {
                    if (detail.Contains("Mode of contact"))
                    {
                        item.modeofcontact = detail;
                    }
                    if ((item.tag3 == null || item.tag3 == "") && detail.Contains("Best time to reach this user"))
                    {
                        item.tag3one = detail;
                        item.tag3onevisible = true;
                        item.tag3twovisible = false;
                        item.tag3threevisible = false;
                        item.tag3fourvisible = false;
                        item.istag3 = true;
                    }
                }
            }
            if (item.completedflag == 1 || item.feedbackdelivered == 1 || item.callattempted == 1 || item.replytorespflag == 1 || item.responsetype == "50")
            {
                if (item.completedflag == 1)
                {
                    item.leadstatus = "Job done";
                    item.leadstatusimg = "TotalLeads.png";
                    item.leadstatuscolour = "#23c6c8";
                }
                else if (!string.IsNullOrEmpty(item.feedback))
                {
                    if (item.feedback.Contains("I was asked to call later"))
                    {
                        item.leadstatus = "Call back";
                    }
                    else
                    {
                        item.leadstatus = "Not converted";
                    }
                    item.leadstatusimg = "NotOpenIcon.png";
                    item.leadstatuscolour = "#23c6c8";
                }
                else if (item.replytorespflag == 1)
                {
                    item.leadstatus = "Quote sent";
                    item.leadstatusimg = "EmailResponse.png";
                    item.leadstatuscolour = "#ed5565";
                }
                else if (item.callattempted == 1 || item.responsetype == "50")
                {
                    item.leadstatus = "Attempted";
                    item.leadstatusimg = "AttemptedIcon.png";
                    item.leadstatuscolour = "#23c6c8";
                }
                else if (item.adshourflag == 1)
                {
                    item.leadstatus = "New";
                    item.leadstatusimg = "HotIcon.png";
                    item.leadstatuscolour = "#ac6a03";
                }
            }
            else if (item.callattempted == 0 && item.replytorespflag == 0)
            {
                item.leadstatus = "Lead yet to respond";
                item.leadstatusimg = "NotOpenIcon.png";
                item.leadstatuscolour = "#f8ac59";
            }
        }

        /// <summary>
        /// Leads that wait for a response, shown under the new jobs on the Jobs page.
        /// </summary>
        public List<Newleads> Respleadsdata
        {
            get { return _respleadsdata; }
            set { _respleadsdata = value; OnPropertyChanged("Respleadsdata"); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged("IsBusy"); }
        }

        public bool contentviewvisible
        {
            get { return _contentviewvisible; }
            set { _contentviewvisible = value; OnPropertyChanged("contentviewvisible"); }
        }

        public bool Isnotintrstdblk
        {
            get { return _isnotintrstdblk; }
            set { _isnotintrstdblk = value; OnPropertyChanged("Isnotintrstdblk"); }
        }

        /// <summary>
        /// Opens the job detail page of the tapped new lead.
        /// </summary>
        public async void Gotojobdetail(Newleads lead)
        {
            await GetCurrentPage().Navigation.PushAsync(new Views.Jobdetail(lead.offeradid, lead.wantedadid));
        }

        /// <summary>
        /// Opens the response detail page of the tapped lead that waits for a response; "-1" is
        /// the bookmarked value of the unfiltered in-progress list.
        /// </summary>
        public async void Gotoresponsedetail(Newleads lead)
        {
            await GetCurrentPage().Navigation.PushAsync(new Views.ResponseDetail(Commonsettings.Adid, lead.contentid, "-1", lead.resptype));
        }

        /// <summary>
        /// Remembers the lead and shows the reason list in the popup.
        /// </summary>
        public void Opennotintrested(Newleads lead)
        {
            notintrestedlead = lead;
            Isnotintrstdblk = true;
            contentviewvisible = true;
        }

        /// <summary>
        /// A picked reason closes the popup and is sent for the remembered lead; once the server
        /// has it, the lead leaves the list and the rest report a total one lower, so paging does
        /// not ask for the row that went. When the last one goes, the empty-state block shows.
        /// </summary>
        public async void Selectnotintrested(Notintrested_Param param)
        {
            contentviewvisible = false;
            try
            {
                _Dialog.ShowLoading();
                var result = await RestService.For<ILead>(Commonsettings.ServicesAPI).Addnotintrested(notintrestedlead.offeradid, notintrestedlead.wantedadid, param.notintrtext);
                if (result.resultinformation == "inserted successfully")
                {
                    Responsedata.Remove(notintrestedlead);
                    foreach (Newleads item in Responsedata)
                    {
                        item.totalrecs = item.totalrecs - 1;
                    }
                    if (Responsedata.Count == 0)
                    {
                        var page = GetCurrentPage();
                        page.FindByName<StackLayout>("stacklist").IsVisible = false;
                        page.FindByName<StackLayout>("Nolistblk").IsVisible = true;
                    }
                }
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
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
        /// Returns the top page of the main page's navigation stack, or null when the stack is
        /// empty.
        /// </summary>
        public static Page GetCurrentPage()
        {
            return Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
