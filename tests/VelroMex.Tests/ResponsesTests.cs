// Tests of in-progress leads, a response's detail, notes, quotes, calls and push notifications
// (Mailresponses, ResponseDetail, Addnewnotes, HistorySendquote, Callresponses, CallHistory, App).
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Plugin.FirebasePushNotification;
using Plugin.Messaging;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using VelroMex.Localservices.Views;
using VelroMex.Phone;
using Xamarin.Forms;
using Xunit;

namespace VelroMex.Tests
{
    /// <summary>
    /// Joins the "phone" collection, so xUnit hands this class the same PhoneFixture that every
    /// other class in the collection shares: one server, one platform and one settings file for all
    /// of them.
    /// </summary>
    [Collection("phone")]
    public class ResponsesTests
    {
        /// <summary>
        /// Anything a test changes in phone.Server.Data stays changed until the next Reset, which
        /// the constructor runs.
        /// </summary>
        readonly PhoneFixture phone;

        public ResponsesTests(PhoneFixture phone)
        {
            this.phone = phone;
            // xUnit builds a new instance of the class for each test method, so this Reset runs
            // before every test.
            phone.Reset();
        }

        /// <summary>Dana's app, started signed out, with her first listing chosen and page pushed on top.</summary>
        App Open(Func<Page> page)
        {
            // Both ids are set before StartApp, so the app starts with them in place; Tile copies
            // the same two values into the filter it builds.
            Commonsettings.Adid = "501";
            Commonsettings.Userguserid = "9001";
            // StartApp launches a new App each time, so a test that calls Open twice gets a new
            // navigation root.
            var app = phone.StartApp();
            // The page factory runs only after the app has started and is idle. A test can
            // therefore stop the server inside it, and only the pushed page's own load fails, not
            // the start-up requests.
            app.MainPage.Navigation.PushAsync(page());
            phone.Pump();
            // Returned so a test can reach the navigation stack, as the notification test does.
            return app;
        }

        /// <summary>The filter Home's tiles hand on (flag null: "Leads sent").</summary>
        static Filtersinfo Tile(string flag = null, string bookmarked = "-1") => new Filtersinfo
        {
            fromdate = "01/01/2014",
            todate = DateTime.Now.ToString("MM/dd/yyyy"),
            bookmarked = bookmarked,
            pageno = "1",
            flag = flag,
            adid = Commonsettings.Adid,
            guserid = Commonsettings.Userguserid,
        };

        /// <summary>The loads behind the notes, history and calls tabs wait 2 s first.</summary>
        void Wait()
        {
            // 2300 ms is the 2 s delay plus a 300 ms margin; Pump then drains the requests the
            // delayed load started.
            phone.Platform.Loop.RunFor(2300);
            phone.Pump();
        }

        /// <summary>The user scrolls list to its end: the renderer shows its last row.</summary>
        void Scroll(string list)
        {
            var view = phone.Page.FindByName<ListView>(list);
            // Showing the last row is what triggers paging: the list asks for its next page when
            // that row appears.
            view.SendCellAppearing(Screen.Rows(view).Last().Cell);
            phone.Pump();
        }

        /// <summary>
        /// Each row becomes one string: its visible label texts, in layout order, joined with " |
        /// ". Labels reading A, B and C give "A | B | C", so Split(" | ")[1] is the second label.
        /// </summary>
        static List<string> Rows(string list) =>
            Screen.Rows(Screen.Page.FindByName<ListView>(list)).Select(r => string.Join(" | ", Lines(((ViewCell)r.Cell).View))).ToList();

        static IEnumerable<string> Lines(Element element)
        {
            // A hidden element stops the walk for its whole subtree, so labels inside a hidden
            // layout are left out as well.
            if (element is VisualElement visual && !visual.IsVisible) yield break;
            // Blank or whitespace-only labels add nothing; the other labels are trimmed.
            if (element is Label label && !string.IsNullOrWhiteSpace(label.Text)) yield return label.Text.Trim();
            // Depth-first over LogicalChildren, so the text order follows the layout tree.
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var line in Lines(child)) yield return line;
        }

        /// <summary>
        /// Reset calls the same TakeLog to clear what an earlier test left, so this sees only this
        /// test's toasts and alerts.
        /// </summary>
        static List<string> Log() => UserDialogs.Instance.TakeLog();

