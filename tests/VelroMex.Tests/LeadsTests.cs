// Tests of the responses list, its filters, favourites and a lead's detail (Response, LS_Filter,
// Favorate, LS_Detail, Reply_Mail) on the phone stand-in against the replacement backend.
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Plugin.Messaging;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using VelroMex.Localservices.Views;
using VelroMex.Phone;
using VelroMex.Server;
using Xamarin.Forms;
using Xunit;

namespace VelroMex.Tests
{
    /// <summary>
    /// This collection has the same fixture and the same one-at-a-time run as the other phone
    /// tests.
    /// </summary>
    [Collection("phone")]
    public class LeadsTests
    {

        readonly PhoneFixture phone;

        public LeadsTests(PhoneFixture phone)
        {
            // xUnit builds a new instance for each fact, so the server data and these statics are
            // reset before every test.
            this.phone = phone;
            phone.Reset();
            // The list's filter, sort, tab and date choice are static in the app.
            Home_VM.homepage_FilterID = 0;
            Lead_VM._sortdata = "1";
            // A value of 1 is the current responses tab; the OLD RESPONSES tab sets it to 2.
            Commonsettings._ls_resptype = 1;
            Resp_Filter_VM.selecteddatevalue = "";
        }

        // Helpers

        /// <summary>Signed in as the seeded owner of listing 501: the app starts on Home.</summary>
        void OpenHome()
        {
            // OpenHome sets only the email, the listing and the user id; the other user statics
            // keep whatever they already hold.
            Commonsettings.UserEmail = "dana@example.com";
            Commonsettings.Adid = "501";
            Commonsettings.Userguserid = "9001";
            phone.StartApp();
            // The first request of a run can take longer than the pump's quiet time.
            for (var until = DateTime.UtcNow.AddSeconds(10); !(phone.Page is Localservices.Views.Home) && DateTime.UtcNow < until;)
                phone.Pump();
            // If the ten seconds pass without Home showing, the test fails here and not later on a
            // tap.
            Assert.IsType<Localservices.Views.Home>(phone.Page);
        }

        void Tap(string text)
        {
            // Screen.Tap returns null on success or a problem text otherwise; the pump lets the
            // tap's navigation and requests finish.
            Assert.Null(Screen.Tap(text));
            phone.Pump();
        }

        void Row(string list, int n, string text = null)
        {
            // With no text, the row itself is tapped (for example, to open the detail page). With
            // a text, the element showing that text inside row n (1-based) is tapped.
            Assert.Null(Screen.Row(list, n, text));
            phone.Pump();
        }

        /// <summary>
        /// Type does not pump, because the field change needs no reply. The next Tap pumps.
        /// </summary>
        void Type(string field, string value) => Assert.Null(Screen.Type(field, value));

        /// <summary>
        /// Single throws unless exactly one lead has the id, so a wrong id fails at once.
        /// </summary>
        Lead Lead(int contentid) => phone.Server.Data.leads.Single(l => l.contentid == contentid);

        /// <summary>The responses the list shows: name and status.</summary>
        List<string> Responses() =>
            ((Lead_VM)phone.Page.BindingContext).Responsedata.Select(r => r.contactname + ": " + r.leadstatus).ToList();

        // Jobs

        [Fact]
        public void A_home_tile_lists_its_responses_and_the_tabs_switch_the_response_type()
        {
            OpenHome();
            Tap("Mail not replied");

            Assert.IsType<Response>(phone.Page);
            // The "Mail not replied" tile shows only the matching current responses of listing
            // 501.
            Assert.Equal(new[] { "Maria Lopez: New", "Priya Shah: Attempted" }, Responses());
            var screen = Screen.Render();
            Assert.Contains("1. Maria Lopez | (image SaveIcon.png) | New | Posted at | 09:30 AM | Looking for | Plumbing | Location | Austin | (button View & Reply)", screen);
            // The two rows differ in their buttons: a New lead gets View & Reply, while an
            // Attempted one gets CALL and REPLY.
            Assert.Contains("2. Priya Shah | (image SaveIcon.png) | Attempted | Posted on | 02 Dec 2026 | Looking for | Plumbing | Location | Austin | (button CALL) | (button REPLY)", screen);

            Tap("OLD RESPONSES");
            // The tab is kept in the static that the constructor resets.
            Assert.Equal(2, Commonsettings._ls_resptype);
            Assert.Equal(new[] { "Alicia Brown: Call back" }, Responses());

            Tap("CURRENT RESPONSE");
            // The tab switch lists every current response, no longer only the tile's status.
            Assert.Equal(new[] { "Maria Lopez: New", "James Carter: Quote sent", "Priya Shah: Attempted", "Tom Nguyen: Job done" }, Responses());
        }

