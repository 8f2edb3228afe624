// Tests of lead feedback and service delivered (LeadFeedback_1/2/3, Feedback_VM, Feedback_Deliver,
// Service_Deliver) from a lead's detail and from call rows, on the phone stand-in against the
// replacement backend.
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.Views;
using VelroMex.Phone;
using VelroMex.Server;
using Xamarin.Forms;
using Xunit;

namespace VelroMex.Tests
{
    /// <summary>
    /// Shares the "phone" collection with AccountTests, so these tests do not run in parallel with
    /// them. Each test gets a new instance, so the constructor runs before every test.
    /// </summary>
    [Collection("phone")]
    public class FeedbackTests
    {
        readonly PhoneFixture phone;

        public FeedbackTests(PhoneFixture phone)
        {
            this.phone = phone;
            phone.Reset();
            // The pages keep the last picked date in statics.
            Feedback_Deliver.service_delivered_date = "";
            Service_Deliver.service_delivered_date = "";
        }

        /// <summary>Dana's app with her first listing chosen, the mail tab (resptype) on, and page pushed on top.</summary>
        App Open(Func<Page> page, int resptype = 1)
        {
            // The listing 501 and the user id are set before StartApp, so the pushed page starts
            // with them already in place.
            Commonsettings.Adid = "501";
            Commonsettings.Userguserid = "9001";
            Commonsettings._ls_resptype = resptype;
            var app = phone.StartApp();
            // The factory builds the page only after StartApp has run. The pump then lets its
            // loading finish before the test looks at it.
            app.MainPage.Navigation.PushAsync(page());
            phone.Pump();
            return app;
        }

        /// <summary>
        /// Assert.Null fails with the problem text Screen.Tap returned. Unlike AccountTests, no
        /// rendered screen is added to the failure.
        /// </summary>
        void Tap(string text)
        {
            Assert.Null(Screen.Tap(text));
            phone.Pump();
        }

        void Row(int n, string text = null)
        {
            Assert.Null(Screen.Row(null, n, text));
            phone.Pump();
        }

        /// <summary>Each row's texts of the page's list (named list, else its only one).</summary>
        static string[] Rows(string list = null)
        {
            // Single() fails unless exactly one visible list is on the page, so tests pass a name
            // wherever several lists show, as with listcallhistory.
            var view = list == null ? Visible(Screen.Page).OfType<ListView>().Single() : Screen.Page.FindByName<ListView>(list);
            return Screen.Rows(view).Select(r => string.Join(" | ", Texts(((ViewCell)r.Cell).View))).ToArray();
        }

        static IEnumerable<Element> Visible(Element element)
        {
            // An invisible element is skipped together with everything under it. Returning the
            // element before its children gives the on-screen order.
            if (element is VisualElement visual && !visual.IsVisible) yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var e in Visible(child)) yield return e;
        }

        /// <summary>
        /// Null, empty and whitespace texts are dropped, so blank labels add no empty " | " parts
        /// to a row.
        /// </summary>
        static IEnumerable<string> Texts(Element element) =>
            Visible(element).Select(e => e is Label l ? l.Text : e is Button b ? b.Text : null).Where(t => !string.IsNullOrWhiteSpace(t));

        /// <summary>
        /// Gives the page type names from bottom to top, joined by " &gt; ", such as "Welcomescreen
        /// &gt; FirstLogin &gt; LS_Detail".
        /// </summary>
        string Stack(App app) => string.Join(" > ", app.MainPage.Navigation.NavigationStack.Select(p => p.GetType().Name));

        /// <summary>
        /// Single fails the test if the backend has no lead with this contentid, or more than one.
        /// </summary>
        Lead Lead(int contentid) => phone.Server.Data.leads.Single(l => l.contentid == contentid);

        /// <summary>
        /// The assertions compare this text directly with the stored service and callback dates, so
        /// it must use the same "dd MMM yyyy" form.
        /// </summary>
        static string Day(int days) => DateTime.Today.AddDays(days).ToString("dd MMM yyyy");

        /// <summary>The user picks date (days from today) in the date picker named picker.</summary>
        static void Pick(string picker, int days) => Assert.Null(Screen.Type(picker, DateTime.Today.AddDays(days).ToString("yyyy-MM-dd")));

