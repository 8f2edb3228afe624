/*
 * Code-behind for a filter page with two parts: date-option frames and a sort list. Tapping a date
 * frame highlights it, greys some of the others, shows or hides the custom calendar, and stores
 * the frame's ClassId in the static Resp_Filter_VM.selecteddatevalue. The sort list holds three
 * status options shown as radio-button images, and the chosen id is kept in the static
 * Lead_VM._sortdata. Bindsortingdata must run before a sort tap can match anything, because it
 * fills the list that the tap handler walks.
 */
using Rg.Plugins.Popup.Services;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using VelroMex.Helpers;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LS_Filter : ContentPage
    {
        /// <summary>
        /// Filled by Bindsortingdata and read by sortdata_ItemTapped; each Bindsortingdata call
        /// appends three more entries.
        /// </summary>
        List<RESP_FILTER> sort = new List<RESP_FILTER>();
        public LS_Filter()
        {
            InitializeComponent();
            BindingContext = new Resp_Filter_VM("filter");
        }
        /// <summary>
        /// The sender's ClassId picks the layout: "1" and "3" also swap the two label colours, "2"
        /// and "4" only reset frames, and "3" and "4" show the custom calendar. Any other id only
        /// highlights the tapped frame.
        /// </summary>
        private void clickeddatefilter(object sender, EventArgs e)
        {
            Frame clickeddate = (sender as Frame);
            string datevalue = clickeddate.ClassId;
            Resp_Filter_VM.selecteddatevalue = clickeddate.ClassId;
            clickeddate.BackgroundColor = Color.FromHex("#00b1a8");
            if (datevalue == "1")
            {
                day3.BackgroundColor = Color.FromHex("#e6e5e5");
                stackcustomcalender.IsVisible = false;
                filterlbl.TextColor = Color.White;
                customrangelbl.TextColor = Color.FromHex("#565656");
            }
            else if (datevalue == "2")
            {
                day1.BackgroundColor = day3.BackgroundColor = Color.FromHex("#e6e5e5");
                stackcustomcalender.IsVisible = false;
            }
            else if (datevalue == "3")
            {
                day1.BackgroundColor = Color.FromHex("#e6e5e5");
                stackcustomcalender.IsVisible = true;
                customrangelbl.TextColor = Color.White;
                filterlbl.TextColor = Color.FromHex("#565656");
            }
            else if (datevalue == "4")
            {
                day1.BackgroundColor = day3.BackgroundColor = Color.FromHex("#e6e5e5");
                stackcustomcalender.IsVisible = true;
            }
        }
        public void Bindsortingdata()
        {
            try
            {
                sort.Add(new RESP_FILTER
                {
                    id = "1",
                    text = "New",
                    image = "RadioButtonUnChecked.png"
                });
                sort.Add(new RESP_FILTER
                {
                    id = "2",
                    text = "Inprograss",
                    image = "RadioButtonUnChecked.png"
                });
                sort.Add(new RESP_FILTER
                {
                    id = "3",
                    text = "Contact",
                    image = "RadioButtonUnChecked.png"
                });
                // Restores the saved choice, so if Lead_VM._sortdata is "2", only "Inprograss"
                // shows the checked image.
                foreach (var item in sort)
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
            }
            catch (Exception)
            {

            }
        }
        private void sortdata_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ListView cliced = sender as ListView;
            RESP_FILTER item = new RESP_FILTER();
            // SelectedItem is read directly, so tapping with no selection leaves item null and
            // item.id throws.
            item = (RESP_FILTER)cliced.SelectedItem;
            foreach (var option in sort)
            {
                if (option.id == item.id)
                {
                    option.image = "RadioButtonChecked.png";
                    Lead_VM._sortdata = option.id;

                }
                else
                {
                    option.image = "RadioButtonUnChecked.png";
                }
            }
            // Clearing ItemsSource and setting it again makes the ListView rebind, so it draws the
            // changed image values.
            sortdata.ItemsSource = null;
            sortdata.ItemsSource = sort;
        }
    }
}