        [Fact]
        public void The_list_loads_the_next_page_as_it_scrolls_and_no_responses_show_the_no_list_block()
        {
            // The server now returns one row per page, so each scroll adds at most one response.
            phone.Server.Data.leadsrowstofetch = 1;
            OpenHome();
            Tap("Email replied");
            Assert.Equal(new[] { "James Carter: Quote sent" }, Responses());

            Assert.Null(Screen.Scroll("listdata"));
            phone.Pump();
            Assert.Equal(new[] { "James Carter: Quote sent", "Tom Nguyen: Job done" }, Responses());
            Assert.Null(Screen.Scroll("listdata"));
            phone.Pump();
            // A scroll past the last page adds nothing and repeats no row.
            Assert.Equal(2, Responses().Count);

            Screen.Back();
            phone.Pump();
            Tap("Not reviewed");
            var screen = Screen.Render();
            Assert.Contains("No matching items found.", screen);
            // With no matches the message shows and the list is not drawn at all.
            Assert.DoesNotContain("[list listdata]", screen);
        }

        [Fact]
        public void The_status_is_the_first_of_job_done_feedback_quote_attempted_and_new()
        {
            var leads = phone.Server.Data.leads;
            // The seeded leads of 501 are removed so that only the ten built below are listed.
            leads.RemoveAll(l => l.adid == "501");
            var flags = new (string name, Action<Lead> set)[]
            {
                ("Done", l => { l.completedflag = 1; l.feedback = "I was asked to call later"; l.replytorespflag = 1; }),
                ("Later", l => { l.feedback = "I was asked to call later"; l.feedbackdelivered = 1; l.replytorespflag = 1; }),
                ("Lost", l => { l.feedback = "Hired someone else"; l.feedbackdelivered = 1; }),
                ("Quoted", l => { l.replytorespflag = 1; l.callattempted = 1; l.adshourflag = 1; }),
                ("Unrated", l => { l.feedback = null; l.replytorespflag = 1; }),
                ("Called", l => { l.callattempted = 1; l.adshourflag = 1; }),
                ("Dialled", l => { l.responsetype = "50"; l.adshourflag = 1; }),
                ("Fresh", l => l.adshourflag = 1),
                ("Waiting", l => { }),
                ("Unrated too", l => { l.feedback = null; l.callattempted = 1; }),
            };
            for (int i = 0; i < flags.Length; i++)
            {
                // Each lead is created one day earlier than the one before it, so the list shows
                // them in array order. The feedback is "" unless a setter changes it.
                var lead = new Lead { contentid = 8000 + i, adid = "501", resptype = 1, responsetype = "1", contactname = flags[i].name, feedback = "", crdate = new DateTime(2026, 12, 1).AddDays(-i) };
                // Each setter turns on flags that a lower status would also match. For example,
                // "Done" also has feedback and a reply, yet shows Job done, and "Quoted" has a
                // call but shows Quote sent.
                flags[i].set(lead);
                leads.Add(lead);
            }

            // No feedback at all (null) counts as none, on the first page and on the next.
            phone.Server.Data.leadsrowstofetch = 5;
            OpenHome();
            Tap("Mail not replied");
            Tap("CURRENT RESPONSE");
            // The scroll loads the second page.
            Assert.Null(Screen.Scroll("listdata"));
            phone.Pump();

            // Feedback delivered with the call-later text gives Call back, and other delivered
            // feedback gives Not converted. A responsetype of "50" alone counts as Attempted, and
            // adshourflag alone counts as New.
            Assert.Equal(new[] { "Done: Job done", "Later: Call back", "Lost: Not converted", "Quoted: Quote sent", "Unrated: Quote sent", "Called: Attempted", "Dialled: Attempted", "Fresh: New", "Waiting: Lead yet to respond", "Unrated too: Attempted" }, Responses());
        }

