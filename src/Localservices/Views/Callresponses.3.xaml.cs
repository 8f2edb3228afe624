using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Extensions;
using VelroMex.Localservices.Model;
using VelroMex.Localservices.Popups.pages;
using VelroMex.Localservices.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static VelroMex.Helpers.AppConstants;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Callresponses : ContentPage
    {
        /// <summary>
        /// Page showing one lead's calls. The code-behind wires popup and profile messages to the
        /// bound ChatResponsemodel, and builds the call rows on demand.
        /// </summary>
        public Callresponses()
        {
            InitializeComponent();
        }
        /// <summary>
        /// True only until the first OnAppearing. While true, message handlers ignore messages and
        /// binding-context changes rebuild the row template. After the first appearance it stays
        /// false, which switches both of those behaviours.
        /// </summary>
        bool change = true;
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscriptions are made on the first appearance only. Later appearances just reload
            // the notes list.
            if (change)
            {
                try
                {
                    // Cleared before subscribing, so every handler below sees change == false and
                    // acts on messages from this point on.
                    change = false;
                    // The sender type is Callresponses, so only messages sent with a Callresponses
                    // instance as sender reach these handlers.
                    MessagingCenter.Instance.Subscribe<Callresponses, string>(this, "OpenProfile", (async (s, id) =>
                    {
                        if (!change)
                        {
                            // IsBusy stops a second OpenProfile message from stacking another
                            // profile popup while one is still being pushed.
                            if (!IsBusy)
                            {
                                IsBusy = true;
                                await App.NavigationPage.PushPopupAsync(new ProfileInfoPopup(this, id));
                                // Refreshes the lead details once the popup has been pushed,
                                // without appending note view changes (flag false).
                                chetdetails(id, false);
                                IsBusy = false;
                            }
                        }

                    }));

                    // Runs when the profile popup closes. A result with a value means the lead was
                    // completed from the popup.
                    MessagingCenter.Instance.Subscribe<Callresponses, PopupCloseResultModel>(this, "ProfileInfoPopup", (s, closeResult) =>
                    {

                        if (!change)
                        {
                            // Uses a plain cast, so chat is null if the binding context is not a
                            // ChatResponsemodel. The LeadFeedBack handler checks the type with a
                            // pattern instead.
                            ChatResponsemodel chat = this.BindingContext as ChatResponsemodel;
                            // Status 0 skips the details refresh, but a close result is still
                            // applied.
                            if (chat.Status != 0)
                            {
                                chetdetails(chat.Id, true);
                            }
                            if (closeResult.HasValue)
                                Assignshowmarkcompleted(closeResult);
                        }
                    });

                    // This message name is subscribed twice, once with a string and once with a
                    // LeadManageModel. MessagingCenter keys subscriptions by name and argument
                    // type, so each sender reaches only the matching handler.
                    MessagingCenter.Instance.Subscribe<Callresponses, string>(this, "UpdateTaskProfileRequest", (s, id) =>
                    {

                        if (!change)
                        {
                            chetdetails(id, true);
                            Shownoteview();
                        }
                    });

                    // Unlike ProfileInfoPopup, the close result is applied only when Status is
                    // non-zero.
                    MessagingCenter.Instance.Subscribe<Callresponses, PopupCloseResultModel>(this, "LeadFeedBack", (s, closeResult) =>
                    {
                        if (!change)
                        {
                            if (this.BindingContext is ChatResponsemodel chat)
                            {
                                if (chat.Status != 0)
                                {
                                    chetdetails(chat.Id, true);
                                    if (closeResult.HasValue)
                                        Assignshowmarkcompleted(closeResult);
                                }
                            }
                        }
                    });

                    // Appends the note locally instead of reloading from the server. The timestamp
                    // is the device's local time, not a server value.
                    MessagingCenter.Instance.Subscribe<Callresponses, Newnotes>(this, "AppendNewNote", (s, args) =>
                    {
                        if (this.BindingContext is ChatResponsemodel chat)
                        {
                            var newnotepopup = new Model.Newnotes();

                            newnotepopup.CreatedOn = DateTime.Now;
                            newnotepopup.Notes = args.Notes;
                            // Popping the popup must run on the UI thread. It is queued, so the
                            // note below is added before the popup actually closes.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await App.Current.MainPage.Navigation.PopPopupAsync();
                            });

                            ((NotesViewModel)notesview.BindingContext).Notesmodel.Add(newnotepopup);
                        }
                    });


                    // Unlike the string overload above, this handler does not check change, and it
                    // refreshes with flag false.
                    MessagingCenter.Instance.Subscribe<Callresponses, LeadManageModel>(this, "UpdateTaskProfileRequest", (s, id) =>
                    {
                        chetdetails(id.Id, false);
                        Shownoteview();
                    });

                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error --->> " + ex.Message);
                }
            }
            else
            {
                // On every appearance after the first, the notes list is loaded if it has no items
                // source yet.
                refreshitemvisiable();
            }
        }

        /// <summary>
        /// Marks the lead as done from a popup close result and copies the next follow-up reason
        /// and date into the model. The model changes are queued on the UI thread.
        /// </summary>
        private void Assignshowmarkcompleted(PopupCloseResultModel closeResult)
        {
            if (this.BindingContext is ChatResponsemodel chat)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Same reference as chat. It is kept so the context can be reassigned after
                    // clearing.
                    var tempchatwindow = chat;
                    chat.updatestatusid=(int)LsLeadStatus.tDone;
                    chat.Isreadtask = false;
                    chat.updatestatus =(int)LsLeadStatus.tDone;
                    chat.updatestatusname = closeResult._popupResult.NextFollowupReason;
                    chat.Followupdate = CommonUtils.Lstimestring(closeResult._popupResult.NextFollowupDate);
                    chat.lasttask =(int) LsLeadStatus.tDone;
                    chat.lastupdatestatusname = closeResult._popupResult.NextFollowupReason;


                    // Setting null and then the same instance forces every binding to re-read the
                    // changed properties. Because change is false by now, OnBindingContextChanged
                    // does not rebuild the template on either assignment. This matters because
                    // Reloaddatatemplate would dereference the null context.
                    BindingContext = null;
                    BindingContext = tempchatwindow;
                    Shownoteview();
                });
            }
        }

        /// <summary>
        /// Unsubscription only runs while change is still true.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (change)
            {
                try
                {
                    MessagingCenter.Instance.Unsubscribe<Callresponses, string>(this, "OpenProfile");
                    MessagingCenter.Instance.Unsubscribe<Callresponses, PopupCloseResultModel>(this, "ProfileInfoPopup");
                    MessagingCenter.Instance.Unsubscribe<Callresponses, PopupCloseResultModel>(this, "LeadFeedBack");
                    MessagingCenter.Instance.Unsubscribe<Callresponses, Newnotes>(this, "AppendNewNote");
                    MessagingCenter.Instance.Unsubscribe<Callresponses, string>(this, "UpdateTaskProfileRequest");
                    MessagingCenter.Instance.Unsubscribe<Callresponses, LeadManageModel>(this, "UpdateTaskProfileRequest");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error --->> " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The template is chosen only before the first appearance, when the context is first
        /// bound.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (change) { Reloaddatatemplate(); BackgroundColor = Color.FromHex("#FFFFFF"); }
        }

        /// <summary>
        /// Picks the row template by category name, comparing without case. A null CategoryName
        /// falls to the Sa template. Content is filled once and never replaced, so a later category
        /// change keeps the first template.
        /// </summary>
        private  void Reloaddatatemplate()
        {
            ChatResponsemodel chat = this.BindingContext as ChatResponsemodel;
            if (chat.CategoryName?.ToLower() == Localservices.CategoryUsNry.ToLower())
            {
                if (loadTemplate.Content == null)
                {
                    var kids = new LoadDataTemplateLazyUsNry().LoadDataTemplate();
                    loadTemplate.Content = kids as Xamarin.Forms.View;
                }
            }
            else
            {
                if (loadTemplate.Content == null)
                {
                    var kids = new LoadDataTemplateLazySa().LoadDataTemplate();
                    loadTemplate.Content = kids as Xamarin.Forms.View;
                }
            }
        }

        /// <summary>
        /// id holds the caller last texted during the current tap. calling blocks re-entry while a
        /// tap is in progress.
        /// </summary>
        string id = "";
        bool calling = false;
        private async void Smscallimage_Tapped(object sender, EventArgs e)
        {
            try
            {

                if (!change)
                    if (!calling)
                    {
                        calling = true;
                        // The half-second delay runs with calling already set, so repeated taps
                        // during it are dropped.
                        await Task.Delay(500);
                        if (this.BindingContext is ChatResponsemodel chat)
                        {
                            if (chat.CallerName != null)
                            {
                                // "Unknown" is a caller name that is never texted. An id matching
                                // the last caller is skipped as well.
                                if (chat.CallerName != id && chat.CallerName != "Unknown")
                                {
                                    id = chat.CallerName;
                                    using (var client=new Refitservice.ApiBinding())
                                    {
                                        var items = await client.RestService.GetUserstatusAsync(chat.Id);
                                        if (items.Status)
                                        {
                                            if (Device.RuntimePlatform == Device.iOS)
                                                Device.OpenUri(new Uri($"sms://{chat.CallerName}"));
                                            else
                                                Device.OpenUri(new Uri($"smsto://{chat.CallerName}"));
                                        }
                                    }
                                }
                                // change is always false here, so id is always cleared and the
                                // same caller can be texted on the next tap.
                                if (!change) id = "";
                                // Details are refreshed even when no SMS was opened.
                                chetdetails(chat.Id, false);
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SmscallImageTapped View --> " + ex.ToString());
            }

            // Placed after the catch, so the guard is released whether the tap succeeded or threw.
            calling = false;
        }
        protected override void OnParentSet()
        {
            base.OnParentSet();
        }

        /// <summary>
        /// Fills the notes list once from the server, only while it has no items source. A null
        /// Notes result leaves the list empty, so the next appearance tries again.
        /// </summary>
        private void  refreshitemvisiable()
        {
            try
            {
                if (listnotes.ItemsSource == null)
                {
                    if (BindingContext is ChatResponsemodel chat)
                    {
                        using (var client=new Refitservice.ApiBinding())
                        {
                            // The call is not awaited. Reading Result blocks the calling thread
                            // until the request finishes, and any failure surfaces as an exception
                            // caught below.
                            var items =  client.RestService.GetUserstatusAsync(chat.Id);
                            if (items.Result.Notes != null)
                            {
                                listnotes.ItemsSource = items.Result.Notes;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("refreshitemvisiable View --> " + ex.ToString());
            }
        }

        /// <summary>
        /// Builds one call-history row in code. Row commands are bound to the list's
        /// BindingContext, while each row's own binding context is its call item.
        /// </summary>
        private sealed class CallHistoryCellTemplate
        {
            readonly ListView listcallhistory;

            public CallHistoryCellTemplate(ListView listcallhistory)
            {
                this.listcallhistory = listcallhistory;
            }

            /// <summary>
            /// Walks from the list up through its parents for the nearest resource with this key,
            /// then falls back to application resources. A key missing everywhere makes the
            /// application indexer throw. A non-Style value under the key makes the cast throw.
            /// </summary>
            Style FindStyle(string key)
            {
                for (Element element = listcallhistory; element != null; element = element.Parent)
                {
                    if (element is VisualElement visual && visual.Resources.TryGetValue(key, out object value))
                        return (Style)value;
                }
                return (Style)Application.Current.Resources[key];
            }

            TapGestureRecognizer CreateTap(string commandpath)
            {
                var tap = new TapGestureRecognizer();
                // The command path is resolved against the ListView, so "BindingContext.X" reaches
                // the page-level command rather than one on the row item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandpath, source: listcallhistory));
                // "." passes the row's whole item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            internal object LoadDataTemplate()
            {
                var callattempted = new Label
                {
                    Text = "Call attempted",
                    FontSize = 11,
                    TextColor = Color.FromHex("#FFFFFF"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };

                var callattemptedstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(10, 3, 10, 3)
                };
                callattemptedstack.Children.Add(callattempted);

                var callattemptedframe = new Frame
                {
                    BackgroundColor = Color.FromHex("#F8AC59"),
                    Margin = new Thickness(10, 10, 0, 0),
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Start,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Start,
                    Content = callattemptedstack
                };

                var callername = new Label
                {
                    FontSize = 16,
                    Style = FindStyle("FontBold"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.FromHex("#212121"),
                    Margin = new Thickness(10, 5, 10, 0)
                };
                callername.SetBinding(Label.TextProperty, "callername");

                var postedago = new Label
                {
                    FontSize = 12,
                    TextColor = Color.FromHex("#666666"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                postedago.SetBinding(Label.TextProperty, "postedago");

                var callerstack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                callerstack.Children.Add(callername);
                callerstack.Children.Add(postedago);

                var headerleft = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                headerleft.Children.Add(callattemptedframe);
                headerleft.Children.Add(callerstack);

                var newnoteimage = new Image
                {
                    Source = "NoteBlue01.png",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 28,
                    WidthRequest = 28
                };

                var newnotestack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 5, 10, 0)
                };
                newnotestack.GestureRecognizers.Add(CreateTap("BindingContext.Tapnewnote"));
                newnotestack.Children.Add(newnoteimage);

                var header = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal
                };
                header.Children.Add(headerleft);
                header.Children.Add(newnotestack);

                var headerline = new BoxView
                {
                    BackgroundColor = Color.FromHex("#E7EAEC"),
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };

                var cityimage = new Image
                {
                    Source = "placeholder.png",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 22,
                    WidthRequest = 22
                };

                var callercity = new Label
                {
                    FontSize = 13,
                    TextColor = Color.FromHex("#333333"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                callercity.SetBinding(Label.TextProperty, "callercity");

                var citystack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                citystack.Children.Add(cityimage);
                citystack.Children.Add(callercity);

                var phoneimage = new Image
                {
                    Source = "PhoneGrey.png",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 22,
                    WidthRequest = 22
                };

                var callernumber = new Label
                {
                    FontSize = 14,
                    TextColor = Color.FromHex("#3492FD"),
                    Style = FindStyle("FontBold"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                callernumber.SetBinding(Label.TextProperty, "callernumber");

                var numberstack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                numberstack.GestureRecognizers.Add(CreateTap("BindingContext.TapMakeusercall"));
                numberstack.Children.Add(phoneimage);
                numberstack.Children.Add(callernumber);

                var callimage = new Image
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 18,
                    WidthRequest = 18
                };
                callimage.SetBinding(Image.SourceProperty, "callimg");

                var callflowtype = new Label
                {
                    FontSize = 11,
                    TextColor = Color.FromHex("#333333"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                callflowtype.SetBinding(Label.TextProperty, "callflowtypetxt");

                var callflowstack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                callflowstack.Children.Add(callimage);
                callflowstack.Children.Add(callflowtype);

                var clockimage = new Image
                {
                    Source = "clock.png",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 20,
                    WidthRequest = 20
                };

                var callcreatedate = new Label
                {
                    FontSize = 11,
                    TextColor = Color.FromHex("#333333"),
                    Style = FindStyle("FontRegular"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                callcreatedate.SetBinding(Label.TextProperty, "callcreatedate");

                var callcreatestack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End
                };
                callcreatestack.Children.Add(clockimage);
                callcreatestack.Children.Add(callcreatedate);

                var callinfostack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(20, 10, 20, 10)
                };
                callinfostack.Children.Add(callflowstack);
                callinfostack.Children.Add(callcreatestack);

                var audioview = new WebView
                {
                    HeightRequest = 80,
                    WidthRequest = 600
                };
                audioview.SetBinding(WebView.SourceProperty, "audiosource");

                var audiostack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, -15, 0, 0)
                };
                audiostack.Children.Add(audioview);

                var callstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 10, 0, 5)
                };
                callstack.Children.Add(callinfostack);
                callstack.Children.Add(audiostack);

                var viewhistory = new Label
                {
                    Text = "View history",
                    FontSize = 13,
                    TextColor = Color.FromHex("#3492FD"),
                    Style = FindStyle("FontBold"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };

                var historystack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                historystack.GestureRecognizers.Add(CreateTap("BindingContext.TapHistory"));
                historystack.Children.Add(viewhistory);

                var detailstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10)
                };
                detailstack.Children.Add(citystack);
                detailstack.Children.Add(numberstack);
                detailstack.Children.Add(callstack);
                detailstack.Children.Add(historystack);

                var detailline = new BoxView
                {
                    BackgroundColor = Color.FromHex("#E7EAEC"),
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };

                var leadfeedback = new Button
                {
                    Text = "Lead feedback",
                    TextColor = Color.FromHex("#666666"),
                    BackgroundColor = Color.FromHex("#FFFFFF"),
                    BorderColor = Color.FromHex("#E8E8E8"),
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 13,
                    Style = FindStyle("FontRegular")
                };
                // Same pattern as CreateTap. The command comes from the list context, the
                // parameter is the row item.
                leadfeedback.SetBinding(Button.CommandProperty, new Binding("BindingContext.Tapleadfeedback", source: listcallhistory));
                leadfeedback.SetBinding(Button.CommandParameterProperty, new Binding("."));

                var servicedelivered = new Button
                {
                    Text = "Service delivered",
                    TextColor = Color.FromHex("#FFFFFF"),
                    BackgroundColor = Color.FromHex("#03A497"),
                    BorderColor = Color.FromHex("#03A497"),
                    BorderWidth = 1,
                    BorderRadius = 4,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 13,
                    Style = FindStyle("FontRegular")
                };
                servicedelivered.SetBinding(Button.CommandProperty, new Binding("BindingContext.Tapservicedeliver", source: listcallhistory));
                servicedelivered.SetBinding(Button.CommandParameterProperty, new Binding("."));

                var buttonstack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                buttonstack.Children.Add(leadfeedback);
                buttonstack.Children.Add(servicedelivered);

                var stackfeedback = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#F5F5F5"),
                    Padding = new Thickness(10),
                    Margin = new Thickness(1, -5, 1, 0)
                };
                // The feedback and service-delivered buttons show only when the item's isfeedback
                // is true.
                stackfeedback.SetBinding(VisualElement.IsVisibleProperty, "isfeedback");
                stackfeedback.Children.Add(buttonstack);

                var bodystack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };
                bodystack.Children.Add(detailstack);
                bodystack.Children.Add(detailline);
                bodystack.Children.Add(stackfeedback);

                // A 10-unit band separating rows. It is pulled up 5 units to meet the feedback
                // strip, whose own top margin is also -5.
                var separator = new BoxView
                {
                    BackgroundColor = Color.FromHex("#ECF2F4"),
                    HeightRequest = 10,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, -5, 0, 0)
                };

                var contentstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, -5),
                    Padding = new Thickness(0)
                };
                contentstack.Children.Add(header);
                contentstack.Children.Add(headerline);
                contentstack.Children.Add(bodystack);
                contentstack.Children.Add(separator);

                var rootstack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.White,
                    Margin = new Thickness(5, 0, 5, 0),
                    Padding = new Thickness(0, 20, 0, 0)
                };
                rootstack.Children.Add(contentstack);

                // A new ViewCell is built on each call, so each row gets its own view tree with
                // freshly resolved styles.
                return new ViewCell { View = rootstack };
            }
        }
    }
}
