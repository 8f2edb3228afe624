/*
 * Loads pages of leads from the lead service for a list screen and shapes each row for display.
 * The constructor keeps the given filter object, starts Getresponses for the first page and wires
 * the tap commands. Responsedata then fetches later pages through OnLoadMore as the list scrolls,
 * reusing the same filter object with its pageno raised. Both paths run the same row processing:
 * it sets visibility flags, splits tag and detail text on "::", and picks a status label, icon and
 * colour. Getresponses writes straight into named controls of the page on top of the navigation
 * stack, and the commands open detail, filter and search pages from that page.
 */
using Acr.UserDialogs;
using Refit;
using Rg.Plugins.Popup.Extensions;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace VelroMex.Localservices.ViewModels
{
    /// <summary>
    /// View model meant to be a page's BindingContext; Getresponses only touches a page whose
    /// BindingContext is this exact instance.
    /// </summary>
    public class Mailresponses_VM : INotifyPropertyChanged
    {

        private bool _isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Rows shown in the list. The items that OnLoadMore returns are added to this collection;
        /// each Getresponses run clears and refills it with the first page.
        /// </summary>
        public InfiniteScrollCollection<Newleads> Responsedata { get; set; }
        public Command Tapfilter { get; set; }
        public Command Tapsearch { get; set; }
        public Command TapViewdetail { get; set; }
        /// <summary>
        /// Shared dialog service used for the loading overlay and the connection toast.
        /// </summary>
        IUserDialogs _Dialog = UserDialogs.Instance;
        /// <summary>
        /// Today's date as month/day/year, formatted with the invariant culture so separators and
        /// digits do not follow the device culture.
        /// </summary>
        string todate = DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        string fromdate = "01/01/2014";
        string days = "";
        /// <summary>
        /// After the constructor assigns it, this is the same object as filinfo. The pageno that
        /// OnLoadMore writes is therefore also seen by the filter, search and detail pages opened
        /// with postinfo.
        /// </summary>
        Filtersinfo postinfo = new Filtersinfo();
        public Mailresponses_VM(Filtersinfo filinfo)
        {
            postinfo = filinfo;
            // Getresponses runs only up to its first await and then returns here, so the commands
            // and Responsedata below are set before the first reply is shown.
            Getresponses(filinfo);
            Tapfilter = new Command(openfilter);
            Tapsearch = new Command(Opensearch);
            // Command<Newleads> passes the tapped row as the parameter; it is stored in a Command
            // property because it derives from Command.
            TapViewdetail = new Command<Newleads>(Gotodetailpage);
            Responsedata = new InfiniteScrollCollection<Newleads>
            {
                OnLoadMore = async () =>
                {
                    List<Newleads> items = new List<Newleads>();
                    // Paging stops once the row count equals the total in the first row. For
                    // example, with totalrecs "45" and 45 rows loaded, no request is made and an
                    // empty list is returned.
                    if (Convert.ToInt32(Responsedata.First().totalrecs) != Responsedata.Count)
                    {
                        try
                        {
                            // The next page number comes from the last loaded row. If that row's
                            // pageno is 3, page "4" is requested.
                            int nextpage = Responsedata.Last().pageno;
                            nextpage = nextpage + 1;
                            // Writes into the shared filter object, so a later first-page load by
                            // Getresponses with this object uses the raised pageno.
                            filinfo.pageno = nextpage.ToString();
                            // IsBusy raises PropertyChanged, so a bound busy indicator shows while
                            // the page is fetched and processed.
                            IsBusy = true;
                            // Any exception from the request or from the row processing is caught,
                            // and the empty list is returned, so nothing is appended; IsBusy goes
                            // back to false and the next scroll asks for the same page again.
                            var leads = await RestService.For<ILead>(Commonsettings.ServicesAPI).Getinprogressleads(filinfo);
                            // This row processing matches the loop in Getresponses step for step;
                            // a change to how rows are shaped must be made in both places.
                            foreach (Newleads item in leads.ROW_DATA)
                            {

                                // The list shows address, which is simply a copy of city.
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
                                // The prefix is added once per fetch, because each row object
                                // arrives fresh from the service.
                                item.postedago = "Request received " + item.postedago;
                                if (item.tag1 != null && item.tag1 != "")
                                {
                                    item.istag1 = true;
                                }
                                else
                                {
                                    item.istag1 = false;
                                }
                                // When tag2 is empty, only istag2 is cleared; istag2budget keeps
                                // whatever value the row arrived with.
                                if (item.tag2 != null && item.tag2 != "")
                                {
                                    // A budget tag is split on the first colon into a label and a
                                    // price; a budget tag with no colon fails on budgetparts[1].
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
                                    // "::" has no regex metacharacters, so this is a plain split.
                                    // For example, "A::B::C" gives three parts: slots one to three
                                    // are filled and shown, and slot four is hidden.
                                    string[] words = System.Text.RegularExpressions.Regex.Split(item.tag3, "::");
                                    // The loop body depends only on words.Length, so every pass
                                    // writes the same values; the result is the same as running it
                                    // once.
                                    foreach (string word in words)
                                    {
                                        // With more than four parts, only the first four are kept.
                                        if (words.Length >= 4)
                                        {
                                            item.tag3one = words[0].ToString();
                                            item.tag3two = words[1].ToString();
                                            item.tag3three = words[2].ToString();
                                            item.tag3four = words[3].ToString();
                                            item.tag3onevisible = true;
                                            item.tag3twovisible = true;
                                            item.tag3threevisible = true;
                                            item.tag3fourvisible = true;
                                        }
                                        else if (words.Length == 3)
                                        {
                                            item.tag3one = words[0].ToString();
                                            item.tag3two = words[1].ToString();
                                            item.tag3three = words[2].ToString();
                                            item.tag3onevisible = true;
                                            item.tag3twovisible = true;
                                            item.tag3threevisible = true;
                                            item.tag3fourvisible = false;
                                        }
                                        else if (words.Length == 2)
                                        {
                                            item.tag3one = words[0].ToString();
                                            item.tag3two = words[1].ToString();
                                            item.tag3onevisible = true;
                                            item.tag3twovisible = true;
                                            item.tag3threevisible = false;
                                            item.tag3fourvisible = false;
                                        }
                                        else if (words.Length == 1)
                                        {
                                            item.tag3one = words[0].ToString();
                                            item.tag3onevisible = true;
                                            item.tag3twovisible = false;
                                            item.tag3threevisible = false;
                                            item.tag3fourvisible = false;
                                        }

                                    }
                                    item.istag3 = true;
                                }
                                else
                                {
                                    item.istag3 = false;
                                }
                                // The details text is split on "::" the same way as tag3. Mode of
                                // contact is taken from it always, while the best-time part is
                                // used only when tag3 gave no slots.
                                if (item.primeadddetails != "" && item.primeadddetails != null)
                                {
                                    string[] details = System.Text.RegularExpressions.Regex.Split(item.primeadddetails, "::");
                                    if (item.tag3 != null && item.tag3 != "")
                                    {
                                        foreach (string detail in details)
                                        {
                                            // If several parts contain the phrase, the last one
                                            // wins.
                                            if (detail.Contains("Mode of contact"))
                                            {
                                                item.modeofcontact = detail;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (string detail in details)
                                        {
                                            if (detail.Contains("Mode of contact"))
                                            {
                                                item.modeofcontact = detail;
                                            }
                                            // The best-time part becomes the single tag3 slot and
                                            // sets istag3, so a row without tag3 still shows one
                                            // line.
                                            if (detail.Contains("Best time to reach this user"))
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

                                }
                                // Status is chosen in priority order: done, then feedback (call
                                // back or not converted), then quote sent, then attempted (by call
                                // or responsetype "50"), then new.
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
                                    else if (item.callattempted == 1)
                                    {
                                        item.leadstatus = "Attempted";
                                        item.leadstatusimg = "AttemptedIcon.png";
                                        item.leadstatuscolour = "#23c6c8";
                                    }
                                    else if (item.responsetype == "50")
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
                            // The processed rows are returned and added to Responsedata by the
                            // collection.
                            items = leads.ROW_DATA; IsBusy = false;
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            // The same message is shown whichever step threw, whether the request
                            // or the row processing.
                            _Dialog.Toast("Kindly check your internet connection...");
                        }
                    }
                    return items;

                }

            };

        }
        /// <summary>
        /// Opens the detail page for the tapped row, passing the stored ad id, the row's content
        /// and response type, and the bookmarked flag from the shared filter.
        /// </summary>
        public async void Gotodetailpage(Newleads lead)
        {
            await GetCurrentPage().Navigation.PushAsync(new ResponseDetail(Commonsettings.Adid, lead.contentid, postinfo.bookmarked, lead.resptype));
        }
        /// <summary>
        /// The filter page receives the shared filter object itself, not a copy, so edits it makes
        /// are seen by the next load.
        /// </summary>
        public async void openfilter()
        {
            await GetCurrentPage().Navigation.PushModalAsync(new VelroMex.Localservices.Views.Datefilter(postinfo));
        }
        /// <summary>
        /// Opens search modally with the same shared filter object.
        /// </summary>
        public async void Opensearch()
        {
            await GetCurrentPage().Navigation.PushModalAsync(new Views.Search(postinfo));
        }

        /// <summary>
        /// Bindable busy flag; every set raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged("IsBusy"); }
        }

        /// <summary>
        /// Returns the top page of the main page's navigation stack, or null if the stack is empty.
        /// Pages pushed modally are kept on the modal stack, not here, so while the filter or
        /// search page is open this returns the page beneath it.
        /// </summary>
        public static Page GetCurrentPage()
        {
            return Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
        /// <summary>
        /// Loads the first page and shows it by finding the named list and layouts on the current
        /// page, so this must run while that page is on top of the stack. A reply that comes when
        /// the page on top is bound to another view model (the list below a closed search or filter
        /// reloaded as it showed again, then was replaced) is left unshown.
        /// </summary>
        public async void Getresponses(Filtersinfo filinfo)
        {
            // The overlay stays up until one of the HideLoading calls below.
            _Dialog.ShowLoading();

            Newleadslist leads;
            try
            {
                leads = await RestService.For<ILead>(Commonsettings.ServicesAPI).Getinprogressleads(filinfo);
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
                return;
            }
            var page = GetCurrentPage();
            if (page.BindingContext != this) return;
            // The page must declare controls with exactly these x:Name values; the lookups below
            // use them without null checks.
            var lstview = page.FindByName<ListView>("listdata");
            var Nolistblk = page.FindByName<StackLayout>("Nolistblk");
            var list = page.FindByName<StackLayout>("stacklist");
            // Three checks lead to the empty state: no rows, a total of "0", or an empty total.
            // For example, one row with totalrecs "0" shows the empty block even though a row
            // arrived.
            if (leads.ROW_DATA.Count > 0)
            {
                if (leads.ROW_DATA.First().totalrecs.ToString() != "0")
                {
                    if (!string.IsNullOrEmpty(leads.ROW_DATA.First().totalrecs.ToString()))
                    {
                        // Same row processing as in OnLoadMore; keep the two loops in step.
                        foreach (Newleads item in leads.ROW_DATA)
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
                                foreach (string word in words)
                                {
                                    if (words.Length >= 4)
                                    {
                                        item.tag3one = words[0].ToString();
                                        item.tag3two = words[1].ToString();
                                        item.tag3three = words[2].ToString();
                                        item.tag3four = words[3].ToString();
                                        item.tag3onevisible = true;
                                        item.tag3twovisible = true;
                                        item.tag3threevisible = true;
                                        item.tag3fourvisible = true;
                                    }
                                    else if (words.Length == 3)
                                    {
                                        item.tag3one = words[0].ToString();
                                        item.tag3two = words[1].ToString();
                                        item.tag3three = words[2].ToString();
                                        item.tag3onevisible = true;
                                        item.tag3twovisible = true;
                                        item.tag3threevisible = true;
                                        item.tag3fourvisible = false;
                                    }
                                    else if (words.Length == 2)
                                    {
                                        item.tag3one = words[0].ToString();
                                        item.tag3two = words[1].ToString();
                                        item.tag3onevisible = true;
                                        item.tag3twovisible = true;
                                        item.tag3threevisible = false;
                                        item.tag3fourvisible = false;
                                    }
                                    else if (words.Length == 1)
                                    {
                                        // With a single part, word is the same string as words[0].
                                        item.tag3one = word.ToString();
                                        item.tag3onevisible = true;
                                        item.tag3twovisible = false;
                                        item.tag3threevisible = false;
                                        item.tag3fourvisible = false;
                                    }

                                }
                                item.istag3 = true;
                            }
                            else
                            {
                                item.istag3 = false;
                            }
                            if (item.primeadddetails != "" && item.primeadddetails != null)
                            {
                                string[] details = System.Text.RegularExpressions.Regex.Split(item.primeadddetails, "::");
                                if (item.tag3 != null && item.tag3 != "")
                                {
                                    foreach (string detail in details)
                                    {
                                        if (detail.Contains("Mode of contact"))
                                        {
                                            item.modeofcontact = detail;
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (string detail in details)
                                    {
                                        if (detail.Contains("Mode of contact"))
                                        {
                                            item.modeofcontact = detail;
                                        }
                                        if (detail.Contains("Best time to reach this user"))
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
                                else if (item.callattempted == 1)
                                {
                                    item.leadstatus = "Attempted";
                                    item.leadstatusimg = "AttemptedIcon.png";
                                    item.leadstatuscolour = "#23c6c8";
                                }
                                else if (item.responsetype == "50")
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



                        // The list is detached while the collection is cleared and refilled, and
                        // then bound again to the same collection.
                        lstview.ItemsSource = null;

                        if (Responsedata.Count > 0)
                        {
                            Responsedata.Clear();
                        }

                        Responsedata?.AddRange(leads.ROW_DATA);

                        lstview.ItemsSource = Responsedata;
                        _Dialog.HideLoading();
                    }
                    else
                    {
                        // The empty-state block replaces the list; neither is switched back here
                        // when a later load finds rows.
                        list.IsVisible = false;
                        Nolistblk.IsVisible = true;
                    }
                }
                else
                {
                    list.IsVisible = false;
                    Nolistblk.IsVisible = true;
                }
            }
            else
            {
                list.IsVisible = false;
                Nolistblk.IsVisible = true;
            }
            // The loading dialog is hidden on every path that does not throw; a failed request
            // hides it in the catch above and ends the load.
            _Dialog.HideLoading();
        }
        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is passed; IsBusy
        /// passes its name explicitly.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