        [Fact]
        public void The_filter_shows_the_responses_of_the_chosen_status_from_today_and_reset_clears_it()
        {
            // Only James Carter's lead (7002) is dated today.
            Lead(7002).crdate = DateTime.Today;
            OpenHome();
            Tap("Mail not replied");
            // Closed before its status list is bound: the loading still goes.
            Tap("filterIcon.png");
            // The filter page is left at once, and its delayed load then runs on a page already
            // gone. The 2200 ms of loop time give it room to end and close the loading dialog.
            Screen.Back();
            phone.Platform.Loop.RunFor(2200);
            Assert.False(UserDialogs.Instance.IsLoading);

            Tap("filterIcon.png");
            // The status list appears only after a delay, so the loop runs before a row is picked.
            phone.Platform.Loop.RunFor(2200);
            Assert.IsType<LS_Filter>(phone.Page);
            Row("sortdata", 2);
            // Exactly one row is marked, and it is the second one, "Email replied".
            Assert.Equal("Email replied", phone.Page.FindByName<ListView>("sortdata").ItemsSource.Cast<RESP_FILTER>().Single(f => f.image == "RadioButtonChecked.png").text);
            Tap("Date");
            Tap("Today");
            Tap("Apply");

            Assert.IsType<Response>(phone.Page);
            // Of the Email replied responses, only James Carter's is dated today.
            Assert.Equal(new[] { "James Carter: Quote sent" }, Responses());
            // Apply returns to the same Response page and pushes no new one.
            Assert.Equal(new[] { typeof(Localservices.Views.Home), typeof(Response) }, phone.Page.Navigation.NavigationStack.Select(p => p.GetType()));

            Tap("filterIcon.png");
            phone.Platform.Loop.RunFor(2200);
            Tap("ResetIcon.png");
            // Reset unmarks every status row.
            Assert.DoesNotContain(phone.Page.FindByName<ListView>("sortdata").ItemsSource.Cast<RESP_FILTER>(), f => f.image == "RadioButtonChecked.png");
            Tap("Apply");
            // With nothing chosen, the four current responses come back.
            Assert.Equal(4, Responses().Count);
        }

        [Fact]
        public void A_custom_range_keeps_the_responses_between_its_dates_with_the_status_chosen_before()
        {
            OpenHome();
            Tap("Mail not replied");
            Tap("filterIcon.png");
            phone.Platform.Loop.RunFor(2200);
            Tap("Date");
            Tap("Custom Range");
            // The pickers are given ISO dates. The range runs from 1 to 10 December 2026.
            Type("startDatePicker", "2026-12-01");
            Type("endDatePicker", "2026-12-10");
            Tap("Apply");

            // The tile's status ("Mail not replied") still applies: Priya (2 Dec) is in the range, Maria (12 Dec) is not.
            Assert.Equal(new[] { "Priya Shah: Attempted" }, Responses());
        }

