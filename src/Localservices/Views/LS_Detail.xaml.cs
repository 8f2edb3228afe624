using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using VelroMex.Helpers;
using VelroMex.Helpers.StorageHandler;
using VelroMex.Helpers.ToastMessage;
using VelroMex.Interface;
using VelroMex.Localservices.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LS_Detail : ContentPage
    {
        public LSRequestrealm _bindingContext;

        public LS_Detail()
        {
            InitializeComponent();

            // Templates are assigned before any ItemsSource is set, so items are created with the
            // custom layout from the first binding.
            leaftaglist.ItemTemplate = new DataTemplate(CreateLeafTagItem);
            listtag2.ItemTemplate = new DataTemplate(CreateTag2Item);

            _bindingContext = new LSRequestrealm();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the templates are in place, then
        /// replaces the empty model with the passed one.
        /// </summary>
        public LS_Detail(LSRequestrealm bindingContext) :this()
        {
            _bindingContext = bindingContext;

            BindingContext = _bindingContext;

            if (BindingContext is LSRequestrealm)
            {
                var requestmodel = BindingContext as LSRequestrealm;

                // A listing view hides the detail buttons, and every other value, including false,
                // shows them.
                if (requestmodel.LSListingVisibility == true)
                {
                    Detailbtnsvisible.IsVisible = false;
                }
                else
                {
                    Detailbtnsvisible.IsVisible = true;
                }

                listtag2.IsVisible = false;
                leaftaglist.IsVisible = true;
                listdatahistory.IsVisible = false;


                // Status tags are only filled for these three tag groups. For any other group,
                // leaftaglist keeps no items.
                if (VelroMex.Helpers.Constants.LocalServices.taggroups == "New" || VelroMex.Helpers.Constants.LocalServices.taggroups == "Opened" || VelroMex.Helpers.Constants.LocalServices.taggroups == "Unattempted")
                {
                    ObservableCollection<string> requestSource = new ObservableCollection<string>();
                    requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Not Any: Switch off", requestmodel.ContactId));

                    if (VelroMex.Helpers.Constants.LocalServices.taggroups == "New" ||
                        VelroMex.Helpers.Constants.LocalServices.taggroups == "Unattempted")
                    {
                        // In New or Unattempted without CollabData, the list holds only the first
                        // "Not Any: Switch off" entry.
                        if (requestmodel.CollabData?.Value != null)
                        {
                            // Each call flag chooses between a pending entry and a done entry, so
                            // exactly one entry per flag is added.
                            if (requestmodel.CollabData.Value.IsDelearCalled == false)
                                requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("To be called", requestmodel.ContactId));
                            else
                                requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Called by dealer", requestmodel.ContactId));

                            if (requestmodel.CollabData.Value.IsBuyerCalled == false)
                                requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Expecting call from buyer", requestmodel.ContactId));
                            else
                                requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Called by buyer", requestmodel.ContactId));

                            requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Interested", requestmodel.ContactId));
                            requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Yet to respond", requestmodel.ContactId));
                        }

                    }
                    else if (VelroMex.Helpers.Constants.LocalServices.taggroups == "Opened")
                    {
                        requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("To be called", requestmodel.ContactId));
                        requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Called by dealer", requestmodel.ContactId));
                        requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Expecting call from buyer", requestmodel.ContactId));
                        requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Called by buyer", requestmodel.ContactId));
                        requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Interested", requestmodel.ContactId));
                        requestSource.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Yet to respond", requestmodel.ContactId));
                    }


                    ObservableCollection<string> unassignedList = new ObservableCollection<string>();
                    unassignedList.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Not Any: Switch off", requestmodel.ContactId));
                    unassignedList.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Move to new leads", requestmodel.ContactId));
                    unassignedList.Add(DependencyService.Get<ILocalize>().GetLocalizedText("Move to Discussion in progress", requestmodel.ContactId));

                    var taggroup = VelroMex.Helpers.Constants.LocalServices.taggroups;

                    ObservableCollection<string> styleList = new ObservableCollection<string>();
                    // Contains, not equality, is used here. An Unattempted lead marked Unattended
                    // gets the move options instead of the call-status entries.
                    if (taggroup.Contains("Unattempted"))
                        styleList = requestmodel.Unattended == true ? unassignedList : requestSource;
                    else
                        styleList = requestSource;

                    leaftaglist.ItemsSource = styleList;
                }
            }

            /*

            This is for tags corresidn to state and value eg:thumbs down bad lead, Not interested,To budget etc..

            */

            if (DependencyService.Get<INetworkAvailability>().IsNetworkAvailable())
            {
                // The empty collection is bound first so the list has a source while the request
                // runs. A successful fetch swaps in the server list.
                ObservableCollection<LSHistoryModel> infinitedata = new ObservableCollection<LSHistoryModel>();

                listdatahistory.ItemsSource = infinitedata;

                nointernet.IsVisible = false;


                if (BindingContext is LSRequestrealm)
                {
                    var requestmodel = BindingContext as LSRequestrealm;

                    // FetchHistoryLead is async void. The constructor does not wait for it and
                    // keeps building the page while the request is in flight.
                    FetchHistoryLead(infinitedata, requestmodel.LeadqualityId, requestmodel.ContactId);

                    AnalyticsCollection.Analytics_Collection("LSDetailview", "Page", "", "", VelroMex.Helpers.Constants.LocalServices.contactId, this.GetType().Name);

                }

            }
            else
            {
                if (BindingContext is LSRequestrealm)
                {
                    var requestmodel = BindingContext as LSRequestrealm;

                    // Offline, the page shows only rows that an earlier online visit saved for
                    // this contact. If there are none, the history list keeps no source.
                    var Datahistory = VelroMex.Localservices.Helpers.DBHelper.Getleadhistorylistitemsbasedoncontactid(requestmodel.ContactId);

                    if (Datahistory.Count > 0)
                    {
                        ObservableCollection<LSHistoryModel> Listleadmodel = new ObservableCollection<LSHistoryModel>();

                        foreach (var itemhistory in Datahistory)
                        {
                            LSHistoryModel itemmodel = new LSHistoryModel();

                            itemmodel.ActivityId = itemhistory.ActivityId;
                            itemmodel.DateAssigned = itemhistory.Date;
                            // A tag stored as the text "null" is looked up as the "null" key. Any
                            // other tag is localized using its own text as the key.
                            if(itemhistory.Tag == "null")                            itemmodel.Tag = DependencyService.Get<ILocalize>().GetLocalizedText( "null");                            else                            itemmodel.Tag = DependencyService.Get<ILocalize>().GetLocalizedText(itemhistory.Tag);
                            itemmodel.ContactId = itemhistory.ContactId;
                            itemmodel.LeadId = itemhistory.LeadId;
                            itemmodel.LeadQualityId = itemhistory.LeadQualityId;
                            itemmodel.ModifiedBy = itemhistory.ModifiedBy;

                            Listleadmodel.Add(itemmodel);

                        }

                        listdatahistory.ItemsSource = Listleadmodel;
                    }

                    AnalyticsCollection.Analytics_Collection("LSDetailview", "Page", "", "", VelroMex.Helpers.Constants.LocalServices.contactId, this.GetType().Name);

                }
            }

            /*
               Fetching end to end lead infromation as service by providing ContactId..
            */

            FetchBasicInformationbasedonContactlead();


            // This header is built from the passed-in model so something shows straight away. It
            // is added before the fetch above completes, and that fetch clears it once it gets a
            // usable response.
            if (BindingContext is LSRequestrealm)
            {

                var requestmodel = BindingContext as LSRequestrealm;

                /*
                   This lable helps to basic information of the requested lead, such as name, place etc
                */


                Label nametxt = new Label() { Text = requestmodel.Name + "," + requestmodel.LocalityId, LineBreakMode = LineBreakMode.WordWrap, Margin = new Thickness(16, 0), FontSize = 16, FormattedText = new FormattedString() };


                Label servicename = new Label();

                FormattedString fs = new FormattedString();
                fs.Spans.Add(new Span
                {
                    Text = DependencyService.Get<ILocalize>().GetLocalizedText("SERVICE: ", requestmodel.ContactId),
                    FontSize = 14,
                    FontFamily = (string)Application.Current.Resources["FontMedium"],
                    TextColor = ((Color)Application.Current.Resources["DarkGrey"]),
                });
                fs.Spans.Add(new Span
                {
                    Text = requestmodel.Service,
                    FontSize = 14,
                    FontFamily = (string)Application.Current.Resources["FontMedium"],
                    TextColor = !string.IsNullOrEmpty(requestmodel.BuyerplanTag) ? ((Color)Application.Current.Resources["ForestGreenMA"]) : ((Color)Application.Current.Resources["DarkGrey"]),
                });

                servicename.FormattedText = fs;

                detailLayout.Children.Add(nametxt);
                detailLayout.Children.Add(servicename);

            }


            // These labels use _bindingContext rather than BindingContext, so the parameterless
            // constructor localizes them against an empty model's ContactId.
            attempttxt.Text = DependencyService.Get<ILocalize>().GetLocalizedText("Call Attempts", _bindingContext.ContactId);
            basicinfotxt.Text = DependencyService.Get<ILocalize>().GetLocalizedText("Basic Info", _bindingContext.ContactId);
            notestxt.Text = DependencyService.Get<ILocalize>().GetLocalizedText("Notes", _bindingContext.ContactId);
            historytxt.Text = DependencyService.Get<ILocalize>().GetLocalizedText("History", _bindingContext.ContactId);
            tagstxt.Text = DependencyService.Get<ILocalize>().GetLocalizedText("Tags", _bindingContext.ContactId);

            sevicedeliverbtn.Text= DependencyService.Get<ILocalize>().GetLocalizedText("DELIVER SERVICE", _bindingContext.ContactId);
            leadfbBtn.Text = DependencyService.Get<ILocalize>().GetLocalizedText("LeadFeedback3", _bindingContext.ContactId);
        }

        private View CreateLeafTagItem()
        {
            // Each item shows a fixed gray check image and the bound text. The two templates build
            // the same view.
            Image checkboximg = new Image() { Source = "CheckedGray.png", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, HeightRequest = 14, WidthRequest = 14 };

            Label tagtxt = new Label()
            {
                Style = (Style)Application.Current.Resources["FontRegular"],
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#212121")
            };

            tagtxt.SetBinding(Label.TextProperty, new Binding("tag"));

            return new ContentView
            {
                Content = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 0, 0, 5),
                    Children =
                    {
                        checkboximg,
                        tagtxt
                    }
                }
            };
        }

        private View CreateTag2Item()
        {
            Image checkboximg = new Image() { Source = "CheckedGray.png", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, HeightRequest = 14, WidthRequest = 14 };

            Label tagtxt = new Label()
            {
                Style = (Style)Application.Current.Resources["FontRegular"],
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#212121")
            };

            tagtxt.SetBinding(Label.TextProperty, new Binding("tag"));

            return new ContentView
            {
                Content = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 0, 0, 5),
                    Children =
                    {
                        checkboximg,
                        tagtxt
                    }
                }
            };
        }

        /// <summary>
        /// Cached history for the contact is deleted before the request is made, so a failed or
        /// empty response leaves nothing for the offline path to show. Because the method is async
        /// void, callers cannot await it, and it reports failures only through a toast.
        /// </summary>
        private async void FetchHistoryLead(ObservableCollection<LSHistoryModel> infinitedata,string LeadQualityId,string ContactId)
        {
            LSRESTService sREST = new LSRESTService();

            try
            {
                // This uses the global contactId rather than the ContactId parameter, so the rows
                // deleted here are keyed by that global value.
                Helpers.DBHelper.DeleteLSLeadHistoryBasedOnContactId(VelroMex.Helpers.Constants.LocalServices.contactId);

                string leadHistoryURL = string.Format("{0}/headOffice/getLeadHistory/{1}/{2}", VelroMex.Helpers.Constants.AppConstants.LocalserviceBaseURL, LeadQualityId,ContactId);
                Debug.WriteLine(leadHistoryURL);

                string responcestr = await sREST.MakeRequestForGetWithErrorCodes(leadHistoryURL, HttpMethod.Get, "");

                Debug.WriteLine(responcestr);

                if (!string.IsNullOrEmpty(responcestr))
                {

                    leadinformationResponceLS serviceResponce = Newtonsoft.Json.JsonConvert.DeserializeObject<leadinformationResponceLS>(responcestr);

                    // When Success is false, nothing is shown and no toast is raised. The list
                    // keeps whatever source it already had.
                    if (serviceResponce.Success == true)
                    {
                        if (serviceResponce.Leads != null)
                        {
                            if (serviceResponce.Leads.Count > 0)
                            {
                                foreach (var itemhistory in serviceResponce.Leads)
                                {
                                    // Rows are saved one at a time in server order, and each save
                                    // is awaited before the next starts. The result of each save
                                    // is not checked.
                                    var cRMResponse = await Helpers.DBHelper.SaveLSLeadhistorylistItems(itemhistory);

                                }

                                if (serviceResponce.Leads.Count > 0)
                                {
                                    nohistorystack.IsVisible = false;

                                    // The list is bound directly to the server collection, which
                                    // replaces the empty collection bound in the constructor.
                                    listdatahistory.ItemsSource = serviceResponce.Leads;

                                }
                            }
                            else
                                nohistorystack.IsVisible = true;
                        }
                        else
                            nohistorystack.IsVisible = true;


                    }
                }
                else
                {
                    CustomToast.CustomToastMessage(DependencyService.Get<ILocalize>().GetLocalizedText("Having trouble in retriving list contacts. Please try again", ContactId));
                }
            }
            catch (Exception)
            {
                CustomToast.CustomToastMessage(DependencyService.Get<ILocalize>().GetLocalizedText("Having trouble in retriving list contacts. Please try again", ContactId));
            }
        }

        /// <summary>
        /// Fetches the full lead and rebuilds detailLayout from it. This replaces the header the
        /// constructor built from the passed-in model.
        /// </summary>
        private async void FetchBasicInformationbasedonContactlead()
        {
            LSRESTService sREST = new LSRESTService();

            try
            {
                // The lead is looked up by the global contactId, not by the ContactId of the bound
                // model.
                string ContactInfoURL = string.Format("{0}/getlead/{1}", VelroMex.Helpers.Constants.AppConstants.LocalserviceBaseURL, VelroMex.Helpers.Constants.LocalServices.contactId);
                Debug.WriteLine(ContactInfoURL);

                string responcestr = await sREST.MakeRequestForGetWithErrorCodes(ContactInfoURL, HttpMethod.Get, "");

                Debug.WriteLine(responcestr);

                if (!string.IsNullOrEmpty(responcestr))
                {

                    detailresponce serviceResponce = Newtonsoft.Json.JsonConvert.DeserializeObject<detailresponce>(responcestr);

                    // Only this branch reads the contact as leadinformationResponceLS. The else
                    // branch reads it as leadinformationResponce and is the only one that also
                    // draws notes.
                    if (serviceResponce.Success == true)
                    {
                        leadinformationResponceLS serviceinformation = serviceResponce.Contact as leadinformationResponceLS;

                        detailLayout.IsVisible = true;

                        // Clearing here removes the name and service labels the constructor added,
                        // so the layout ends up holding only what this response supplies.
                        detailLayout.Children.Clear();



                        /*
                            This lable helps to basic information of the requested lead, such as name, place etc
                        */
                        Label nametxt = new Label() { Text = serviceinformation.Name + "," + serviceinformation.LocalityId, LineBreakMode = LineBreakMode.WordWrap, Margin = new Thickness(16, 0), FontSize = 16, FormattedText = new FormattedString() };


                        Label servicename = new Label();

                        FormattedString fs = new FormattedString();
                        fs.Spans.Add(new Span
                        {
                            Text = DependencyService.Get<ILocalize>().GetLocalizedText("SERVICE: ", _bindingContext.ContactId),
                            FontSize = 14,
                            FontFamily = (string)Application.Current.Resources["FontMedium"],
                            TextColor = ((Color)Application.Current.Resources["DarkGrey"]),
                        });
                        fs.Spans.Add(new Span
                        {
                            Text = serviceinformation.Service,
                            FontSize = 14,
                            FontFamily = (string)Application.Current.Resources["FontMedium"],
                            TextColor = !string.IsNullOrEmpty(serviceinformation.BuyerplanTag) ? ((Color)Application.Current.Resources["ForestGreenMA"]) : ((Color)Application.Current.Resources["DarkGrey"]),
                        });

                        servicename.FormattedText = fs;

                        Label Servicetxt = new Label()
                        {
                            FontSize = 14,
                            TextColor = ((Color)Application.Current.Resources["DarkGrey"]),
                            FontFamily = (string)Application.Current.Resources["FontRegular"]
                        };


                        // If the count is negative, neither branch runs, and the layout stays
                        // empty after the Clear above.
                        if (serviceinformation.CollabData.Value.CallAttemptLogCount > 0)
                        {
                            callrespimg.Source = "activecallplan.png";

                            // For example, a count of 3 fills {0} and reads "Call button on this
                            // lead was clicked 3 times till date".
                            Servicetxt.Text = string.Format(DependencyService.Get<ILocalize>().GetLocalizedText("Call button on this lead was clicked {0} times till date", _bindingContext.ContactId), serviceinformation.CollabData.Value.CallAttemptLogCount);

                            detailLayout.Children.Add(nametxt);
                            detailLayout.Children.Add(servicename);
                            detailLayout.Children.Add(Servicetxt);

                        }
                        else if (serviceinformation.CollabData.Value.CallAttemptLogCount == 0)
                        {
                            Servicetxt.Text = DependencyService.Get<ILocalize>().GetLocalizedText("No one attempted a call for this lead", _bindingContext.ContactId);

                            detailLayout.Children.Add(nametxt);
                            detailLayout.Children.Add(servicename);
                            detailLayout.Children.Add(Servicetxt);
                        }

                    }
                    else
                    {
                        // This branch runs when Success is not true but the body still parsed. It
                        // draws the same header plus the notes.
                        leadinformationResponce serviceinformation = serviceResponce.Contact as leadinformationResponce;

                        detailLayout.IsVisible = true;

                        detailLayout.Children.Clear();



                        /*
                            This lable helps to basic information of the requested lead, such as name, place etc
                        */
                        Label nametxt = new Label() { Text = serviceinformation.Name + "," + serviceinformation.LocalityId, LineBreakMode = LineBreakMode.WordWrap, Margin = new Thickness(16, 0), FontSize = 16, FormattedText = new FormattedString() };


                        Label servicename = new Label();

                        FormattedString fs = new FormattedString();
                        fs.Spans.Add(new Span
                        {
                            Text = DependencyService.Get<ILocalize>().GetLocalizedText("SERVICE: ", _bindingContext.ContactId),
                            FontSize = 14,
                            FontFamily = (string)Application.Current.Resources["FontMedium"],
                            TextColor = ((Color)Application.Current.Resources["DarkGrey"]),
                        });
                        fs.Spans.Add(new Span
                        {
                            Text = serviceinformation.Service,
                            FontSize = 14,
                            FontFamily = (string)Application.Current.Resources["FontMedium"],
                            TextColor = !string.IsNullOrEmpty(serviceinformation.BuyerplanTag) ? ((Color)Application.Current.Resources["ForestGreenMA"]) : ((Color)Application.Current.Resources["DarkGrey"]),
                        });

                        servicename.FormattedText = fs;



                        Label Servicetxt = new Label()
                        {
                            FontSize = 14,
                            TextColor = ((Color)Application.Current.Resources["DarkGrey"]),
                            FontFamily = (string)Application.Current.Resources["FontRegular"]
                        };


                        if (serviceinformation.CollabData.Value.CallAttemptLogCount > 0)
                        {
                            callrespimg.Source = "activecallplan.png";



                            Servicetxt.Text = string.Format(DependencyService.Get<ILocalize>().GetLocalizedText("Call button on this lead was clicked {0} times till date", _bindingContext.ContactId), serviceinformation.CollabData.Value.CallAttemptLogCount);

                            detailLayout.Children.Add(nametxt);
                            detailLayout.Children.Add(servicename);
                            detailLayout.Children.Add(Servicetxt);

                        }
                        else if (serviceinformation.CollabData.Value.CallAttemptLogCount == 0)
                        {
                            Servicetxt.Text = DependencyService.Get<ILocalize>().GetLocalizedText("No one attempted a call for this lead", _bindingContext.ContactId);

                            detailLayout.Children.Add(nametxt);
                            detailLayout.Children.Add(servicename);
                            detailLayout.Children.Add(Servicetxt);
                        }



                        // If Notes is null, the foreach throws, and the catch below shows the
                        // retrieval toast.
                        foreach (var item in serviceinformation.Notes)
                        {
                            Label notetxtlabel = new Label()
                            {
                                Text = item.linenote,
                                TextColor = item.lineId == "#ml-delarNotes" ? Color.FromHex("#212121") : ((Color)Application.Current.Resources["LightBlueLanlerix"]),
                                FontSize = 14,
                                Margin = new Thickness(0, item != serviceinformation.Notes[0] ? 15 : 0, 0, 0),
                                FontFamily = (string)Application.Current.Resources["FontRegular"]
                            };

                            detailLayout.Children.Add(notetxtlabel);
                        }

                    }
                }
                else
                {
                    CustomToast.CustomToastMessage(DependencyService.Get<ILocalize>().GetLocalizedText("Having trouble in retriving the lead information. Please try again", _bindingContext.ContactId));
                }
            }
            catch (Exception)
            {
                CustomToast.CustomToastMessage(DependencyService.Get<ILocalize>().GetLocalizedText("Having trouble in retriving the lead information. Please try again", _bindingContext.ContactId));
            }
        }

    }
}
