// Tests of searching the leads (Search, Datefilter and their Search_VM) opened from the lists' search
// and filter icons, on the phone stand-in against the replacement backend (cities, tags, leads).
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using VelroMex.Helpers;
using VelroMex.Localservices.ViewModels;
using VelroMex.Localservices.Views;
using VelroMex.Phone;
using VelroMex.Server;
using Xamarin.Forms;
using Xunit;

namespace VelroMex.Tests
{
    /// <summary>
    /// The "phone" collection groups this class with the other classes that use PhoneFixture, so
    /// xUnit runs them one after another and not in parallel; each test writes static
    /// Commonsettings values and drives the one app and server the fixture holds.
    /// </summary>
    [Collection("phone")]
    public class SearchTests
    {
        /// <summary>
        /// The shared fixture: it starts the app, pumps pending work and exposes the server's
        /// seeded data, which tests edit before the app loads it.
        /// </summary>
        readonly PhoneFixture phone;

        public SearchTests(PhoneFixture phone)
        {
            this.phone = phone;
            // xUnit builds a new instance for each test, so Reset runs before every test; each one
            // starts from the fixture's reset state and not from what the previous test left.
            phone.Reset();
            // This is set after Reset, so Reset cannot overwrite it for tests in this class.
            Commonsettings._ls_resptype = 1;
        }

        // Helpers

        /// <summary>Signed in as the owner of listing 501, on Home.</summary>
        void OpenHome()
        {
            // These settings are written before StartApp so the app finds them when it starts; the
            // loop and assertion below expect that start to reach Home.
            Commonsettings.UserEmail = "dana@example.com";
            Commonsettings.Adid = "501";
            Commonsettings.Userguserid = "9001";
            phone.StartApp();
            // The first request of a run can take longer than the pump's quiet time.
            for (var until = DateTime.UtcNow.AddSeconds(10); !(phone.Page is Localservices.Views.Home) && DateTime.UtcNow < until;)
                phone.Pump();
            // If ten seconds pass without Home, this assertion fails and reports the page that is
            // showing.
            Assert.IsType<Localservices.Views.Home>(phone.Page);
        }

        /// <summary>Home, "Leads sent" (the listing's leads), then the list's search icon.</summary>
        void OpenSearch()
        {
            OpenHome();
            Tap("Leads sent");
            // The search icon is tapped by its image file name.
            Tap("searchGrey.png");
            Assert.IsType<Search>(phone.Page);
        }

        /// <summary>
        /// Tap, Type and Row follow one pattern: the Screen call returns null when the action went
        /// through and a problem text otherwise, so Assert.Null fails the test with that text; Pump
        /// then lets the app finish what the action started before the next step.
        /// </summary>
        void Tap(string text)
        {
            Assert.Null(Screen.Tap(text));
            phone.Pump();
        }

        void Type(string field, string value)
        {
            Assert.Null(Screen.Type(field, value));
            phone.Pump();
        }

        /// <summary>
        /// n counts rows from 1: the service list is Drain Cleaning, Plumbing, Water Heater Repair,
        /// and the tests pick row 1 for Drain Cleaning and row 3 for Water Heater Repair.
        /// </summary>
        void Row(string list, int n, string text)
        {
            Assert.Null(Screen.Row(list, n, text));
            phone.Pump();
        }

        /// <summary>
        /// Single throws unless exactly one seeded lead has this contentid, so a mistyped id fails
        /// at once; tests change the returned lead before opening pages so the app sees the change.
        /// </summary>
        Lead Lead(int contentid) => phone.Server.Data.leads.Single(l => l.contentid == contentid);

        /// <summary>The city suggestions shown under the city box.</summary>
        List<string> Suggestions()
        {
            // Visibility is read from the list's parent, so a hidden suggestion box yields no
            // suggestions even if the ListView still holds old rows.
            var list = phone.Page.FindByName<View>("listajxcity");
            return ((VisualElement)list.Parent).IsVisible ? Texts(list).ToList() : new List<string>();
        }

        static IEnumerable<string> Texts(Element element)
        {
            // A hidden element stops the walk before its children, so nothing under a hidden
            // container is returned.
            if (element is VisualElement visual && !visual.IsVisible) yield break;
            if (element is Label label && !string.IsNullOrWhiteSpace(label.Text)) yield return label.Text;
            // Children are visited in order and depth-first, so label texts come out in layout
            // order.
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var text in Texts(child)) yield return text;
        }

        /// <summary>The names of the leads the list shows (none when the list is hidden).</summary>
        List<string> Names() => !phone.Page.FindByName<StackLayout>("stacklist").IsVisible ? new List<string>() :
            Screen.Rows(phone.Page.FindByName<ListView>("listdata")).Select(r => Texts(((ViewCell)r.Cell).View).ElementAt(1)).ToList();

