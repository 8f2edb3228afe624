/*
 * Backs a menu page whose commands each navigate from whatever page is on top of the main
 * navigation stack: five push a new page and one pops back to the root. GetCurrentPage reads that
 * top page at the moment of each tap. No handler awaits its navigation task, so each returns
 * before the transition finishes.
 */
using VelroMex.Helpers;
using VelroMex.Localservices.Views;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace VelroMex.Localservices.ViewModels
{
    public class More_VM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Command Taponlistpage { get; set; }
        public Command Taponhome { get; set; }
        public Command Taponfavourite { get; set; }
        public Command Taponprofile { get; set; }
        public Command Tapgetexecutives { get; set; }
        public Command TapCampaign { get; set; }

        public More_VM()
        {
            Taponhome = new Command(gotohomepage);
            Taponlistpage = new Command(Gotolistpage);
            Taponfavourite = new Command(Gotofavourites);
            Taponprofile = new Command(Gotoprofile);
            Tapgetexecutives = new Command(Gotoexecutives);
            TapCampaign = new Command(GotoCampaign);

        }
        public void GotoCampaign()
        {
            GetCurrentPage().Navigation.PushAsync(new Campaign());
        }
        public void Gotoexecutives()
        {
            GetCurrentPage().Navigation.PushAsync(new VelroMex.Localservices.Views.Executivelist());
        }
        /// <summary>
        /// Looks up the page on top at the time of the call, so the commands work from whichever
        /// page shares this view model.
        /// </summary>
        public Page GetCurrentPage()
        {
            return Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }
        public void gotohomepage()
        {
            // Leaves only the root page on the navigation stack.
            GetCurrentPage().Navigation.PopToRootAsync();
        }
        public void Gotolistpage()
        {
            GetCurrentPage().Navigation.PushAsync(new VelroMex.Localservices.Views.Jobs());
        }
        public void Gotoprofile()
        {
            GetCurrentPage().Navigation.PushAsync(new VelroMex.Localservices.Views.LS_Profile());
        }
        public void Gotofavourites()
        {
            GetCurrentPage().Navigation.PushAsync(new VelroMex.Localservices.Views.Saved());
        }
    }
}