        [Fact]
        public void In_progress_lists_the_leads_pages_on_scroll_and_a_row_opens_its_detail()
        {
            // The first page fails (the server stops once the app has started): the loading goes.
            try { Open(() => { phone.Server.Stop(); return new Mailresponses(Tile()); }); }
            finally { phone.Server.Start(phone.Url); }
            // The failed first page must not leave the loading indicator showing.
            Assert.False(UserDialogs.Instance.IsLoading);

            // A fresh app with the server up, so this time the first page loads.
            Open(() => new Mailresponses(Tile()));
            // Index 1 is each row's second label, the customer name; the first label is the
            // status, as the next test shows.
            Assert.Equal(new[] { "Maria Lopez", "James Carter", "Priya Shah" }, Rows("listdata").Select(r => r.Split(" | ")[1]));
            // A further page fails: the busy footer goes, and the next scroll asks for that page again.
            phone.ServerDown(() => Scroll("listdata"));
            // The footer is the busy view shown while a further page loads.
            Assert.False(((View)phone.Page.FindByName<ListView>("listdata").Footer).IsVisible);
            Assert.Contains("[toast] Kindly check your internet connection...", Log());
            // The same scroll with the server up fetches the page that failed before, so it is not
            // skipped: 3 rows plus 2 make 5.
            Scroll("listdata");
            Assert.Equal(5, Rows("listdata").Count);
            Assert.Contains("Alicia Brown", Rows("listdata")[4]);

            // This taps the second of the three rows, so Screen.Row counts from 1, unlike the
            // zero-based list index above.
            Assert.Null(Screen.Row("listdata", 2, "View Details"));
            // Pump lets the push finish before the page type is checked.
            phone.Pump();
            Assert.IsType<ResponseDetail>(phone.Page);
            Assert.Contains("James Carter", Screen.Render());
        }

        [Fact]
        public void In_progress_filters_by_the_tiles_flags_and_the_bookmark_and_derives_each_row()
        {
            // Flag "9" keeps only the one lead whose status reads "Lead yet to respond".
            Open(() => new Mailresponses(Tile("9")));
            // Assert.Single checks there is exactly one row and returns it.
            var row = Assert.Single(Rows("listdata"));
            // Status, name, posted time; city, tag, tag1, the budget split on ':', the three tag3 chips.
            Assert.StartsWith("Lead yet to respond | Maria Lopez | Request received ", row);
            // The budget field becomes two labels: the text before ':' and the range after it.
            Assert.Contains(" | Austin | Kitchen | Residential | budget | $100 - $200 | Leak repair | Pipe replacement | Same week", row);

            // Flag "1" keeps only the done job.
            Open(() => new Mailresponses(Tile("1")));
            Assert.StartsWith("Job done | Tom Nguyen", Assert.Single(Rows("listdata")));

            // No flag but bookmarked "1" keeps only the bookmarked lead.
            Open(() => new Mailresponses(Tile(bookmarked: "1")));
            Assert.StartsWith("Quote sent | James Carter", Assert.Single(Rows("listdata")));

            Open(() => new Mailresponses(Tile("8")));
            // With no rows the list container is hidden, and the empty-state text shows in its
            // place.
            Assert.False(phone.Page.FindByName<StackLayout>("stacklist").IsVisible);
            Assert.Contains("You don't have any job at this time.", Screen.Render());
        }

        [Fact]
        public void The_detail_shows_the_customer_and_the_request_and_dials_the_customer()
        {
            // The second argument is the lead's content id, matching contentid 7001 in the server
            // data.
            Open(() => new ResponseDetail("501", "7001", "-1", "1"));
            // The screen is rendered once and every expected string is looked for in that one
            // text.
            var screen = Screen.Render();
            foreach (var text in new[] { "Lead yet to respond", "Maria Lopez", "Austin", "Kitchen", "+1 512-555-0101", "maria.lopez@example.org",
                "The pipe under my kitchen sink drips all day.", "Property type", "House", "Problem", "Leaking pipe" })
                Assert.Contains(text, screen);
            // Not yet answered: only the send-quote button shows at the bottom.
            Assert.True(phone.Page.FindByName<StackLayout>("btnsendquote").IsVisible);
            // The buttons for an answered lead are hidden here.
            Assert.False(phone.Page.FindByName<StackLayout>("Detailbtnsvisible").IsVisible);

            // Tapping the number as it is displayed dials that exact string.
            Assert.Null(Screen.Tap("+1 512-555-0101"));
            phone.Pump();
            // Reset empties the Calls list, so Last is the call just made.
            Assert.Equal("+1 512-555-0101", CrossMessaging.Current.PhoneDialer.Calls.Last());
        }

