/*
 * Drives the home page. The constructor builds the ad carousel template, runs a store version
 * check once per app start, binds a Home_VM and starts a five-second timer that advances the
 * carousel. The Android check reads the store page at Commonsettings.AndroidStoreURL, and the iOS
 * check queries the iTunes lookup service. Both compare the store version with
 * Commonsettings.Userappversion and show an update dialog when they differ. Tap handlers push
 * follow-up pages, three of them passing a Filtersinfo filled from Commonsettings ad and user ids.
 * GetStyle resolves named styles for the carousel template, which is built in code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using Newtonsoft.Json;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        /// <summary>
        /// Shared dialog service that both version checks use to show the update prompt.
        /// </summary>
        IUserDialogs _Dialog = UserDialogs.Instance;

        /// <summary>
        /// Sets up the carousel template first, then runs the version check at most once per start,
        /// then binds the view model and starts the auto-scroll timer.
        /// </summary>
        public Home(string filter)
        {
            InitializeComponent();
            MainCarouselView.ItemTemplate = CreateCarouselItemTemplate();

            adtitle.Text = Commonsettings.Adtitle;
            // App.isstartpage works as a once-per-start gate. It is reset to "0" below whatever
            // the platform is, so a Home page created later skips the store check.
            if (App.isstartpage == "1")
            {
                // Any UserMobileOS value other than "android" or "iphone" runs no check, but the
                // gate is still cleared.
                if (Commonsettings.UserMobileOS == "android")
                {
                    GetAndroidStoreAppVersion();
                }
                else if (Commonsettings.UserMobileOS == "iphone")
                {
                    GetIosStoreAppVersion();
                }
                App.isstartpage = "0";
            }
            // Home_VM is read back as viewModel so the carousel timer can use its ad count.
            BindingContext = new Home_VM();
            Home_VM viewModel = BindingContext as Home_VM;
            // The callback returns true, so the timer keeps repeating every five seconds. The
            // modulo wraps the position: with adcnt 3 it goes 0, 1, 2, 0, 1 and so on.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                MainCarouselView.Position = (MainCarouselView.Position + 1) % viewModel.adcnt;

                return true;
            });
        }
        /// <summary>
        /// Builds a Firebase Cloud Messaging request by hand and posts it synchronously. The
        /// request carries the server key and sender id headers and a JSON body with a notification
        /// section and a data section, then reads the reply text.
        /// </summary>
        public void SendNotification()
        {
            string contentType = "";
            string token = "<DEVICE_TOKEN>";
            WebRequest tRequest = WebRequest.Create("https://fcm.googleapis.com/fcm/send");
            tRequest.Method = "post";
            //serverKey - Key from Firebase cloud messaging server  
            string serverKey = "<FCM_SERVER_KEY>";
            // Headers.Add with a single "Name: value" string splits it at the colon, so this sets
            // the Authorization header.
            tRequest.Headers.Add(string.Format("Authorization: key={0}", serverKey));
            //Sender Id - From firebase project settings  
            string SenderId = "<FCM_SENDER_ID>";
            tRequest.Headers.Add(string.Format("Sender: id={0}", SenderId));
            tRequest.ContentType = "application/json";

            //Create anonymous object for notification  
            var payload = new
            {
                to = token,
                priority = "high",
                content_available = true,
                notification = new
                {
                    body = "Test",
                    title = "Test",
                    badge = 1
                },
                data = new
                {
                    message = "649268",
                    body = "649268",
                    isask = "0"
                }
            };
            //Create string from anonymous object by JsonConvert object  
            contentType = JsonConvert.SerializeObject(payload).ToString();
            //Byte Array of notification string  
            Byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(contentType);
            // ContentLength has to be set before GetRequestStream opens the body, and it is the
            // UTF-8 byte count, so it still matches when the text holds multi-byte characters.
            tRequest.ContentLength = byteArray.Length;
            //stream class for dotnet input and output of bytes  
            using (Stream dataStream = tRequest.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
                //If sender have response from FCM create Http web response of their sending  
                using (WebResponse tResponse = tRequest.GetResponse())
                {
                    using (Stream dataStreamResponse = tResponse.GetResponseStream())
                    {
                        if (dataStreamResponse != null)
                        {
                            using (StreamReader tReader = new StreamReader(dataStreamResponse))
                            {
                                String sResponseFromServer = tReader.ReadToEnd();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Downloads the store page HTML, pulls the listed version out with a regex and prompts
        /// when it differs from the installed version. Every failure is caught, so a failed check
        /// ends without a prompt.
        /// </summary>
        public async void GetAndroidStoreAppVersion()
        {
            string pdata = "";
            string url = Commonsettings.AndroidStoreURL;
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(System.Net.Http.HttpMethod.Get, url))
                {
                    using (HttpClientHandler handler = new HttpClientHandler())
                    {
                        using (HttpClient client = new HttpClient(handler))
                        {
                            using (HttpResponseMessage responseMsg = await client.SendAsync(request, HttpCompletionOption.ResponseContentRead))
                            {
                                try
                                {
                                    // The pattern matches a "Current Version" div followed by a
                                    // div and two nested tags, and captures the text up to the
                                    // next "<". If the response has no content, Regex.Match
                                    // receives null and throws, and the inner catch absorbs that.
                                    Match match = System.Text.RegularExpressions.Regex.Match(responseMsg.Content == null ? null : await responseMsg.Content.ReadAsStringAsync(), "<div[^>]*>Current Version</div><span[^>]*><div[^>]*><span[^>]*>(.*?)<");
                                    var group = match.Groups[1];

                                    // Group 1 only succeeds when the page layout matches. The
                                    // captured text is trimmed before it is compared, so
                                    // surrounding whitespace does not trigger a prompt.
                                    if (group.Success && group.Value.Trim() != Commonsettings.Userappversion)
                                    {
                                        var ansupdateapp = await _Dialog.ConfirmAsync("", "New version availiable", "Update", "");
                                        if (ansupdateapp)
                                        {
                                            Device.OpenUri(new Uri(url));
                                        }
                                        else
                                        {
                                            Device.OpenUri(new Uri(url));
                                        }
                                    }
                                    return ;
                                }
                                catch (Exception ex)
                                {
                                    pdata = ex.Message;
                                    return ;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures in the request itself, such as network errors or an invalid URL.
                pdata = ex.Message;
            }
        }
        /// <summary>
        /// Asks the iTunes lookup endpoint for the app's entry, compares its "version" with the
        /// installed version and offers to open the store page.
        /// </summary>
        public async void GetIosStoreAppVersion()
        {
            string pdata = "";
            //it take bundle identifier not bundle id
            string appIdentifier = "com.lanlerix.nribusiness";
            // The {0} placeholder is filled with appIdentifier on the next line.
            string url = "http://itunes.apple.com/lookup?bundleId={0}";
            url = String.Format(url, appIdentifier);
            try
            {
                // The download is awaited, so the page constructor that calls this is not held up
                // until the response arrives.
                using (var webClient = new WebClient())
                {
                    Dictionary<string, object> jsonPayload = JsonConvert.DeserializeObject<Dictionary<string, object>>(await webClient.DownloadStringTaskAsync(url));
                    // A missing "resultCount" key throws KeyNotFoundException, which the catch
                    // below absorbs. A count of 0 skips the prompt.
                    if (jsonPayload != null && jsonPayload.Count >= 1 && jsonPayload["resultCount"] != null && Convert.ToInt32(jsonPayload["resultCount"].ToString()) > 0)
                    {
                        // The dictionary values are JSON.NET tokens, so ToString gives their JSON
                        // text. That text is parsed again into a list here, and the first element
                        // is parsed again into a dictionary below.
                        var jsonResults = JsonConvert.DeserializeObject<List<Object>>(jsonPayload["results"].ToString());
                        if (jsonResults != null && jsonResults.Count > 0)
                        {
                            var versionData = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonResults[0].ToString());
                            // An entry with no "version" key gives an empty string, which differs
                            // from any non-empty installed version and so leads to a prompt.
                            var latestVersion = versionData.ContainsKey("version") ? versionData["version"].ToString() : string.Empty;
                            if (latestVersion != Commonsettings.Userappversion)
                            {
                                var ansupdateapp = await _Dialog.ConfirmAsync("", "New version availiable", "Update", "");
                                if (ansupdateapp)
                                {
                                    // The lookup result's trackViewUrl is the app's store page.
                                    Device.OpenUri(new Uri(versionData["trackViewUrl"].ToString()));
                                }
                            }
                        }
                    }
                }
                return ;
            }
            catch (Exception ex)
            {
                // Download, parsing and conversion failures all end here without a prompt.
                pdata = ex.Message;
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Missedjobs());
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Base filter covering the fixed start date up to today, first page, with the ad and
            // user ids from Commonsettings. The two handlers below add a flag, isfilter and
            // responsestatus on top of these same values.
            Filtersinfo _filter = new Filtersinfo();
            _filter.fromdate = "01/01/2014";
            // The date is formatted in the invariant culture, so it keeps the "/" separator and the
            // Gregorian year of the fixed start date on every device.
            _filter.todate = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            _filter.bookmarked = "-1";
            _filter.pageno = "1";
            _filter.adid = Commonsettings.Adid;
            _filter.guserid = Commonsettings.Userguserid;
            Navigation.PushAsync(new Mailresponses(_filter));
        }
        private void Tapinprogress(object sender, EventArgs e)
        {
            Filtersinfo _filter = new Filtersinfo();
            _filter.fromdate = "01/01/2014";
            _filter.todate = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            _filter.bookmarked = "-1";
            _filter.pageno = "1";
            // Only flag and responsestatus differ from Tapjobsdone ("9" with "Lead yet to respond"
            // here, "1" with "Job done" there).
            _filter.flag = "9";
            _filter.isfilter = "0";
            _filter.responsestatus = "Lead yet to respond";
            _filter.adid = Commonsettings.Adid;
            _filter.guserid = Commonsettings.Userguserid;
            Navigation.PushAsync(new Mailresponses(_filter));
        }
        private void Tapjobsdone(object sender, EventArgs e)
        {
            Filtersinfo _filter = new Filtersinfo();
            _filter.fromdate = "01/01/2014";
            _filter.todate = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            _filter.bookmarked = "-1";
            _filter.pageno = "1";
            _filter.flag = "1";
            _filter.isfilter = "0";
            _filter.responsestatus = "Job done";
            _filter.adid = Commonsettings.Adid;
            _filter.guserid = Commonsettings.Userguserid;
            Navigation.PushAsync(new Mailresponses(_filter));
        }
        /// <summary>
        /// The CanSendEmail check avoids calling SendEmail on a device that has no mail client set
        /// up. Subject and body are left empty.
        /// </summary>
        void OnEmailButtonClicked(object sender, EventArgs e)
        {
            var emailMessenger = Plugin.Messaging.CrossMessaging.Current.EmailMessenger;
            if (emailMessenger.CanSendEmail)
            {
                // Send simple e-mail to single receiver without attachments, CC, or BCC.
                emailMessenger.SendEmail("support@vendor.example", "", "");
            }
        }

		/// <summary>
		/// Builds each carousel page in code: a 150-high banner with text and a button laid over
		/// it, bound to properties of the ad item.
		/// </summary>
		private DataTemplate CreateCarouselItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var itemLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				var itemRelativeLayout = new RelativeLayout();

				var bannerImage = new Image
				{
					Aspect = Aspect.Fill,
					HeightRequest = 150
				};
				// "image", "adcnttext" and "text" are read from each carousel item, not from the
				// page view model.
				bannerImage.SetBinding(Image.SourceProperty, "image");
				itemRelativeLayout.Children.Add(bannerImage,
					widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

				// The details layout is added to the same RelativeLayout without x or y
				// constraints, so it sits at the origin over the banner. That is why its labels
				// use white text.
				var detailsLayout = new StackLayout
				{
					Padding = new Thickness(10),
					Margin = new Thickness(0, 1, 0, 0),
					VerticalOptions = LayoutOptions.EndAndExpand
				};

				var textLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					Padding = new Thickness(0, 5, 0, 0)
				};

				var countLabel = new Label
				{
					FontSize = 14,
					Style = GetStyle("FontLabelBold"),
					VerticalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					TextColor = Color.White
				};
				countLabel.SetBinding(Label.TextProperty, "adcnttext");
				textLayout.Children.Add(countLabel);

				var descriptionLabel = new Label
				{
					FontSize = 12,
					Style = GetStyle("FontRegular"),
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = Color.White
				};
				descriptionLabel.SetBinding(Label.TextProperty, "text");
				textLayout.Children.Add(descriptionLabel);

				var detailsButton = new Button
				{
					Text = "Check details here",
					TextColor = Color.FromHex("#000F10"),
					BackgroundColor = Color.FromHex("#C3E9FD"),
					BorderColor = Color.FromHex("#C3E9FD"),
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Center
				};
				// The item's own BindingContext is the ad, so the command is taken from
				// MainCarouselView's BindingContext, the page's Home_VM.
				detailsButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.Taphomebtnclick", source: MainCarouselView));
				// The "." path passes the ad item itself as the command parameter, so
				// Taphomebtnclick knows which ad was tapped.
				detailsButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
				textLayout.Children.Add(detailsButton);

				detailsLayout.Children.Add(textLayout);
				itemRelativeLayout.Children.Add(detailsLayout,
					widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

				itemLayout.Children.Add(itemRelativeLayout);
				return itemLayout;
			});
		}

		/// <summary>
		/// Looks in the page resources first, then the application resources. It returns null when
		/// the key is missing or the value is not a Style, which leaves the label on its default
		/// style.
		/// </summary>
		private Style GetStyle(string key)
		{
			object style;
			if (Resources != null && Resources.TryGetValue(key, out style))
				return style as Style;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out style))
				return style as Style;
			return null;
		}
    }
}