        /// <summary>
        /// The page types from the bottom of the navigation stack to the top; tests use it to check
        /// that after a search only Home and one list page remain.
        /// </summary>
        List<Type> Stack() => phone.Page.Navigation.NavigationStack.Select(p => p.GetType()).ToList();

        // Tests

        [Fact]
        public void Typing_part_of_a_city_suggests_the_seeded_cities_and_picking_one_sets_the_location()
        {
            // The lead's city is changed before the app starts and fetches its data.
            Lead(7003).city = "Georgetown";
            OpenSearch();
            // Upper-case input still matches "Georgetown", so matching ignores case.
            Type("txtcity", "GEORG");
            Assert.Equal(new[] { "Georgetown, KY", "Georgetown, TX" }, Suggestions());
            // A part inside the name matches too, after the names that start with it.
            Type("txtcity", "ge");
            Assert.Equal(new[] { "Georgetown, KY", "Georgetown, TX", "Pflugerville, TX" }, Suggestions());

            Tap("Georgetown, KY");
            // Picking a suggestion fills the box with its display text and sets Selcity to a
            // lower-case, hyphenated form: "Georgetown, KY" becomes "georgetown-ky".
            Assert.Equal("Georgetown, KY", phone.Page.FindByName<Entry>("txtcity").Text);
            Assert.Equal("georgetown-ky", ((Search_VM)phone.Page.BindingContext).Selcity);
            Assert.Empty(Suggestions());

            // The picked city counts with its state: Priya's Georgetown is the one in Texas.
            Tap("Search");
            Assert.IsType<Mailresponses>(phone.Page);
            Assert.Empty(Names());
            // With no rows, the list page renders its empty-list message.
            Assert.Contains("You don't have any job at this time.", Screen.Render());
        }

        [Fact]
        public void A_city_with_no_match_shows_no_suggestions_and_a_typed_city_alone_is_no_choice()
        {
            OpenSearch();
            Type("txtcity", "Austin");
            // "Austin" matches only one seeded city.
            Assert.Equal(new[] { "Austin, TX" }, Suggestions());
            // With the server down the lookup fails: no suggestions.
            phone.ServerDown(() =>
            {
                Type("txtcity", "Round Rock");
                Assert.Empty(Suggestions());
            });
            // This lookup runs after ServerDown has returned, so an empty list here means no city
            // matched, not that the request failed.
            Type("txtcity", "Boston");
            Assert.Empty(Suggestions());

            // The log is taken and dropped here so the check after the tap only looks at what the
            // tap adds.
            UserDialogs.Instance.TakeLog();
            Tap("Search");
            // Text typed in the city box without picking a suggestion counts as no choice, so
            // Search shows the toast and stays open.
            Assert.Contains("[toast] Please choose any one of the above", UserDialogs.Instance.TakeLog());
            Assert.IsType<Search>(phone.Page);
        }

        [Fact]
        public void The_listings_services_are_listed_and_one_is_picked()
        {
            OpenSearch();
            Tap("lblservice");
            // Single also asserts that each service row shows exactly one text.
            Assert.Equal(new[] { "Drain Cleaning", "Plumbing", "Water Heater Repair" },
                Screen.Rows(phone.Page.FindByName<ListView>("notintrtype")).Select(r => Texts(((ViewCell)r.Cell).View).Single()));

            Row("notintrtype", 3, "Water Heater Repair");
            Assert.Equal("Water Heater Repair", phone.Page.FindByName<Label>("lblservice").Text);
            // contentlayout is not visible after a service has been picked.
            Assert.False(phone.Page.FindByName<StackLayout>("contentlayout").IsVisible);

            // Left without searching, the service and status chosen do not carry over to the next Search.
            Tap("downarrowGrey.png");
            Row("resptype", 4, "Quote sent");
            // Back is not wrapped in a helper, so its result goes unchecked and Pump is called by
            // hand.
            Screen.Back();
            phone.Pump();
            Tap("searchGrey.png");
            Type("txtname", "maria");
            Tap("Search");
            // Maria Lopez is an Austin Plumbing lead, so a Water Heater Repair service carried
            // over from the left Search would have left her out; this one result shows that
            // nothing carried over.
            Assert.Equal(new[] { "Maria Lopez" }, Names());
        }

