using System.Net.Http;
using Refit;
using Rg.Plugins.Popup.Extensions;
using VelroMex.Helpers;
using VelroMex.Models;
using VelroMex.Services;
using VelroMex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Jobs : ContentPage
    {
        /// <summary>
        /// Code-behind for the jobs page; layout is declared in XAML and compiled at build time.
        /// </summary>
        public Jobs()
        {
            // Must run first so named XAML elements exist before any use.
            InitializeComponent();
        }
    }
}
