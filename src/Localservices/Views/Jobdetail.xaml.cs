/*
 * Shows one job's details in a page. The constructor gives the question-and-answer list a row
 * template built in code, then binds the page to a JobDetail_VM made from the two ids passed in.
 * Each row binds its labels to the item's ques and ans properties.
 */
using System;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
namespace VelroMex.Localservices.Views
{
    public partial class Jobdetail : ContentPage
    {
        public Jobdetail(string adid,string wantedadid)
        {
            InitializeComponent();
            quesanslist.ItemTemplate = CreateQuestionAnswerTemplate();
            BindingContext = new JobDetail_VM(adid, wantedadid);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before navigation finishes.
            Navigation.PushAsync(new Jobs());
        }

		private DataTemplate CreateQuestionAnswerTemplate()
		{
			return new DataTemplate(() =>
			{
				var questionLabel = new Label
				{
					FontSize = 13,
					Style = FindStyle("FontRegular"),
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = Color.FromHex("#666666")
				};
				questionLabel.SetBinding(Label.TextProperty, "ques");

				var answerLabel = new Label
				{
					FontSize = 14,
					Style = FindStyle("FontRegular"),
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = Color.FromHex("#212121")
				};
				answerLabel.SetBinding(Label.TextProperty, "ans");

				var textLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness(10, 0, 10, 10)
				};
				textLayout.Children.Add(questionLabel);
				textLayout.Children.Add(answerLabel);

				// A box one unit high draws the line between rows, with 5 units of space below it.
				var separator = new BoxView
				{
					BackgroundColor = Color.FromHex("#E7EAEC"),
					HeightRequest = 1,
					VerticalOptions = LayoutOptions.StartAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness(0, 0, 0, 5)
				};

				var itemLayout = new StackLayout();
				itemLayout.Children.Add(textLayout);
				itemLayout.Children.Add(separator);

				return new ContentView { Content = itemLayout };
			});
		}

		/// <summary>
		/// Looks in the page's resources first, then the application's. Returns null when neither
		/// has the key or the value found is not a Style, so the label gets no style.
		/// </summary>
		private Style FindStyle(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
    }
}
