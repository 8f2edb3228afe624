#region using
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#endregion

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResponseDetail : ContentPage
    {
        /// <summary>
        /// Content comes from the compiled XAML; InitializeComponent must run before controls are
        /// used.
        /// </summary>
        public ResponseDetail()
        {
            InitializeComponent();
        }
    }
}
