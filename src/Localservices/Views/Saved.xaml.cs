using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class Saved : ContentPage
    {
        public Saved()
        {
            InitializeComponent();
            Title = "Favourite";
            // Filter for saved responses only: the range runs from 01/01/2014 to today, and
            // results start at the first page.
            Filtersinfo objname = new Filtersinfo();
            objname.fromdate = "01/01/2014";
            // MM/dd/yyyy with the current culture's date separator, matching the fixed fromdate
            // format.
            objname.todate = System.DateTime.Now.ToString("MM/dd/yyyy");
            objname.bookmarked = "1";
            objname.pageno = "1";

            // The advertiser and user ids are read once here, so the filter keeps the values they
            // had when the page was built.
            objname.adid = Commonsettings.Adid;
            objname.guserid = Commonsettings.Userguserid;
            BindingContext = new Mailresponses_VM(objname);
        }

        void Listdata_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection drops the highlight, so the same entry can be tapped again.
            listdata.SelectedItem = null;
        }

        public async void Redirecttohome()
        {
            await Navigation.PushAsync(new Home(""));
        }


        public async void Clickedjobs()
        {
            await Navigation.PushAsync(new Jobs());
        }
        public async void Taponprofile()
        {
            await Navigation.PushAsync(new LS_Profile());
        }
        public async void Taponmore()
        {
            await Navigation.PushAsync(new More());
        }
    }
}
