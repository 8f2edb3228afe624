/*
 * A modal page whose bindings read from a Search_VM built from the passed filter info; a tap
 * closes it.
 */
using System;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelroMex.Localservices.Models;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Search : ContentPage
    {
        public Search(Filtersinfo info)
        {
            InitializeComponent();
            BindingContext = new Search_VM("search",info);
        }
    
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
            // Pops the topmost modal page, so this page is expected to have been pushed modally.
            Navigation.PopModalAsync();
    }

}
}
