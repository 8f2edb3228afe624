	/*
	 * A content page whose constructor is empty, with no other members.
	 */
	namespace usapp.bussiness
	{
		public partial class Lead : Xamarin.Forms.ContentPage
		{
			public Lead()
			{
			}
		}
	}