        [Fact]
        public void A_bookmark_saves_a_response_Favourite_lists_it_and_its_icon_removes_it()
        {
            // Without feedback (null), one favourite a page.
            Lead(7001).feedback = Lead(7002).feedback = null;
            phone.Server.Data.leadsrowstofetch = 1;
            OpenHome();
            Tap("Mail not replied");
            Row("listdata", 1, "SaveIcon.png");
            // The icon in the row saves the bookmark on the server at once.
            Assert.Equal(1, Lead(7001).bookmarkstatus);
            Assert.Contains("1. Maria Lopez | (image SaveIconactive.png)", Screen.Render());

            Tap("Favourite");
            Assert.IsType<Favorate>(phone.Page);
            // James Carter's lead is already bookmarked in the seed data, so he arrives on the
            // second page.
            Assert.Null(Screen.Scroll("listdata"));
            phone.Pump();
            var screen = Screen.Render();
            Assert.Contains("1. Maria Lopez | (image SaveIconactive.png) | New", screen);
            Assert.Contains("2. James Carter | (image SaveIconactive.png) | Quote sent", screen);

            // The first tap removes Maria Lopez. James Carter then moves up to row 1, so the same
            // tap removes him too.
            Row("listdata", 1, "SaveIconactive.png");
            Assert.Equal(0, Lead(7001).bookmarkstatus);
            Row("listdata", 1, "SaveIconactive.png");
            Assert.Equal(0, Lead(7002).bookmarkstatus);
            Assert.Contains("No matching items found.", Screen.Render());
        }

        [Fact]
        public void A_failed_request_hides_the_loading_and_the_busy_footer()
        {
            // With a page size of 1 a second page exists, so the scroll below sends a request.
            phone.Server.Data.leadsrowstofetch = 1;
            OpenHome();
            Tap("Email replied");
            phone.ServerDown(() =>
            {
                Assert.Null(Screen.Scroll("listdata"));
                phone.Pump();
                // A failed page load still clears IsBusy, which drives the busy footer.
                Assert.False(((Lead_VM)phone.Page.BindingContext).IsBusy);
                Tap("CURRENT RESPONSE");
                Assert.False(UserDialogs.Instance.IsLoading);
                Tap("Favourite");
                Assert.False(UserDialogs.Instance.IsLoading);
            });

            Screen.Back();
            phone.Pump();
            Tap("Favourite");
            phone.ServerDown(() =>
            {
                // Removing a bookmark while offline also clears the loading dialog.
                Row("listdata", 1, "SaveIconactive.png");
                Assert.False(UserDialogs.Instance.IsLoading);
            });
        }

        [Fact]
        public void The_detail_page_bookmark_saves_and_removes_and_a_favourite_row_opens_the_detail()
        {
            OpenHome();
            Tap("Mail not replied");
            Tap("Favourite");
            // Row 1 of the favourites is James Carter (7002), the lead bookmarked in the seed
            // data.
            Row("listdata", 1);
            Assert.IsType<LS_Detail>(phone.Page);
            Assert.Equal("Slow shower drain", phone.Page.Title);

            var icon = phone.Page.ToolbarItems.Single();
            // A filled icon shows that the lead is bookmarked.
            Assert.Equal("SaveIconWhiteFill.png", ((FileImageSource)icon.IconImageSource).File);
            // This tap hits the toolbar item named Favourite on the detail page.
            Tap("Favourite");
            Assert.Equal(0, Lead(7002).bookmarkstatus);
            Assert.Equal("SaveIconWhite.png", ((FileImageSource)icon.IconImageSource).File);
            Tap("Favourite");
            Assert.Equal(1, Lead(7002).bookmarkstatus);
            Assert.Equal("SaveIconWhiteFill.png", ((FileImageSource)icon.IconImageSource).File);

            // The server is down: the loader goes and the bookmark stays as it was.
            phone.ServerDown(() => Tap("Favourite"));
            Assert.False(UserDialogs.Instance.IsLoading);
            Assert.Equal("SaveIconWhiteFill.png", ((FileImageSource)icon.IconImageSource).File);
        }