        [Fact]
        public void Search_lists_the_leads_of_the_chosen_city_service_status_and_name_and_reopens_with_them()
        {
            OpenSearch();
            Type("txtcity", "aus");
            Tap("Austin, TX");
            Tap("lblservice");
            Row("notintrtype", 2, "Plumbing");
            Tap("Search");

            Assert.IsType<Mailresponses>(phone.Page);
            // The Search page and the list it was opened from are both gone, leaving only the new
            // list above Home.
            Assert.Equal(new[] { typeof(Localservices.Views.Home), typeof(Mailresponses) }, Stack());
            // Austin and Plumbing: not James (Round Rock, drain cleaning) nor Tom (Pflugerville, water heater).
            Assert.Equal(new[] { "Maria Lopez", "Priya Shah", "Alicia Brown" }, Names());

            Tap("searchGrey.png");
            // Reopening Search shows the city and service from the last search.
            Assert.Equal("Austin, TX", phone.Page.FindByName<Entry>("txtcity").Text);
            Assert.Equal("Plumbing", phone.Page.FindByName<Label>("lblservice").Text);
            Tap("downarrowGrey.png");
            Row("resptype", 3, "Call back");
            Tap("Search");
            // Adding the status "Call back" narrows the three Austin Plumbing leads to one.
            Assert.Equal(new[] { "Alicia Brown" }, Names());

            // The name box also finds a customer by mail address.
            Tap("searchGrey.png");
            // Reset goes straight back to the list, so the icon is tapped again to open an empty
            // Search.
            Tap("Reset");
            Tap("searchGrey.png");
            // A partial mail address is enough to match.
            Type("txtname", "priya.shah@");
            Tap("Search");
            Assert.Equal(new[] { "Priya Shah" }, Names());
        }

        [Fact]
        public void Search_from_the_saved_list_reopens_Saved()
        {
            OpenHome();
            Tap("Favourite");
            Assert.IsType<Saved>(phone.Page);
            ((Mailresponses_VM)phone.Page.BindingContext).Tapsearch.Execute(null);
            phone.Pump();
            Assert.IsType<Search>(phone.Page);

            Tap("downarrowGrey.png");
            Row("resptype", 1, "Job done");
            Tap("Search");
            // A search started from Saved returns to Saved and not to Mailresponses.
            Assert.IsType<Saved>(phone.Page);
            Assert.Equal(new[] { typeof(Localservices.Views.Home), typeof(Saved) }, Stack());
            Assert.Contains("James Carter", Screen.Render());
        }

        [Fact]
        public void Nothing_chosen_asks_for_a_choice_and_reset_lists_every_lead()
        {
            OpenSearch();
            Tap("lblservice");
            Row("notintrtype", 1, "Drain Cleaning");
            Tap("Search");
            // The service alone, without city or name, is a valid choice.
            Assert.Equal(new[] { "James Carter" }, Names());

            Tap("searchGrey.png");
            Tap("Reset");
            Assert.IsType<Mailresponses>(phone.Page);
            // Reset leaves Search and shows the list without any filter.
            Assert.Equal(new[] { "Maria Lopez", "James Carter", "Priya Shah" }, Names());

            // Reset cleared the chosen service, so a search now has nothing chosen.
            Tap("searchGrey.png");
            UserDialogs.Instance.TakeLog();
            Tap("Search");
            Assert.Contains("[toast] Please choose any one of the above", UserDialogs.Instance.TakeLog());
            Assert.IsType<Search>(phone.Page);
        }

        [Fact]
        public void The_date_filter_keeps_the_leads_of_a_custom_range_or_of_today()
        {
            var today = DateTime.Today;
            // Dates are relative to today: 7001 at 9:00 today, then 5, 12, 40 and 70 days ago.
            Lead(7001).crdate = today.AddHours(9);
            Lead(7002).crdate = today.AddDays(-5);
            Lead(7003).crdate = today.AddDays(-12);
            Lead(7004).crdate = today.AddDays(-40);
            Lead(7005).crdate = today.AddDays(-70);
            OpenHome();
            Tap("Leads sent");

            Tap("filterIcon.png");
            Assert.IsType<Datefilter>(phone.Page);
            Tap("Custom");
            Type("startDatePicker", today.AddDays(-15).ToString("yyyy-MM-dd"));
            // The range runs from 15 to 3 days ago, so it holds the leads from 5 and 12 days ago;
            // 7001 falls after its end, and 7004 and 7005 fall before its start.
            Type("endDatePicker", today.AddDays(-3).ToString("yyyy-MM-dd"));
            // A phone on the Persian calendar still sends Gregorian dates.
            phone.OnPersianCalendar(() =>
            {
                Tap("Update");
                // Update closes Datefilter and leaves one list page above Home.
                Assert.Equal(new[] { typeof(Localservices.Views.Home), typeof(Mailresponses) }, Stack());
                Assert.Equal(new[] { "James Carter", "Priya Shah" }, Names());

                Tap("filterIcon.png");
                Tap("Today");
                // Only 7001 falls on today; its 9:00 time checks that the filter covers the whole
                // day and not only midnight.
                Assert.Equal(new[] { "Maria Lopez" }, Names());

                Tap("filterIcon.png");
                Tap("All");
                // All drops the date range and shows the unfiltered list again.
                Assert.Equal(new[] { "Maria Lopez", "James Carter", "Priya Shah" }, Names());
            });
        }
    }
}
