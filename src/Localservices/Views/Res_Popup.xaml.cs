/*
 * Shows the signed-in user's prime ads in a popup list and lets them pick one as the current ad.
 * Construction starts an async load through the Refit IHome service. That load keeps ads whose
 * primestatus is "1" and gives each a checked or unchecked radio image depending on whether its
 * adid matches Commonsettings.Adid. A tap stores the chosen id in Commonsettings and the static
 * adid field, closes the popups and opens Home.
 */
using System;
using VelroMex.Helpers;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using System.Collections.Generic;
using VelroMex.Localservices.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

using VelroMex.Localservices.Interfaces;
using Refit;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Res_Popup : PopupPage
    {
        /// <summary>
        /// Static, so every instance shares it; it is only written when an item is tapped.
        /// </summary>
        public static String adid = "";
        List<Res_Popup_Details> Adlists = new List<Res_Popup_Details>();

        public Res_Popup()
        {
            InitializeComponent();
            // AddPrimeAds is async void and is not awaited, so the constructor returns before the
            // list is filled.
            AddPrimeAds();
        }

        public async void AddPrimeAds()
        {
            try
            {
                loading.IsRunning = true;
                IHome ihome = RestService.For<IHome>(Commonsettings.ServicesAPI);

                Models.PRIME_ADS addsdata = await ihome.Getprimeads(Commonsettings.UserEmail);

                // When the service returns no rows, the list stays empty; any exception, including
                // a null ROW_DATA, is swallowed the same way. Either way the spinner stops.
                if (addsdata.ROW_DATA.Count > 0)
                {
                    foreach (var ad in addsdata.ROW_DATA.Where(i => i.primestatus == "1").ToList())
                    {
                        // The ad already stored in Commonsettings.Adid starts with the checked
                        // image, so a reopened popup shows the earlier choice.
                        if (ad.adid == Commonsettings.Adid)
                        {
                            Adlists.Add(new Res_Popup_Details
                            {
                                adid = ad.adid,
                                adtitle = ad.title,
                                adidandtitle = ad.adid + "(" + ad.title + ")",
                                image = "RadioButtonChecked.png"
                            });
                        }
                        else
                        {
                            Adlists.Add(new Res_Popup_Details
                            {
                                adid = ad.adid,
                                adtitle = ad.title,
                                adidandtitle = ad.adid + "(" + ad.title + ")",
                                image = "RadioButtonUnChecked.png"
                            });
                        }
                    }

                    AdList.ItemsSource = Adlists;
                }
                loading.IsRunning = false;

            }
            catch (Exception ex)
            {
                loading.IsRunning = false;
            }
        }

        private void AdList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ListView lv = sender as ListView;
            Res_Popup_Details selected = (Res_Popup_Details)lv.SelectedItem;
            // Only the tapped ad ends up checked; every other ad in the list is reset to
            // unchecked.
            foreach (var i in Adlists)
            {
                if (i.adid == selected.adid)
                {
                    i.image = "RadioButtonChecked.png";
                    adid = i.adid;
                    Commonsettings.Adid = i.adid;
                    Commonsettings.Adtitle = i.adtitle;
                }
                else
                {
                    i.image = "RadioButtonUnChecked.png";
                }
            }




            // Adlists is the same list instance, so ItemsSource is cleared first and then
            // reassigned to make the ListView rebind and show the new images.
            AdList.ItemsSource = null;
            AdList.ItemsSource = Adlists;
            // Neither navigation call is awaited, so Home is pushed while the popups are still
            // closing.
            Navigation.PopAllPopupAsync();

            Navigation.PushAsync(new Home(""));


        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopAllPopupAsync();
            // Returning true marks the back press as handled after the popups are dismissed.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }

}