        [Fact]
        public void A_response_opens_its_detail_with_the_tabs_basic_info_notes_history_and_tags()
        {
            // Twelve leaf tags are more than the ten shown at first.
            Lead(7002).leaftags = Enumerable.Range(1, 12).Select(i => "Service " + i).ToList();
            OpenHome();
            Tap("Email replied");
            Row("listdata", 1);

            Assert.IsType<LS_Detail>(phone.Page);
            var screen = Screen.Render();
            foreach (var text in new[] { "James Carter", "Reyes Plumbing and Drains", "December 2026", "Quote sent", "(button Call)", "(button Reply)", "Drain Cleaning", "Shower drains very slowly, needs cleaning.", "Round Rock", "(button DELIVER SERVICE)", "(button LEAD FEEDBACK)" })
                Assert.Contains(text, screen);

            Tap("Notes");
            Assert.Contains("(button Add note)", Screen.Render());
            Tap("History");
            Assert.Contains("No history found.", Screen.Render());
            // A failed history load clears the loading dialog as well.
            phone.ServerDown(() => Tap("History"));
            Assert.False(UserDialogs.Instance.IsLoading);
            Tap("Tags");
            screen = Screen.Render();
            Assert.Contains("Service 10", screen);
            Assert.DoesNotContain("Service 11", screen);
            // 12 − 10 = 2 tags are hidden behind the toggle.
            Assert.Contains("2 more services", screen);
            Tap("2 more services");
            screen = Screen.Render();
            Assert.Contains("Service 12", screen);
            // Once expanded, the toggle offers to collapse the same two tags again.
            Assert.Contains("2 less services", screen);
            Tap("Basic Info");
            Assert.Contains("Shower drains very slowly, needs cleaning.", Screen.Render());
        }

        [Fact]
        public void The_detail_buttons_follow_the_lead_state()
        {
            // A lead without a short description still shows its title, status and buttons.
            Lead(7004).shortdesc = null;
            OpenHome();
            Tap("Mail not replied");
            // Row 1 is Maria Lopez, a New lead.
            Row("listdata", 1, "View & Reply");
            // Not yet called or replied: no delivery and feedback buttons; no leaf tags: the primary tag stands for them.
            Assert.IsType<LS_Detail>(phone.Page);
            Assert.DoesNotContain("(button DELIVER SERVICE)", Screen.Render());
            Tap("Tags");
            Assert.Contains("Plumbing", Screen.Render());

            Screen.Back();
            phone.Pump();
            Tap("CURRENT RESPONSE");
            Row("listdata", 4);
            // Delivered with feedback: the buttons are gone.
            Assert.Equal("No hot water", phone.Page.Title);
            var screen = Screen.Render();
            Assert.Contains("Job done", screen);
            Assert.DoesNotContain("(button DELIVER SERVICE)", screen);
            Assert.DoesNotContain("(button LEAD FEEDBACK)", screen);
        }

        [Fact]
        public void A_note_added_on_the_detail_page_is_kept_with_the_lead()
        {
            OpenHome();
            Tap("Mail not replied");
            Row("listdata", 1);
            Tap("Notes");
            Tap("Add note");
            Type("Enter your notes", "Call back after 5 pm");
            // The server is down: the note is not shown as saved, the editor keeps it for another try.
            phone.ServerDown(() => Tap("Submit"));
            Assert.Contains("[entry Enter your notes] Call back after 5 pm", Screen.Render());
            // The retry with the server back up stores the same text.
            Tap("Submit");

            Assert.Equal("Call back after 5 pm", Lead(7001).dbnotes);
            Screen.Back();
            phone.Pump();
            Row("listdata", 1);
            Tap("Notes");
            // The detail page reopens and reloads, so the note is read back from the lead on the
            // server.
            Assert.Contains("Call back after 5 pm", Screen.Render());
        }

        [Fact]
        public void A_call_asks_to_confirm_the_relay_pin_dials_the_relay_number_and_is_recorded()
        {
            var calls = CrossMessaging.Current.PhoneDialer.Calls;
            OpenHome();
            Tap("Email replied");
            Row("listdata", 1, "CALL");
            // The confirm shows the relay pin before the number is dialled.
            Assert.Equal("1001: To connect, please enter this pin in dial pad after dialing user phone number. (OK)", UserDialogs.Instance.ConfirmText);
            UserDialogs.Instance.Answer(false);
            phone.Pump();
            // Declining neither dials nor records any history.
            Assert.Empty(calls);
            Assert.Empty(Lead(7002).resphistory);

            Row("listdata", 1, "CALL");
            UserDialogs.Instance.Answer(true);
            phone.Pump();
            // The relay number is dialled with its +1 prefix.
            Assert.Equal(new[] { "+15125550199" }, calls);
            Assert.Equal(1, Lead(7002).callattempted);

            Row("listdata", 1);
            Tap("History");
            // The history date uses the phone's current culture and today's date.
            Assert.Contains("1. Viewed Contact | " + DateTime.Now.ToString("dd MMMM yyyy"), Screen.Render());

            // Without the call service the customer's own number is dialled at once.
            Screen.Back();
            phone.Pump();
            // Row 2 of Email replied is Tom Nguyen (7004).
            Row("listdata", 2);
            Tap("Call");
            // The number is dialled without the prefix, and no confirm is shown.
            Assert.Equal(new[] { "+15125550199", "5125550104" }, calls);
            Assert.Single(Lead(7004).resphistory, e => e.type == "call");
        }

