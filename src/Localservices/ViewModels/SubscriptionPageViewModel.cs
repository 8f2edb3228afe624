using System;
using Acr.UserDialogs;
using Plugin.Messaging;
using Refit;
using VelroMex.Enums;
using VelroMex.Helpers;
using VelroMex.Helpers.Services;
using VelroMex.Interfaces.ViewModels;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Services;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    public class SubscriptionPageViewModel : ViewModelBase
    {
        ILocalServiceAPI RefitAPISubscription = RestService.For<ILocalServiceAPI>(Settings.BaseAPIUrlPath);
        ILocalServiceNewAPI APIService = RestService.For<ILocalServiceNewAPI>(Settings.BaseAPIUrlPath);
        public SubscriptionPageViewModel()
        {

        }
        private Command effectiveonsms;
        /// <summary>
        /// Created once and cached, so every binding to this property shares one Command instance.
        /// </summary>
        public Command EffectiveonSMS
        {
            get
            { return effectiveonsms ?? (effectiveonsms = new Command(EffectiveonSMSClick)); }
        }
        public void EffectiveonSMSClick()
        {

            // OpenUri reports nothing back, so the event below records only the tap. It does not
            // record whether a text was actually sent.
            Device.OpenUri(new Uri("smsto:+910000000000"));
            GoogleAnalyticsHelper.SendEvent(Settings.Analytics_LS_EffectivePartnerSpace);
        }
    }
}