        // Lead feedback: LeadFeedback_1, LeadFeedback_2, then as the answer leads.

        [Fact]
        public void The_job_is_done_from_a_leads_detail_stores_the_service_date_and_amount()
        {
            var app = Open(() => new LS_Detail("7002", 1));
            Tap("LEAD FEEDBACK");
            // The first page asks whether the customer was reached. Row 1, "spoke with", leads to
            // the four outcomes below.
            Assert.Equal(new[] { "I spoke with the customer", "I could not reach the customer" }, Rows());
            Row(1);
            Assert.Equal(new[] { "The job is done", "The customer did not hire me", "I was asked to call later", "Something else" }, Rows());
            Row(1);
            Assert.IsType<Feedback_Deliver>(phone.Page);

            // An amount below 1 is refused and nothing is sent.
            Assert.Null(Screen.Type("servicedeliveramt", "0.5"));
            Tap("SUBMIT");
            Assert.Equal(0, Lead(7002).feedbackdelivered);
            // Like an amount below 1, a refused amount is shown as the entry's placeholder, and
            // the lead stays without feedback.
            Assert.Equal("Enter service amount", ((Entry)phone.Page.FindByName("servicedeliveramt")).Placeholder);
            // So is text that is no plain number.
            Assert.Null(Screen.Type("servicedeliveramt", "1.2.3"));
            Tap("SUBMIT");
            Assert.Equal(0, Lead(7002).feedbackdelivered);

            Pick("ServiceDeliveredDate", -2);
            Assert.Null(Screen.Type("servicedeliveramt", "250"));
            Tap("SUBMIT");
            // Finishing the job sets all three flags to 1 and stores the picked date, two days
            // back, with the amount 250.
            Assert.Equal((1, 1, 1, Day(-2), 250.0), (Lead(7002).feedbackdelivered, Lead(7002).servicedelivered, Lead(7002).completedflag, Lead(7002).servicedate, Lead(7002).serviceamount));
            Assert.False(Acr.UserDialogs.UserDialogs.Instance.IsLoading);
            // The three feedback pages are gone; LS_Detail does not reload when it shows again, so
            // the given feedback shows when the lead is opened anew.
            Assert.Equal("Welcomescreen > FirstLogin > LS_Detail", Stack(app));
            app.MainPage.Navigation.PushAsync(new LS_Detail("7002", 1));
            phone.Pump();
            var screen = Screen.Render();
            Assert.Contains("Service delivered date (" + Day(-2) + ") and amount( $250)", screen);
            Assert.DoesNotContain("LEAD FEEDBACK", screen);
            Assert.DoesNotContain("DELIVER SERVICE", screen);
        }

        [Fact]
        public void Not_hired_from_a_responses_detail_asks_why_on_a_third_page_and_records_the_reason()
        {
            var app = Open(() => new ResponseDetail("501", "7003", "-1", "1"));
            Tap("Lead feedback");
            Row(1);
            // Row 2, "did not hire me", opens a third page of reasons instead of finishing.
            Row(2);
            Assert.IsType<LeadFeedback_3>(phone.Page);
            Assert.Equal(new[] { "My price was too high", "The customer hired someone else", "The customer no longer needs the service" }, Rows());
            Row(2);
            // The chosen reason's text is stored as the lead's feedback.
            Assert.Equal((1, "The customer hired someone else"), (Lead(7003).feedbackdelivered, Lead(7003).feedback));
            Assert.Equal("Welcomescreen > FirstLogin > ResponseDetail", Stack(app));

            app.MainPage.Navigation.PushAsync(new ResponseDetail("501", "7003", "-1", "1"));
            phone.Pump();
            Assert.Contains("The customer hired someone else", Screen.Render());
            // A freshly opened detail shows the stored reason and hides the Lead feedback button.
            Assert.False(phone.Page.FindByName<Button>("leadfbBtn").IsVisible);
        }

