/*
 * Backs a campaigns page: it loads the user's campaigns, formats each for display and sends reset
 * requests for a chosen campaign. A tap on a campaign whose switch image is OnButton2.png stores
 * its id in the static adid, sets the static typeid to "1" and shows the contentlayout day picker.
 * Setdays then sends the chosen day count to Getcampaignreset. Other campaigns are reset at once
 * with an empty day string and type "0". A reply of "updated successfully" reloads the list
 * through Getcampaigns. All views are found by name on the top page of the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Refit;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using Xamarin.Forms;
using Acr.UserDialogs;
using System.Runtime.CompilerServices;

namespace VelroMex.Localservices.ViewModels
{
    /// <summary>
    /// typeid and adid are static, so every instance shares them, and they keep the last campaign
    /// picked until the next tap.
    /// </summary>
    public class Campaign_VM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Holds the last fetched ROW_DATA, already rewritten in place with display text.
        /// </summary>
        public List<Campaign> camplist { get; set; }
        public Command Tapcamprest { get; set; }
        public Command PopupContentTap { get; set; }
        public Command ContentViewTap { get; set; }
        public Command TaptoSelectdays { get; set; }

        IUserDialogs dialog = UserDialogs.Instance;
        /// <summary>
        /// Ten choices, 1 to 10 days, all unchecked at first. Setdays checks the entry whose day
        /// string matches the tapped one and unchecks the rest.
        /// </summary>
        List<Campaigndays> daylist = new List<Campaigndays>();
        /// <summary>
        /// Passed as the third argument to Getcampaignreset from Setdays. It is set to "1" before
        /// the day picker opens.
        /// </summary>
        public static string typeid = "0";
        public static string adid = "";

        public string _days = "";
        /// <summary>
        /// Only page "default" loads campaigns right away. Any other value builds the commands and
        /// the day list without a request.
        /// </summary>
        public Campaign_VM(string page)
        {

            if (page == "default")
            {
                Getcampaigns();
            }

            Tapcamprest = new Command<Campaign>(camprest);
            TaptoSelectdays = new Command<Campaigndays>(Setdays);
            PopupContentTap = new Command(Closepopupcontent);
            ContentViewTap = new Command(CloseContentview);

            // day is the string sent to the service and compared in Setdays; daytext is the label
            // shown.
            daylist.Add(new Campaigndays
            {
                day = "1",
                daytext = "1 day",
                chkimg = "RadioButtonUnChecked.png"
            });
            daylist.Add(new Campaigndays
            {
                day = "2",
                daytext = "2 days",
                chkimg = "RadioButtonUnChecked.png"
            });
            daylist.Add(new Campaigndays
            {
                day = "3",
                daytext = "3 days",
                chkimg = "RadioButtonUnChecked.png"

            });
            daylist.Add(new Campaigndays
            {
                day = "4",
                daytext = "4 days",
                chkimg = "RadioButtonUnChecked.png"
            });
            daylist.Add(new Campaigndays
            {
                day = "5",
                daytext = "5 days",
                chkimg = "RadioButtonUnChecked.png"
            });
            daylist.Add(new Campaigndays
            {
                day = "6",
                daytext = "6 days",
                chkimg = "RadioButtonUnChecked.png"
            });
            daylist.Add(new Campaigndays
            {
                day = "7",
                daytext = "7 days",
                chkimg = "RadioButtonUnChecked.png"
            });
            daylist.Add(new Campaigndays
            {
                day = "8",
                daytext = "8 days",
                chkimg = "RadioButtonUnChecked.png"
            });
            daylist.Add(new Campaigndays
            {
                day = "9",
                daytext = "9 days",
                chkimg = "RadioButtonUnChecked.png"
            });
            daylist.Add(new Campaigndays
            {
                day = "10",
                daytext = "10 days",
                chkimg = "RadioButtonUnChecked.png"
            });
        }

        /// <summary>
        /// Both tap commands only change contentlayout's visibility: PopupContentTap shows it and
        /// ContentViewTap hides it.
        /// </summary>
        public void Closepopupcontent()
        {
            var currentpg = GetCurrentPage();
            ContentView contentlayout = currentpg.FindByName<ContentView>("contentlayout");
            contentlayout.IsVisible = true;

        }
        public void CloseContentview()
        {
            var currentpg = GetCurrentPage();
            ContentView contentlayout = currentpg.FindByName<ContentView>("contentlayout");
            contentlayout.IsVisible = false;
        }


        public string days
        {
            get { return _days; }
            set
            {
                this._days = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("days"));
            }
        }
        /// <summary>
        /// Fetches the campaigns for Commonsettings.UserEmail, rewrites each row in place and
        /// rebinds listdata. An empty result leaves the current list as it was. Any exception only
        /// hides the loading dialog.
        /// </summary>
        public async void Getcampaigns()
        {
            try
            {
                dialog.ShowLoading("");
                var compainlist = await RestService.For<ICampaign>(Helpers.Commonsettings.ServicesAPI).Getcampaigns(Helpers.Commonsettings.UserEmail);
                if (compainlist.ROW_DATA.Count > 0)
                {
                    camplist = compainlist.ROW_DATA;
                    var lst = GetCurrentPage().FindByName<ListView>("listdata");
                    // ItemsSource is cleared before the rows are rewritten and set again
                    // afterwards, so the list is rebuilt from the new objects.
                    lst.ItemsSource = null;
                    foreach (var x in camplist)
                    {
                        // Display strings overwrite the raw values. For example, paidamount "120"
                        // becomes "Total paid amount: $120" and remainingamount "30" becomes
                        // "$30".
                        x.adtext = "Ad Id: " + x.adid;
                        x.paidamount = "Total paid amount: $" + x.paidamount;
                        x.remainingamount = "$" + x.remainingamount;

                        // Any days value other than "0" or null fills pausetext with that number
                        // and turns ispausetext on.
                        if (x.days != "0" && x.days != null)
                        {
                            x.pausetext = "Your campaign is disabled for " + x.days + "days. Please enable it to get leads";
                            x.ispausetext = true;
                        }
                        // adstatus "0" gives OnButton2.png and "16" gives OffButton2.png. Any
                        // other status keeps its existing chkimg, and the image is made visible in
                        // every case. camprest later reads chkimg to choose its path.
                        if (x.adstatus == "0")
                        {
                            x.chkimg = "OnButton2.png";
                            x.chkimgvisible = true;
                        }
                        else if (x.adstatus == "16")
                        {
                            x.chkimg = "OffButton2.png";
                            x.chkimgvisible = true;
                        }
                        else
                        {
                            x.chkimgvisible = true;
                        }
                    }
                    lst.ItemsSource = compainlist.ROW_DATA;
                }
                dialog.HideLoading();
            }
            catch (Exception ex)
            {
                string msg = ex.Message + ex.StackTrace;
                dialog.HideLoading();
            }
        }

        /// <summary>
        /// Records the tapped campaign in the static adid. With OnButton2.png the picker opens and
        /// the request waits for Setdays. Otherwise the reset is sent at once with no day count and
        /// type "0".
        /// </summary>
        public async void camprest(Campaign camp)
        {
            try
            {
                adid = camp.adid;
                var selectedpage = GetCurrentPage();
                ContentView contentlayout = selectedpage.FindByName<ContentView>("contentlayout"); ;
                if (camp.chkimg == "OnButton2.png")
                {
                    typeid = "1";
                    contentlayout.IsVisible = true;

                }
                else
                {
                    dialog.ShowLoading("");
                    var restresult = await RestService.For<ICampaign>(Helpers.Commonsettings.ServicesAPI).Getcampaignreset(adid,"","0");
                    // Success is told apart only by exact result strings. Any other reply hides
                    // the loading dialog and leaves the list as it is.
                    if (restresult.resultinformation == "updated successfully")
                    {
                        Getcampaigns();
                    }
                    else if (restresult.resultinformation=="3 times pauses")
                    {
                        // The service's "3 times pauses" reply closes the picker and tells the
                        // user the limit is reached.
                        contentlayout.IsVisible = false;
                        dialog.Toast("You have reached maximum attempt");
                        dialog.HideLoading();
                    }
                    else
                    {
                        dialog.HideLoading();
                    }
                }
            }
            catch (Exception ex)
            {
                dialog.HideLoading();
            }

        }
        /// <summary>
        /// Variant of camprest driven by a toggle instead of chkimg. false opens the picker with
        /// typeid "1" and refreshes the list. true sends the same direct reset but treats every
        /// reply other than "updated successfully" alike.
        /// </summary>
        public async void camprestbtn(string id, bool toggle)
        {
            try
            {
                adid = id;
                var selectedpage = GetCurrentPage();


                if (toggle == false)
                {
                    typeid = "1";
                    ContentView contentlayout = selectedpage.FindByName<ContentView>("contentlayout");
                    ListView listview = selectedpage.FindByName<ListView>("listdata");
                    contentlayout.IsVisible = true;
                    // The list is fetched and formatted again here, but unlike in Getcampaigns
                    // there is no loading dialog and chkimg is not set.
                    var compainlist = await RestService.For<ICampaign>(Helpers.Commonsettings.ServicesAPI).Getcampaigns(Helpers.Commonsettings.UserEmail);
                    if (compainlist.ROW_DATA.Count > 0)
                    {
                        camplist = compainlist.ROW_DATA;
                        foreach (var y in camplist)
                        {
                            y.adtext = "Ad Id: " + y.adid;
                            y.paidamount = "Total paid amount: $" + y.paidamount;
                            y.remainingamount = "$" + y.remainingamount;
                            if (y.days != "0" && y.days != null)
                            {
                                y.pausetext = "Your campaign is disabled for " + y.days + "days. Please enable it to get leads";
                                y.ispausetext = true;
                            }
                            if (y.adstatus == "0")
                            {

                                y.chkimgvisible = true;
                            }
                            else if (y.adstatus == "16")
                            {

                                y.chkimgvisible = true;
                            }
                            else
                            {
                                y.chkimgvisible = true;
                            }
                        }
                        listview.ItemsSource = camplist;
                    }
         

                }
                else
                {
                    dialog.ShowLoading("");
                    var restresult = await RestService.For<ICampaign>(Helpers.Commonsettings.ServicesAPI).Getcampaignreset(adid, "","0");
                    if (restresult.resultinformation == "updated successfully")
                    {
                        Getcampaigns();
                    }
                    else
                    {
                        dialog.HideLoading();
                    }

                }
            }
            catch (Exception ex)
            {
                dialog.HideLoading();
                string msg = ex.Message + ex.StackTrace;

            }

        }

        /// <summary>
        /// Marks the chosen day in daylist and rebinds listdays. It then sends adid, the chosen day
        /// and typeid to Getcampaignreset. For example, picking "3" checks the third entry and
        /// unchecks the other nine.
        /// </summary>
        public async void Setdays(Campaigndays cpdays)
        {
            try
            {
                var currentpg = GetCurrentPage();
                foreach (var choice in daylist)
                {
                    if (choice.day == cpdays.day)
                    {
                        choice.chkimg = "RadioButtonChecked.png";
                    }
                    else
                    {
                        choice.chkimg = "RadioButtonUnChecked.png";
                    }
                }
                var lst = currentpg.FindByName<ListView>("listdays");
                lst.ItemsSource = daylist;
                dialog.ShowLoading("");
                var restresult = await RestService.For<ICampaign>(Helpers.Commonsettings.ServicesAPI).Getcampaignreset(adid, cpdays.day,typeid);
                ContentView contentlayout = currentpg.FindByName<ContentView>("contentlayout"); ;

                // On success the picker closes and Getcampaigns reloads the list, hiding the
                // loading dialog when it finishes.
                if (restresult.resultinformation == "updated successfully")
                {
                    contentlayout.IsVisible = false;
                    Getcampaigns();
                }
                else if (restresult.resultinformation=="3 times pauses")
                {
                    contentlayout.IsVisible = false;
                    dialog.Toast("You have reached maximum attempt");
                    dialog.HideLoading();

                }


            }
            catch (Exception ex)
            {
                string msg = ex.Message + ex.StackTrace;
                dialog.HideLoading();
            }
        }
        /// <summary>
        /// Returns the last page on the main page's navigation stack, or null if that stack is
        /// empty. Every view lookup in this class depends on it.
        /// </summary>
        public Page GetCurrentPage()
        {           
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
    }    
}
