/*
 * Xamarin.Forms page for sending a quote: the constructor loads the XAML, titles the page and
 * binds it to a view model built from its five arguments, and both handlers leave by popping the
 * page.
 */
namespace VelroMex.Localservices.Views {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistorySendquote : global::Xamarin.Forms.ContentPage {
        
        public HistorySendquote(string adid, string respid, int resptype, string email, string page)
        {
            this.InitializeComponent();
            this.Title = "Send Quote";
            // All five constructor arguments go unchanged to the view model.
            this.BindingContext = new global::VelroMex.Localservices.ViewModels.Historysendquote_VM(adid, respid, resptype, email, page);
        }
        
        private void BackbtncommandmodalClick(object sender, System.EventArgs e)
        {
            // Returns to the previous page.
            this.Navigation.PopAsync();
        }
        
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            this.Navigation.PopAsync();
        }
    }
}
