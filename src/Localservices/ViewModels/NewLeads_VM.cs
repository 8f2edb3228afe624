using Acr.UserDialogs;
using VelroMex.Helpers;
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
    /// View model for the lead lists of the Jobs page (type "0": new jobs, and the leads waiting
    /// for a response) and of the Missedjobs page (type "2").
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
            Responsedata = new InfiniteScrollCollection<Newleads>();
            notintrested = new List<Notintrested_Param>();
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
        /// A picked reason closes the popup. The reason is not sent yet: the request for the
        /// remembered lead comes with this view model's server calls.
        /// </summary>
        public void Selectnotintrested(Notintrested_Param param)
        {
            contentviewvisible = false;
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
