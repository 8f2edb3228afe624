/*
 * A content page whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;

namespace VelroMex
{
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();
		}
	}
}
