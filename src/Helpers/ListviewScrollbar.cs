/*
 * A ListView subclass that adds no members and behaves exactly like ListView.
 */
using Xamarin.Forms;
namespace VelroMex.Helpers
{
    public class ListviewScrollbar : ListView
    {
       
    }
}
