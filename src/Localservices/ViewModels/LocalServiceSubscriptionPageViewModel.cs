using Acr.UserDialogs;
using Plugin.Messaging;
using Refit;
using VelroMex.Enums;
using VelroMex.Helpers;
using VelroMex.Interfaces.ViewModels;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Services;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    public class LocalServiceSubscriptionPageViewModel : ViewModelBase
    {
        ILocalServiceAPI RefitAPILocalService = RestService.For<ILocalServiceAPI>(Settings.BaseAPIUrlPath);
        public LocalServiceSubscriptionPageViewModel()
        {
        }

        private Command takemetorecover;
        /// <summary>
        /// Built lazily on first read and then reused for every later binding.
        /// </summary>
        public Command TakeMeToRecover
        {
            get
            { return takemetorecover ?? (takemetorecover = new Command(TakeMeToRecoverClick)); }
        }
        public void TakeMeToRecoverClick()
        {
            // A subscriber receives this only if it subscribes with sender type
            // LocalServiceSubscriptionPageViewModel and exactly this message string.
            MessagingCenter.Send(this, "ChequeAndRecover");
            GoogleAnalyticsHelper.SendEvent(Settings.Analytics_LS_TakeMeToRecover);
        }
    }
}
