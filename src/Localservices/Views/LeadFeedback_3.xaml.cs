/*
 * Builds a feedback screen: loads the XAML, sets its title, and binds it to a Feedback_VM made
 * from the three constructor arguments.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelroMex.Localservices.ViewModels;
using Acr.UserDialogs;


namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]   
    public partial class LeadFeedback_3 : ContentPage
	{
        public LeadFeedback_3(string quesid, string page, int resptype)
        {
            InitializeComponent();

            Title = "Feedback";

            if (Device.RuntimePlatform == "iOS")
            {
                // Sets the back-button label shown on pages pushed above this one, only on iOS.
                NavigationPage.SetBackButtonTitle(this, "Back");
            }

            BindingContext = new Feedback_VM(quesid, page, resptype);
        }

    }
}
