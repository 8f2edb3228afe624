using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeadFeedback_2 : ContentPage
    {
        public LeadFeedback_2(FEED_BACK_DATA feedbackdata, int resptype)
        {
            InitializeComponent();

            this.Title = "Feedback";
            if (Device.RuntimePlatform == "iOS")
            {
                NavigationPage.SetBackButtonTitle(this, "Back");
            }
            // The view model loads the follow-up questions for the answer chosen on the first page;
            // the XAML binds FeedbackSecondList and SecondfeedbackTap.
            BindingContext = new Feedback_VM(feedbackdata, resptype);
        }
    }
}