        [Fact]
        public void A_done_job_shows_its_service_and_hides_the_action_buttons()
        {
            // A number shorter than ten digits is shown as it is.
            phone.Server.Data.leads.Single(l => l.contentid == 7004).mobileno = "5550104";
            // The server data was edited above, before the page fetched it, so the page shows the
            // edited number.
            Open(() => new ResponseDetail("501", "7004", "-1", "1"));
            // Compare "+1 512-555-0101" for a ten-digit number: the seven-digit one only gets the
            // "+1 " prefix, with no dashes.
            Assert.Contains("+1 5550104", Screen.Render());
            Assert.Contains("Job done", Screen.Render());
            // The service date is shown as "MMM dd, yyyy".
            Assert.Equal("Nov 22, 2026", phone.Page.FindByName<Label>("lblservdate").Text);
            Assert.Equal("180", phone.Page.FindByName<Label>("lblserprice").Text);
            // A done job hides both bottom button groups.
            Assert.False(phone.Page.FindByName<StackLayout>("Detailbtnsvisible").IsVisible);
            Assert.False(phone.Page.FindByName<StackLayout>("btnsendquote").IsVisible);
        }

        [Fact]
        public void The_detail_bookmark_saves_the_response_and_a_failed_request_keeps_it()
        {
            Open(() => new ResponseDetail("501", "7001", "-1", "1"));
            // The inactive star marks the lead as bookmarked, and the server then stores
            // bookmarkstatus 1.
            Assert.Null(Screen.Tap("FavoriteInactive.png"));
            phone.Pump();
            Assert.Equal(1, phone.Server.Data.leads.Single(l => l.contentid == 7001).bookmarkstatus);

            // The star is now yellow; tapping it with the server down tries to remove the bookmark
            // and fails.
            phone.ServerDown(() => { Assert.Null(Screen.Tap("FavoriteYellow.png")); phone.Pump(); });
            Assert.False(UserDialogs.Instance.IsLoading);
            // The view model keeps the yellow icon, so a failed request does not flip the star.
            Assert.Equal("FavoriteYellow.png", ((ResponseDetail_VM)phone.Page.BindingContext).favimage);
        }

        [Fact]
        public void The_calls_tab_lists_the_responses_calls_after_a_failed_load()
        {
            Open(() => new ResponseDetail("501", "7002", "-1", "1"));
            // The History load is finished first, so the only request made while the server is
            // down is the Calls load.
            Screen.Tap("History");
            Wait();
            // Wait runs inside ServerDown because the load starts 2 s after the tap; waiting
            // outside would run it with the server back up.
            phone.ServerDown(() => { Assert.Null(Screen.Tap("Calls")); Wait(); });
            Assert.False(UserDialogs.Instance.IsLoading);

            // Tapping Calls again retries the load that failed.
            Screen.Tap("Calls");
            Wait();
            var calls = phone.Page.FindByName<HVScrollGridView>("listcallhistory").ItemsSource.Cast<CallHistory_DATA>().ToList();
            // An outgoing call gets CallOut.png and an incoming call gets CallIn.png, in the
            // server's order.
            Assert.Equal(new[] { "CallOut.png", "CallIn.png" }, calls.Select(c => c.callimg));
        }