        [Fact]
        public void A_failed_request_hides_the_loading_and_keeps_the_page()
        {
            Open(() => new ResponseDetail("501", "7003", "-1", "1"));
            // Only the request made while LeadFeedback_1 opens fails. The page still opens and the
            // loading is hidden.
            phone.ServerDown(() => Tap("Lead feedback"));
            Assert.IsType<LeadFeedback_1>(phone.Page);
            Assert.False(Acr.UserDialogs.UserDialogs.Instance.IsLoading);

            Screen.Back();
            phone.Pump();
            Tap("Lead feedback");
            Row(1);
            Row(2);
            // A failure on the final choice keeps the third page open and stores nothing.
            phone.ServerDown(() => Row(2));
            Assert.IsType<LeadFeedback_3>(phone.Page);
            Assert.False(Acr.UserDialogs.UserDialogs.Instance.IsLoading);
            Assert.Equal(0, Lead(7003).feedbackdelivered);
        }

        [Fact]
        public void Something_else_needs_the_users_own_words()
        {
            Open(() => new ResponseDetail("501", "7003", "-1", "1"));
            Tap("Lead feedback");
            Row(1);
            // Row 4, "Something else", opens Feedback_Deliver with a text box (sharetext).
            // Submitting it empty is refused with a toast.
            Row(4);
            Tap("SUBMIT");
            Assert.Contains("[toast] Enter your text", Screen.Render());
            Assert.IsType<Feedback_Deliver>(phone.Page);

            Assert.Null(Screen.Type("sharetext", "Will visit after the holidays"));
            Tap("SUBMIT");
            Assert.Equal((1, "Will visit after the holidays"), (Lead(7003).feedbackdelivered, Lead(7003).feedback));
            // After saving, the feedback pages are gone and the response detail shows again.
            Assert.IsType<ResponseDetail>(phone.Page);
        }

        [Fact]
        public void Call_later_from_a_call_row_stores_the_date_and_time_and_the_list_reloads()
        {
            var app = Open(() => new Callresponses("501", "", 0, new Filtersinfo()), 0);
            // The text picks the Lead feedback button inside row 1, which is lead 7002, rather
            // than the row itself.
            Row(1, "Lead feedback");
            Row(1);
            // Row 3, "call later", shows the date and time fields (calllaterstack) on the next
            // page.
            Row(3);
            Assert.True(phone.Page.FindByName<StackLayout>("calllaterstack").IsVisible);
            Pick("calllaterDate", 2);
            Assert.Null(Screen.Type("time", "14:30"));
            Tap("SUBMIT");
            // The callback is stored as the picked date followed by the time with seconds, e.g.
            // Day(2) + " 14:30:00".
            Assert.Equal((1, "I was asked to call later", Day(2) + " 14:30:00"), (Lead(7002).feedbackdelivered, Lead(7002).feedback, Lead(7002).callbackdate));
            // Callresponses builds its list again when it shows: the row has no feedback buttons now.
            Assert.Equal("Welcomescreen > FirstLogin > Callresponses", Stack(app));
            Assert.DoesNotContain("Lead feedback", Rows("listcallhistory")[0]);
            Assert.Contains("Lead feedback", Rows("listcallhistory")[1]);
        }

        [Fact]
        public void Call_later_with_the_date_left_as_is_after_a_date_was_picked_on_the_job_done_page_stores_today()
        {
            Open(() => new Callresponses("501", "", 0, new Filtersinfo()), 0);
            Row(1, "Lead feedback");
            Row(1);
            // Row 1 twice reaches the job-done page, where a date is picked before going back.
            // Choosing "call later" then, with no date of its own, must store today rather than
            // that earlier date.
            Row(1);
            Pick("ServiceDeliveredDate", -2);
            Screen.Back();
            phone.Pump();
            Row(3);
            Assert.Null(Screen.Type("time", "14:30"));
            Tap("SUBMIT");
            Assert.Equal(Day(0) + " 14:30:00", Lead(7002).callbackdate);
        }

