/*
 * Builds the campaign management page: the constructor fills listdays with ten day choices, each
 * starting with the unchecked radio image, and binds the page to a new Campaign_VM. When a switch
 * toggles, the handler hides the content layout and, if the switch carries a non-empty ClassId,
 * passes that id and the new toggle state to camprestbtn on another newly created Campaign_VM.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelroMex.Localservices.ViewModels;
using VelroMex.Localservices.Models;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Campaign : ContentPage
    {
        public Campaign()
        {
            InitializeComponent();
            Title = "Campaign Management";
            // The back button title is set only on iOS, and other platforms keep their default.
            if (Device.RuntimePlatform == "iOS")
            {
                NavigationPage.SetBackButtonTitle(this, "Back");
            }
            List<Campaigndays> lstcmpdays = new List<Campaigndays>();
            lstcmpdays.Add(new Campaigndays { day = "1", daytext = "1 day", chkimg = "RadioButtonUnChecked.png" });
            lstcmpdays.Add(new Campaigndays { day = "2", daytext = "2 days", chkimg = "RadioButtonUnChecked.png" });
            lstcmpdays.Add(new Campaigndays { day = "3", daytext = "3 days", chkimg = "RadioButtonUnChecked.png" });
            lstcmpdays.Add(new Campaigndays { day = "4", daytext = "4 days", chkimg = "RadioButtonUnChecked.png" });
            lstcmpdays.Add(new Campaigndays { day = "5", daytext = "5 days", chkimg = "RadioButtonUnChecked.png" });
            lstcmpdays.Add(new Campaigndays { day = "6", daytext = "6 days", chkimg = "RadioButtonUnChecked.png" });
            lstcmpdays.Add(new Campaigndays { day = "7", daytext = "7 days", chkimg = "RadioButtonUnChecked.png" });
            lstcmpdays.Add(new Campaigndays { day = "8", daytext = "8 days", chkimg = "RadioButtonUnChecked.png" });
            lstcmpdays.Add(new Campaigndays { day = "9", daytext = "9 days", chkimg = "RadioButtonUnChecked.png" });
            lstcmpdays.Add(new Campaigndays { day = "10", daytext = "10 days", chkimg = "RadioButtonUnChecked.png" });
            listdays.ItemsSource = lstcmpdays;
            BindingContext = new Campaign_VM("default");
        }


        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            contentlayout.IsVisible = false;
            // This is a new instance, not the page's BindingContext.
            var vm = new Campaign_VM("");
            Switch campswitch = (Switch)sender;
            // A switch with a null or empty ClassId only hides the content and reports nothing.
            if (campswitch.ClassId != null && campswitch.ClassId != "")
            {
                vm.camprestbtn(campswitch.ClassId, campswitch.IsToggled);
            }
         
        }
    }
}
