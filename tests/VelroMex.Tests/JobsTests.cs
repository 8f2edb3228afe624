// Tests of new jobs, missed jobs and a job's detail (Jobs, Missedjobs, Jobdetail, Sendquote with
// NewLeads_VM and JobDetail_VM) on the phone stand-in against the replacement backend.
using System.Linq;
using VelroMex.Helpers;
using VelroMex.Localservices.ViewModels;
using VelroMex.Localservices.Views;
using VelroMex.Phone;
using Xamarin.Forms;
using Xunit;

namespace VelroMex.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests share the phone
    /// fixture and the app's statics without running at the same time as the other tests in the
    /// "phone" collection.
    /// </summary>
    [Collection("phone")]
    public class JobsTests
    {
        readonly PhoneFixture phone;

        public JobsTests(PhoneFixture phone)
        {
            this.phone = phone;
            // xUnit builds a new instance for each fact, so this reset runs before every test
            // here; the tests change the server's jobs and quotes, and they change statics such as
            // Commonsettings.Adid and Userguserid.
            phone.Reset();
        }

        /// <summary>Starts signed in as the owner of listing adid (Home), then opens new jobs from Home's list tab.</summary>
        Jobs OpenJobs(string adid = "501")
        {
            // These statics are set before StartApp so that the app starts signed in. Adid chooses
            // whose jobs are listed: 501 has seven open jobs, 503 has none and 502 has one.
            Commonsettings.UserEmail = "dana@example.com";
            Commonsettings.Userguserid = "9001";
            Commonsettings.Adid = adid;
            phone.StartApp();
            // The pump runs at most 40 times while the page is not yet Home. If Home never comes,
            // the loop just ends and the tap on Responses below fails with Screen's message.
            for (int i = 0; i < 40 && !(phone.Page is VelroMex.Localservices.Views.Home); i++) phone.Pump();
            Settle();
            Do(Screen.Tap("Responses"));
            // Assert.IsType both checks the page and returns it typed as Jobs.
            return Assert.IsType<Jobs>(phone.Page);
        }

        /// <summary>
        /// Screen's actions return null on success or a problem text otherwise. Assert.Null puts
        /// that text in the failure, and Settle lets the reply reach the screen before the next
        /// assertion.
        /// </summary>
        void Do(string failure)
        {
            Assert.Null(failure);
            Settle();
        }

        /// <summary>
        /// Runs the app until it is idle and its loading dialog is gone: the view models show it
        /// until a reply is on screen, and a reply being read after its request ended can look idle.
        /// </summary>
        void Settle()
        {
            phone.Pump();
            // Each pump also runs the work the reply queued. The bound of 40 keeps a dialog that
            // never closes from hanging the test; the assertions that follow then see whatever
            // state is left.
            for (int i = 0; i < 40 && Acr.UserDialogs.UserDialogs.Instance.IsLoading; i++) phone.Pump();
        }

        static ListView List(string name) => Screen.Page.FindByName<ListView>(name);

        /// <summary>
        /// Each row is flattened to its label texts joined by spaces, so the assertions match a
        /// name or tag anywhere in the row. A row whose cell is not a ViewCell would throw here.
        /// </summary>
        static string[] Rows(ListView list) =>
            Screen.Rows(list).Select(r => string.Join(" ", Texts(((ViewCell)r.Cell).View))).ToArray();

        /// <summary>
        /// The walk is depth-first over logical children in order. A Label gives its Text, and any
        /// other element gives only what its descendants hold.
        /// </summary>
        static string[] Texts(Element root) =>
            root is Label label ? new[] { label.Text } : ((IElementController)root).LogicalChildren.SelectMany(Texts).ToArray();

        /// <summary>The state the server keeps for a job.</summary>
        VelroMex.Server.Job Job(string wantedadid) => phone.Server.Data.jobs.Single(j => j.wantedadid == wantedadid);

        [Fact]
        public void New_jobs_list_the_listings_open_jobs_a_page_at_a_time_with_the_missed_jobs_tab()
        {
            OpenJobs();
            var list = List("listdata");
            var rows = Rows(list);
            // The first page holds five of the listing's seven open jobs.
            Assert.Equal(5, rows.Length);
            Assert.Contains("Helen Ward", rows[0]);
            Assert.Contains("Request received", rows[0]);
            Assert.Contains("$200 - $500", rows[0]);        // the budget tag split on its colon
            Assert.Contains("Gas", rows[3]);                 // tag3 chips

            // The list shows its last row: the next page is appended.
            Do(Screen.Scroll("listdata"));
            rows = Rows(list);
            // Scrolling to the last row appends the two remaining jobs, so there are 5 + 2 = 7
            // rows.
            Assert.Equal(7, rows.Length);
            Assert.Contains("Rosa Diaz", rows[6]);
            Do(Screen.Scroll("listdata"));
            // A further scroll finds nothing more, and the count stays at 7 with no page appended
            // twice.
            Assert.Equal(7, Rows(list).Length);

            Do(Screen.Tap("Missed jobs"));
            Assert.IsType<Missedjobs>(phone.Page);
            // In progress lists the responses, also on a phone with the Persian calendar (year 1405).
            phone.OnPersianCalendar(() => Do(Screen.Tap("In progress")));
            Assert.IsType<Mailresponses>(phone.Page);
            Assert.Equal(3, Rows(List("listdata")).Length);
            // Back returns to Missedjobs, and Settle waits for its list to reload before the tab
            // is switched.
            Screen.Back();
            Settle();
            Do(Screen.Tap("New jobs"));
            Assert.IsType<Jobs>(phone.Page);
            // So does the In progress tab of new jobs.
            phone.OnPersianCalendar(() => Do(Screen.Tap("In progress")));
            Assert.Equal(3, Rows(List("listdata")).Length);
        }

        [Fact]
        public void Not_interested_sends_the_chosen_reason_and_the_job_leaves_the_list()
        {
            OpenJobs();
            // The third argument taps the element with that text inside row 1 (Helen Ward, job
            // 9101) instead of the row itself.
            Do(Screen.Row("listdata", 1, "Not interested"));
            var reasons = Rows(List("notintrtype"));
            // At least two reasons must exist, so that the second one can be picked below.
            Assert.True(reasons.Length > 1);
            Assert.True(Screen.Page.FindByName<StackLayout>("contentlayout").IsVisible);

            Do(Screen.Row("notintrtype", 2, reasons[1]));
            Assert.False(Screen.Page.FindByName<StackLayout>("contentlayout").IsVisible);
            // The server stores the exact text of the reason that was tapped.
            Assert.Equal(reasons[1], Job("9101").reason);
            var rows = Rows(List("listdata"));
            // The list reloads without the declined job: five rows on the first page become four.
            Assert.Equal(4, rows.Length);
            Assert.DoesNotContain(rows, r => r.Contains("Helen Ward"));
            // The total drops from 7 to 6, and every remaining row carries the new total.
            Assert.All(((NewLeads_VM)phone.Page.BindingContext).Responsedata, r => Assert.Equal(6, r.totalrecs));
        }

        [Fact]
        public void A_jobs_detail_shows_its_answers_and_interested_takes_it_on_and_dials_the_relay()
        {
            OpenJobs();
            Do(Screen.Row("listdata", 1, "View Details"));
            Assert.IsType<Jobdetail>(phone.Page);
            var screen = Screen.Render();
            Assert.Contains("Helen Ward", screen);
            Assert.Contains("How soon do you need the work?", screen);
            Assert.Contains("Within a day", screen);

            Do(Screen.Tap("Interested"));
            // Interested creates a lead whose contentid is the job's servicerespid, so the lead
            // and the job are linked through that id.
            var lead = phone.Server.Data.leads.Single(l => l.contentid == Job("9101").servicerespid);
            Assert.Equal("501", lead.adid);
            Assert.Contains("[confirm]", Screen.Render());
            // The confirm is answered yes, and only then is the relay number dialled.
            Acr.UserDialogs.UserDialogs.Instance.Answer(true);
            Settle();
            Assert.Contains("[dial] 5125550199", Screen.Render());

            // Back on the list, the job has moved from the open jobs to the ones taken on.
            Screen.Back();
            Settle();
            Assert.DoesNotContain(Rows(List("listdata")), r => r.Contains("Helen Ward"));
            // The taken job now appears on the responses strip with the status it starts in.
            Assert.Contains("Lead yet to respond", string.Join(" ", Texts(phone.Page.FindByName<HVScrollGridView>("listrespdata"))));
        }

        [Fact]
        public void A_quote_is_sent_with_price_and_message_and_the_job_shows_as_quoted()
        {
            OpenJobs();
            Do(Screen.Row("listdata", 1, "View Details"));
            Do(Screen.Tap("Send Quote"));
            Assert.IsType<Sendquote>(phone.Page);
            Do(Screen.Type("amount", "250"));
            Do(Screen.Type("message", "I can fix the pipe tomorrow morning."));
            // The unit is never chosen, yet the quote below carries "Per service".
            Do(Screen.Tap("Send"));

            Assert.Contains("Your quote is send successfully", Screen.Render());
            var quote = Assert.Single(phone.Server.Data.responsemessages, m => m.contentid == Job("9101").servicerespid);
            // The amount typed as "250" reaches the server as the number 250.
            Assert.Equal((250d, "Per service", "I can fix the pipe tomorrow morning."), (quote.quoteamount, quote.reason, quote.shortdesc));

            Screen.Back();
            Settle();
            // Two backs are needed, from Sendquote to Jobdetail and then to Jobs.
            Screen.Back();
            Settle();
            Assert.IsType<Jobs>(phone.Page);
            Assert.Contains("Quote sent", string.Join(" ", Texts(phone.Page.FindByName<HVScrollGridView>("listrespdata"))));
        }

        [Fact]
        public void An_empty_price_or_message_is_refused_with_a_message()
        {
            OpenJobs();
            Do(Screen.Row("listdata", 1, "View Details"));
            Do(Screen.Tap("Send Quote"));
            Do(Screen.Tap("Send"));
            // The price is checked first, so with both fields empty only its message shows.
            Assert.Contains("[toast] Please enter service amount", Screen.Render());
            Do(Screen.Type("amount", "250"));
            Do(Screen.Tap("Send"));
            Assert.Contains("[toast] Please enter description", Screen.Render());

            // A servicerespid of 0 shows that neither refused send created a response for job
            // 9101.
            Assert.Equal(0, Job("9101").servicerespid);
            Assert.DoesNotContain("Your quote is send successfully", Screen.Render());
        }

        [Fact]
        public void Missed_jobs_list_the_jobs_the_listing_missed_for_its_owner_only()
        {
            OpenJobs();
            Do(Screen.Tap("Missed jobs"));
            var rows = Rows(List("listdata"));
            Assert.Equal(2, rows.Length);
            Assert.Contains("Ben Foster", rows[0]);
            Assert.Contains("5125550208", rows[0]);

            // The signed-in user changes without a restart. Switching tabs reloads missed jobs for
            // user 9002, who does not own listing 501.
            Commonsettings.Userguserid = "9002";
            Do(Screen.Tap("New jobs"));
            Do(Screen.Tap("Missed jobs"));
            Assert.False(Screen.Page.FindByName<StackLayout>("stacklist").IsVisible);
            // With no rows the list is hidden and the block with no list shows in its place.
            Assert.True(Screen.Page.FindByName<StackLayout>("Nolistblk").IsVisible);
        }

        [Fact]
        public void A_listing_without_jobs_shows_the_no_list_block_as_does_declining_the_last_one()
        {
            // Listing 503 has no jobs, so the list is hidden on the first load.
            OpenJobs("503");
            Assert.False(Screen.Page.FindByName<StackLayout>("stacklist").IsVisible);
            Assert.Contains("You don't have any job at this time.", Screen.Render());

            // Only the static changes here. Going to Missed jobs and back to New jobs makes the
            // list reload for listing 502, which has a single job.
            Commonsettings.Adid = "502";
            Do(Screen.Tap("Missed jobs"));
            Do(Screen.Tap("New jobs"));
            Assert.Single(Rows(List("listdata")));
            Do(Screen.Row("listdata", 1, "Not interested"));
            // The first reason is picked by its own text, read from the reason list.
            Do(Screen.Row("notintrtype", 1, Rows(List("notintrtype"))[0]));
            Assert.False(Screen.Page.FindByName<StackLayout>("stacklist").IsVisible);
            Assert.True(Screen.Page.FindByName<StackLayout>("Nolistblk").IsVisible);
        }
    }
}
