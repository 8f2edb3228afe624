/*
 * Sets up a feedback page whose bound data comes from a Feedback_VM built from the given response
 * id and type.
 */
using System.Runtime.CompilerServices;
using VelroMex.Localservices.ViewModels;
using Plugin.Connectivity;
using Acr.UserDialogs;
using Plugin.Settings;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LeadFeedback_1 : ContentPage
	{
        
        
        public LeadFeedback_1 (string responseid,int resptype)
		{
			InitializeComponent ();
            
            this.Title = "Feedback";
            if (Device.RuntimePlatform == "iOS")
            {
                // This label shows on the back button of pages pushed on top of this one.
                NavigationPage.SetBackButtonTitle(this, "Back");
            }
            // Set after InitializeComponent, so the loaded XAML bindings resolve against this view
            // model.
            BindingContext = new Feedback_VM(responseid,resptype);
            
        }
    }
}
