#pragma warning disable 1591
#pragma warning restore 1591

namespace VelroMex.Localservices.Views {
    
    
    /// <summary>
    /// Mailresponses
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("D:\\Lanlerix2019\\VelroMex\\VelroMex\\VelroMex\\Localservices\\Views\\Mailresponses.xaml")]
    public partial class Mailresponses : global::Xamarin.Forms.ContentPage {
        
        private void __InitComponentRuntime() {
            // The named elements exist only once the XAML is loaded, so the FindByName lookups
            // below must follow this call.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::VelroMex.Localservices.Views.Mailresponses));
            stacklist = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "stacklist");
            listdata = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "listdata");
            Nolistblk = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "Nolistblk");
            footertab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "footertab");
        }
    }
}