        [Fact]
        public void Not_reached_from_a_call_history_ends_after_the_second_page_with_advice()
        {
            var app = Open(() => new Callresponses("501", "", 0, new Filtersinfo()), 0);
            // View history opens CallHistory, whose feedback buttons (stackfeed) show while the
            // lead has no feedback.
            Row(1, "View history");
            Assert.True(phone.Page.FindByName<StackLayout>("stackfeed").IsVisible);
            Tap("Lead feedback");
            Row(2);
            // After "could not reach" the second page offers one answer. Picking it stores the
            // feedback and shows advice at once, with no third page.
            Assert.Equal(new[] { "The customer did not answer" }, Rows());
            Row(1);
            Assert.Equal((1, "The customer did not answer"), (Lead(7002).feedbackdelivered, Lead(7002).feedback));
            Assert.Contains("[alert] Typically successful business try to call the lead 2 or 3 times to convert", Screen.Render());
            // CallHistory builds its view model again when it shows: the feedback buttons are hidden.
            Assert.Equal("Welcomescreen > FirstLogin > Callresponses > CallHistory", Stack(app));
            Assert.False(phone.Page.FindByName<StackLayout>("stackfeed").IsVisible);
        }

        // Service delivered: the Service_Deliver popup.

        [Fact]
        public void Service_delivered_from_a_responses_detail_sends_the_date_and_amount_and_closes()
        {
            var app = Open(() => new ResponseDetail("501", "7003", "-1", "1"));
            Tap("Service delivered");
            Assert.IsType<Service_Deliver>(PopupNavigation.Instance.PopupStack.Single());
            // Both "0" and "12a" are refused: nothing is stored and the popup stays open.
            Assert.Null(Screen.Type("servicedeliveramt", "0"));
            Tap("SUBMIT");
            Assert.Equal(0, Lead(7003).servicedelivered);
            Assert.Single(PopupNavigation.Instance.PopupStack);
            Assert.Null(Screen.Type("servicedeliveramt", "12a"));
            Tap("SUBMIT");
            Assert.Equal(0, Lead(7003).servicedelivered);
            Assert.Single(PopupNavigation.Instance.PopupStack);

            Pick("ServiceDeliveredDate", -1);
            Assert.Null(Screen.Type("servicedeliveramt", "90"));
            Tap("SUBMIT");
            // The picked date, one day back, and the amount 90 are stored, and the popup closes.
            Assert.Equal((1, Day(-1), 90.0), (Lead(7003).servicedelivered, Lead(7003).servicedate, Lead(7003).serviceamount));
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            // Mail responses (type 1): only the popup closes.
            Assert.Equal("Welcomescreen > FirstLogin > ResponseDetail", Stack(app));
        }

        [Fact]
        public void Service_delivered_from_a_call_leads_detail_with_no_date_picked_sends_today_and_opens_the_response()
        {
            var app = Open(() => new LS_Detail("7005", 2), 2);
            // A date picked in a popup that was cancelled is not sent by the next one.
            Tap("DELIVER SERVICE");
            // The date picked before CANCEL is not sent by the popup opened next. With no date or
            // amount given, today and 0 are stored.
            Pick("ServiceDeliveredDate", -3);
            Tap("CANCEL");
            Tap("DELIVER SERVICE");
            Tap("SUBMIT");
            Assert.Equal((1, Day(0), 0.0), (Lead(7005).servicedelivered, Lead(7005).servicedate, Lead(7005).serviceamount));
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            // For this lead the backend then pushes ResponseDetail, which shows today's date and
            // hides its deliver button.
            Assert.Equal("Welcomescreen > FirstLogin > LS_Detail > ResponseDetail", Stack(app));
            Assert.Equal(Day(0), phone.Page.FindByName<Label>("lblservdate").Text);
            Assert.False(phone.Page.FindByName<Button>("sevicedeliverbtn").IsVisible);
        }

        [Fact]
        public void Service_delivered_from_a_call_row_sends_the_call_and_opens_the_call_responses_again()
        {
            var app = Open(() => new Callresponses("501", "", 0, new Filtersinfo()), 0);
            // The Service delivered button in row 2 belongs to lead 7003. It is submitted with no
            // date or amount entered.
            Row(2, "Service delivered");
            Tap("SUBMIT");
            Assert.Equal((1, 1), (Lead(7003).servicedelivered, Lead(7003).completedflag));
            // A second Callresponses is pushed on top of the first, and its row 2 no longer offers
            // Service delivered.
            Assert.Equal("Welcomescreen > FirstLogin > Callresponses > Callresponses", Stack(app));
            Assert.DoesNotContain("Service delivered", Rows("listcallhistory")[1]);
        }
    }
}
