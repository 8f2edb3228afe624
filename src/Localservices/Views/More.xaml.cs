/*
 * Builds a Xamarin.Forms page by loading its XAML, setting a fixed title and an iOS back-button
 * label, then binding it to a new More_VM.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelroMex.Localservices.ViewModels;

namespace VelroMex.Localservices.Views
{ 
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class More : ContentPage
	{
		public More ()
		{
			InitializeComponent ();

            Title = "Lanlerix NRI Business";
                 
            if (Device.RuntimePlatform == "iOS")
            {
                // This label appears on the back button of pages pushed on top of this one.
                NavigationPage.SetBackButtonTitle(this, "Back");
            }

            BindingContext = new More_VM(); 
		}

	}
}
