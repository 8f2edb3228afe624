/*
 * Shows feedback options fetched from the REST service as radio-button rows and saves the tapped
 * one. The constructor loads the list into listfeedback, which the tap handler later updates. On a
 * tap, the chosen option is sent with the response id given to the constructor.
 * Commonsettings._ls_resptype decides whether that id goes as the lead response id or as the lead
 * id.
 */
using Acr.UserDialogs;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Feedback : ContentPage
	{
		IUserDialogs _Dialog = UserDialogs.Instance;
		string Responseid = "";
		List<FEED_BACK_DATA> listfeedback = new List<FEED_BACK_DATA>();
		public Feedback(string sRespid)
		{
			 Responseid = sRespid;
			InitializeComponent();
			Bindfeedbackdata();
			
		}
		public async void Bindfeedbackdata()
		{
			try
			{
				_Dialog.ShowLoading("", null);
                FEED_BACK feedback = await RestService.For<IHome>(Commonsettings.ServicesAPI).Getfeedbackdata();

                foreach (FEED_BACK_DATA dt in feedback.ROW_DATA)
                {
                    // Every option starts unchecked before the list is bound.
                    dt.image = "RadioButtonUnChecked.png";
                }

                // The same list is kept in listfeedback so the tap handler can change its images.
                feedbackdata.ItemsSource = listfeedback = feedback.ROW_DATA;
				_Dialog.HideLoading();

			}
			catch (Exception ex)
			{
				// Any failure only hides the loader, so the list stays empty.
				_Dialog.HideLoading();
			}

		}
		private async void feedbackdata_ItemTapped(object sender, EventArgs e)
		{
			try
			{
				_Dialog.ShowLoading("", null);
				string leadresponseid = "0";
				string leadid = "0";
				string feedbackid = "0";
				ListView li = sender as ListView;

                FEED_BACK_DATA dt = (FEED_BACK_DATA)li.SelectedItem;

				// Only the option whose contentid matches the tapped one is checked, and its id
				// becomes feedbackid.
				foreach (FEED_BACK_DATA item in listfeedback)
				{
					if (item.contentid == dt.contentid)
					{
						item.image = "RadioButtonChecked.png";
						feedbackid = item.contentid;
					}
					else
					{
						item.image = "RadioButtonUnChecked.png";
					}
				}

				// Clearing and then reassigning ItemsSource makes the ListView rebuild its rows
				// with the changed images.
				feedbackdata.ItemsSource = null;
				feedbackdata.ItemsSource = listfeedback;


				// When the type is 1, the id is sent as the lead response id and the lead id is
				// "0"; otherwise the reverse.
				if (Commonsettings._ls_resptype == 1)
				{
					leadresponseid = Responseid;
					leadid = "0";
				}
				else
				{
					leadresponseid = "0";
					leadid = Responseid;
				}
				var result = await RestService.For<IHome>(Commonsettings.ServicesAPI).Savefeedback(Commonsettings.Adid, leadresponseid, leadid, feedbackid);

				// Success is detected only by an exact match on this reply text; any other reply
				// leaves the page open.
				if (result.ROW_DATA.First().resultinformation == "inserted successfully")
				{
					await Navigation.PopModalAsync();
					await Navigation.PushAsync(new LS_Detail(Responseid,1));
					_Dialog.HideLoading();

				}
				else
				{
					_Dialog.HideLoading();
				}


			}
			catch (Exception ex)
			{
				_Dialog.HideLoading();
			}
		}
		async private void Backbtn_Tapped(object sender, EventArgs e)
		{
			await Navigation.PopModalAsync();
		}




	}
}
