/*
 * Sets up the response detail page: the compiled XAML controls come first, then the row templates
 * for three lists, then a view model built from the ids passed in.
 */
#region using
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#endregion

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResponseDetail : ContentPage
    {
        public ResponseDetail()
        {
            // Creates the named XAML elements. The other constructor chains here first, so
            // newnoteslist and the other lists exist before it uses them.
            InitializeComponent();
        }

        /// <summary>
        /// Opens one response. bookmarked is not used: the favourite state comes with the
        /// response detail itself.
        /// </summary>
        public ResponseDetail(string adid, string respid, string bookmarked, string resptype) : this()
        {
            // The template stores the method as a factory and calls it once for each row it
            // builds.
            newnoteslist.ItemTemplate = new DataTemplate(new NoteRowTemplate().LoadDataTemplate);
            listdatahistory.ItemTemplate = new DataTemplate(new HistoryRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            listcallhistory.ItemTemplate = CreateResponseItemTemplate();
            // The binding context is assigned last, so the row templates are already in place when
            // the view model's data reaches the lists.
            BindingContext = new ViewModels.ResponseDetail_VM(adid, respid, resptype);
        }
    }
}