        [Fact]
        public void A_reply_by_mail_is_sent_and_the_response_shows_as_replied()
        {
            OpenHome();
            Tap("Mail not replied");
            Row("listdata", 2, "REPLY");
            Assert.IsType<Reply_Mail>(phone.Page);
            Assert.Contains("priya.shah@example.org", Screen.Render());

            Tap("Send");
            // The subject is checked before the content.
            Assert.Contains("[toast] Please write a Subject", Screen.Render());
            Type("Subject", "Your toilet replacement");
            Tap("Send");
            Assert.Contains("[toast] Please wirte a Email Content", Screen.Render());
            // Refused sends leave the lead unreplied.
            Assert.Equal(0, Lead(7003).replytorespflag);

            Type("Mailercontent", "We can come on Tuesday.");
            // The server cannot be reached: the user is told and the form stays open.
            phone.ServerDown(() => Tap("Send"));
            Assert.Contains("[toast] Kindly check your internet connection...", Screen.Render());
            Assert.IsType<Reply_Mail>(phone.Page);
            Tap("Send");
            // A successful send shows the alert and returns to the Response list.
            Assert.Contains("[alert] Thank you: Email sent sucessfully", Screen.Render());
            Assert.IsType<Response>(phone.Page);
            var reply = phone.Server.Data.replies.Single();
            Assert.Equal(("Your toilet replacement", "We can come on Tuesday.", "priya.shah@example.org"), (reply.subject, reply.shortdesc, reply.useremail));

            Tap("CURRENT RESPONSE");
            // The reply flag raises Priya Shah's lead from Attempted to Quote sent.
            Assert.Contains("Priya Shah: Quote sent", Responses());
        }

        [Fact]
        public void Saved_lists_the_bookmarked_responses()
        {
            OpenHome();
            // A phone with the Persian calendar, whose own year (1405) would end the range before them.
            phone.OnPersianCalendar(() => Tap("Favourite"));

            Assert.IsType<Saved>(phone.Page);
            var screen = Screen.Render();
            // Only the bookmarked lead (7002) is listed.
            Assert.Contains("James Carter", screen);
            Assert.DoesNotContain("Maria Lopez", screen);
        }

        [Fact]
        public void The_date_filter_reopens_the_list_for_the_chosen_days()
        {
            var now = DateTime.Now;
            // The leads are one day and ten days old, so only the first is within the last 7 days.
            Lead(7001).crdate = now.AddDays(-1);
            Lead(7002).crdate = now.AddDays(-10);
            OpenHome();
            Tap("Leads sent");
            Tap("filterIcon.png");
            // From the Mailresponses of Leads sent, the filter icon opens Datefilter, not
            // LS_Filter.
            Assert.IsType<Datefilter>(phone.Page);
            Tap("Last 7 days");

            Assert.IsType<Mailresponses>(phone.Page);
            // The date filter replaces itself with a fresh Mailresponses on top of Home, leaving
            // no filter page in the stack.
            Assert.Equal(new[] { typeof(Localservices.Views.Home), typeof(Mailresponses) }, phone.Page.Navigation.NavigationStack.Select(p => p.GetType()));
            var screen = Screen.Render();
            Assert.Contains("Maria Lopez", screen);
            Assert.DoesNotContain("James Carter", screen);
        }
    }
}