        [Fact]
        public void A_note_is_added_with_a_reminder_and_shows_in_the_notes()
        {
            Open(() => new ResponseDetail("501", "7002", "-1", "1"));
            // Same reasoning as the Calls tab: the delayed Notes load must run while the server is
            // stopped.
            phone.ServerDown(() => { Assert.Null(Screen.Tap("Notes")); Wait(); });
            Assert.False(UserDialogs.Instance.IsLoading);
            Assert.Null(Screen.Tap("Notes"));
            Wait();
            Assert.Contains("Call back Friday", Screen.Render());
            // A note's reminder is shown as "MMM dd, yyyy , hh:mm tt".
            Assert.Contains("Dec 18, 2026 , 03:30 PM", Screen.Render());

            Assert.Null(Screen.Tap("Add note"));
            phone.Pump();
            Assert.IsType<Addnewnotes>(phone.Page);
            Screen.Type("notestitle", "Bring a snake");
            Assert.Null(Screen.Type("ADdescription", "The drain trap may need a long snake."));
            // Turns the reminder on before its date and time are typed.
            Assert.Null(Screen.Tap("Remind me the note"));
            // The date is three days from today, so the reminder is in the future on any run date.
            Screen.Type("date", DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"));
            Screen.Type("time", "09:15");
            // A successful Add returns to the detail page, as checked below.
            Assert.Null(Screen.Tap("Add"));
            phone.Pump();
            Assert.Contains("[toast] Notes added successfully!", Log());
            Assert.IsType<ResponseDetail>(phone.Page);

            Screen.Tap("Notes");
            Wait();
            var screen = Screen.Render();
            Assert.Contains("Bring a snake", screen);
            // The typed 09:15 shows as "09:15 AM"; the invariant culture keeps the English month
            // name whatever the machine's culture.
            Assert.Contains(DateTime.Today.AddDays(3).ToString("MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture) + " , 09:15 AM", screen);
        }

        [Fact]
        public void A_note_without_title_or_text_is_refused()
        {
            Open(() => new Addnewnotes("501", "7001", 1));
            // The title is checked first, so an empty form reports only the missing title.
            Assert.Null(Screen.Tap("Add"));
            phone.Pump();
            Assert.Contains("[toast] Please enter title", Log());
            // With a title but no text, the description check fails next.
            Screen.Type("notestitle", "Parts");
            Screen.Tap("Add");
            phone.Pump();
            Assert.Contains("[toast] Please enter description", Log());
            Assert.IsType<Addnewnotes>(phone.Page);
            // No note reached the server for this lead.
            Assert.DoesNotContain(phone.Server.Data.responsenotes, n => n.contentid == 7001);
        }

        [Fact]
        public void A_quote_sent_and_resent_shows_in_the_history()
        {
            Open(() => new ResponseDetail("501", "7002", "-1", "1"));
            Assert.Null(Screen.Tap("History"));
            Wait();
            var screen = Screen.Render();
            // A quote row reads "Quote : $<amount> <mode>".
            Assert.Contains("Quote : $120 Per service", screen);
            Assert.Contains("Can you come on Friday afternoon?", screen);

            // The server is down: nothing is sent and the loader goes.
            phone.ServerDown(() => { Assert.Null(Screen.Tap("Resend Quote")); phone.Pump(); });
            Assert.False(UserDialogs.Instance.IsLoading);
            // A failed resend adds no toast or alert, unlike the list pages.
            Assert.Empty(Log());

            // Resend the quote from its row: the history reloads with the resent quote last.
            Assert.Null(Screen.Tap("Resend Quote"));
            phone.Pump();
            Assert.Contains("[alert] Your quote is send successfully", Log());
            Wait();
            var history = phone.Page.FindByName<HVScrollGridView>("listdatahistory").ItemsSource.Cast<CommunicationHistory_Data>().ToList();
            // The three rows from before plus the resent quote make 4.
            Assert.Equal(4, history.Count);
            Assert.Equal("Quote : $120 Per service", history.Last().quoteamounttxt);

            // A new quote: service mode, price, subject and message.
            Assert.Null(Screen.Tap("Send quote"));
            phone.Pump();
            Assert.IsType<HistorySendquote>(phone.Page);
            Assert.Null(Screen.Type("amount", "95"));
            // Tapping the current mode opens the "notintrtype" list, and its second row picks "Per
            // hour".
            Assert.Null(Screen.Tap("Per service"));
            Assert.Null(Screen.Row("notintrtype", 2, "Per hour"));
            Assert.Null(Screen.Type("Subject", "Drain snaking"));
            Assert.Null(Screen.Type("Message", "One hour of snaking and a camera check."));
            Assert.Null(Screen.Tap("Send Quote"));
            phone.Pump();
            Assert.Contains("[alert] Your quote is send successfully", Log());
            Assert.IsType<ResponseDetail>(phone.Page);

            Screen.Tap("History");
            Wait();
            history = phone.Page.FindByName<HVScrollGridView>("listdatahistory").ItemsSource.Cast<CommunicationHistory_Data>().ToList();
            // The new amount 95 and the chosen mode give "Quote : $95 Per hour", and it is the
            // last row.
            Assert.Equal("Quote : $95 Per hour", history.Last().quoteamounttxt);
            Assert.Equal("One hour of snaking and a camera check.", history.Last().shortdesc);
        }

        [Fact]
        public void Resending_stops_at_three_quotes_and_is_never_offered_on_the_customers_or_the_latest_row()
        {
            Open(() => new ResponseDetail("501", "7002", "-1", "1"));
            Screen.Tap("History");
            Wait();
            var rows = phone.Page.FindByName<HVScrollGridView>("listdatahistory").ItemsSource.Cast<CommunicationHistory_Data>().ToList();
            // Only the second row offers a resend: the first and third do not, and the third is
            // the latest row.
            Assert.Equal(new[] { false, true, false }, rows.Select(r => r.quoteresendvisible));
            // chatpic is a single letter per sender, which tells the sides apart.
            Assert.Equal(new[] { "J", "D", "J" }, rows.Select(r => r.chatpic));

            Screen.Tap("Resend Quote");
            Wait();
            rows = phone.Page.FindByName<HVScrollGridView>("listdatahistory").ItemsSource.Cast<CommunicationHistory_Data>().ToList();
            // The resent quote is now the latest row and offers nothing; the second row still
            // offers a resend.
            Assert.Equal(new[] { false, true, false, false }, rows.Select(r => r.quoteresendvisible));

            Screen.Tap("Resend Quote");
            Wait();
            rows = phone.Page.FindByName<HVScrollGridView>("listdatahistory").ItemsSource.Cast<CommunicationHistory_Data>().ToList();
            Assert.Equal(5, rows.Count);
            // After a second resend no row offers one: resending stops at three quotes.
            Assert.DoesNotContain(rows, r => r.quoteresendvisible);
        }

        [Fact]
        public void A_quote_without_a_price_is_refused()
        {
            // Opened straight on the send-quote page, with the amount left empty.
            Open(() => new HistorySendquote("501", "7001", 1, "maria.lopez@example.org", "1"));
            Screen.Type("Subject", "Sink repair");
            Screen.Type("Message", "Replace the trap and the supply line.");
            Assert.Null(Screen.Tap("Send Quote"));
            phone.Pump();
            Assert.Contains("[toast] Please enter service amount", Log());
            Assert.IsType<HistorySendquote>(phone.Page);
            // No message was stored for this lead.
            Assert.DoesNotContain(phone.Server.Data.responsemessages, m => m.contentid == 7001);
        }

        [Fact]
        public void Call_responses_list_the_recorded_calls_page_on_scroll_and_play_a_recording()
        {
            // An anonymous caller may come without a number.
            phone.Server.Data.responsecalls.Single(c => c.contentid == 7003).callernumber = "";
            // The first page fails (the server stops once the app has started): the offline block offers Retry.
            try
            {
                // Unlike the in-progress list, this page's failed first load shows an offline
                // block with a Retry.
                Open(() => { phone.Server.Stop(); return new Callresponses("501", "", 0, Tile()); });
                Assert.Contains("There seems to be a problem with you Network Connection", Screen.Render());
            }
            finally { phone.Server.Start(phone.Url); }
            // Retry loads the first page again with the server back up.
            Assert.Null(Screen.Tap("Retry"));
            phone.Pump();
            var rows = Rows("listcallhistory");
            Assert.Equal(2, rows.Count);
            Assert.Contains("James Carter", rows[0]);
            Assert.Contains("+1 512-555-0102", rows[0]);
            Assert.Contains("Outgoing", rows[0]);
            // A caller with an empty number is shown as "Anonymous".
            Assert.Contains("Anonymous", rows[1]);
            // A further page fails: the loader goes, and the next scroll asks for that page again.
            phone.ServerDown(() => Scroll("listcallhistory"));
            // The loader for further pages must not stay visible after a failure.
            Assert.False(phone.Page.FindByName<ActivityIndicator>("listingloader").IsVisible);
            Assert.Contains("[toast] Kindly check your internet connection...", Log());
            Scroll("listcallhistory");
            // Retrying the failed page adds the one remaining row.
            Assert.Equal(3, Rows("listcallhistory").Count);

            // Play opens that call's recording through the platform, which records the URI.
            Assert.Null(Screen.Row("listcallhistory", 1, "play"));
            Assert.Equal(new[] { "https://recordings.example.com/calls/7002-2.mp3" }, phone.Platform.TakeOpenedUris());
        }

        [Fact]
        public void Call_responses_keep_to_the_date_range()
        {
            var range = Tile();
            range.fromdate = "12/01/2026";
            range.todate = "12/05/2026";
            Open(() => new Callresponses("501", "", 0, range));
            // Only one call falls in the five-day range.
            Assert.Contains("Anonymous", Assert.Single(Rows("listcallhistory")));
        }

        [Fact]
        public void Mail_Response_on_a_Persian_calendar_phone_lists_the_mail_responses()
        {
            Open(() => new Callresponses("501", "", 0, Tile()));
            // The tap happens under fa-IR, where the phone's own year differs; the culture is
            // restored before the checks.
            phone.OnPersianCalendar(() => { Assert.Null(Screen.Tap("Mail Response")); phone.Pump(); });
            Assert.IsType<Mailresponses>(phone.Page);
            // All three mail responses still list.
            Assert.Equal(3, Rows("listdata").Count);
        }

        [Fact]
        public void Call_history_shows_the_calls_and_the_latest_note_of_one_response()
        {
            Open(() => new Callresponses("501", "", 0, Tile()));
            // Row 1 is this response's entry; View history opens its call history.
            Assert.Null(Screen.Row("listcallhistory", 1, "View history"));
            phone.Pump();
            Assert.IsType<VelroMex.Localservices.Views.CallHistory>(phone.Page);
            var calls = phone.Page.FindByName<HVScrollGridView>("callhistorylst").ItemsSource.Cast<CallHistory_DATA>().ToList();
            // The calls keep the server's order: outgoing first, then incoming.
            Assert.Equal(new[] { "outgoing", "incoming" }, calls.Select(c => c.callflowtype));
            Assert.Equal(new[] { "CallOut.png", "CallIn.png" }, calls.Select(c => c.callimg));
            var screen = Screen.Render();
            Assert.Contains("James Carter", screen);
            Assert.Contains("Call back Friday", screen);
            Assert.Contains("Dec 18, 2026 , 03:30 PM", screen);

            Assert.Null(Screen.Tap("play"));
            Assert.Equal(new[] { "https://recordings.example.com/calls/7002-2.mp3" }, phone.Platform.TakeOpenedUris());

            // No calls left on the server: the history is empty and the latest note still shows.
            Screen.Back();
            phone.Pump();
            // The calls are removed on the server only; the page fetches again when it is opened.
            phone.Server.Data.responsecalls.RemoveAll(c => c.contentid == 7002);
            Assert.Null(Screen.Row("listcallhistory", 1, "View history"));
            phone.Pump();
            Assert.Empty(phone.Page.FindByName<HVScrollGridView>("callhistorylst").ItemsSource.Cast<CallHistory_DATA>());
            Assert.Contains("Call back Friday", Screen.Render());
        }

        [Fact]
        public void A_notification_opens_the_page_of_its_type_and_one_with_a_single_entry_returns_to_the_root()
        {
            var app = Open(() => new Mailresponses(Tile()));
            var stack = app.MainPage.Navigation.NavigationStack;

            // resptype "1" opens the response detail for respid.
            CrossFirebasePushNotification.Current.Open(new Dictionary<string, object> { ["adid"] = "501", ["resptype"] = "1", ["respid"] = "7001" });
            phone.Pump();
            Assert.IsType<ResponseDetail>(phone.Page);
            Assert.Contains("Maria Lopez", Screen.Render());

            // resptype "0" opens the job detail.
            CrossFirebasePushNotification.Current.Open(new Dictionary<string, object> { ["adid"] = "501", ["resptype"] = "0", ["respid"] = "7001" });
            phone.Pump();
            Assert.IsType<VelroMex.Localservices.Views.Jobdetail>(phone.Page);

            // resptype "2" opens the jobs list.
            CrossFirebasePushNotification.Current.Open(new Dictionary<string, object> { ["adid"] = "501", ["resptype"] = "2", ["respid"] = "7001" });
            phone.Pump();
            Assert.IsType<Jobs>(phone.Page);

            // With no type or response id, the app returns to the navigation root, so only one
            // page is left on the stack.
            CrossFirebasePushNotification.Current.Open(new Dictionary<string, object> { ["adid"] = "501" });
            phone.Pump();
            Assert.Single(stack);
        }
    }
}
