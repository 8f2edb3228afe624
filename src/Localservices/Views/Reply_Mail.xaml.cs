/*
 * Shows a reply page whose bindings read from a Resp_Filter_VM built from the five strings handed
 * to the constructor.
 */
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Reply_Mail : ContentPage
    {
        public Reply_Mail(string email, string contentid, string adid, string contactname, string resptype)
        {
            this.Title = "Reply to Responder";
            InitializeComponent();
            // The five arguments pass through unchanged and in the same order.
            this.BindingContext = new Resp_Filter_VM(email, contentid, adid, contactname, resptype);
        }
    }
}
