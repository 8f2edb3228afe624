// Tests of the Home dashboard (Home, Home_VM, Res_Popup, NoAccess) on the phone stand-in against
// the replacement server: counts and banners, choosing the listing, tiles, footer, access check,
// support mail and the update check.
using System;
using System.Linq;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using VelroMex.Helpers;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using VelroMex.Localservices.Views;
using VelroMex.Phone;
using Xamarin.Forms;
using Xunit;
using HomePage = VelroMex.Localservices.Views.Home;

namespace VelroMex.Tests
{
    [Collection("phone")]
    public class HomeTests : IDisposable
    {
        readonly PhoneFixture phone;

        public HomeTests(PhoneFixture phone)
        {
            this.phone = phone;
            phone.Reset();
            Dispose();
        }

        // The chosen listing is kept in statics; later tests start without one.
        public void Dispose()
        {
            Res_Popup.adid = Commonsettings.Adid = Commonsettings.Adtitle = "";
        }

        void Tap(string text) => Done(Screen.Tap(text));
        void Row(string list, int n) => Done(Screen.Row(list, n));
        void Done(string problem) { if (problem != null) Assert.Fail(problem + "\n" + Shown); phone.Pump(); }
        void Back() { Screen.Back(); phone.Pump(); }
        static string Shown => Screen.Render();
        static Home_VM Dashboard => (Home_VM)Assert.IsType<HomePage>(Screen.Page).BindingContext;

        /// <summary>Starts the app with Dana (an owner) signed in, or her executive execemail; it lands on Home.</summary>
        void SignIn(string execemail = "")
        {
            Commonsettings.UserEmail = "dana@example.com";
            Commonsettings.UserPid = "101";
            Commonsettings.UserName = "Dana Reyes";
            Commonsettings.Userguserid = "9001";
            Commonsettings.ExecEmail = execemail;
            phone.StartApp();
            // Welcomescreen routes after a short delay (StartTimer), which a cold start can outlast.
            for (int i = 0; i < 20 && phone.Page is VelroMex.Home.Views.Welcomescreen; i++) phone.Pump();
            Assert.IsType<HomePage>(phone.Page);
        }

        /// <summary>Opens the listing chooser and taps row n (the prime listings in seed order: 501, 502, 504, 505).</summary>
        void Choose(int n)
        {
            Tap("adtitle");
            Row("AdList", n);
        }

        /// <summary>Lets the carousel's timer turn (every 5 s) until it shows the banner with text.</summary>
        void WaitForBanner(string text)
        {
            for (int i = 0; i < 24 && !Shown.Contains(text); i++) phone.Platform.Loop.RunFor(500);
            Assert.Contains(text, Shown);
        }

        static int[] Counts(Home_VM vm) => new[] { vm.totalleads, vm.Inprogresslead, vm.completedlead, vm.Missedjobs, vm.reviewscnt, vm.feedbackcnt, vm.assuredleads, vm.deliveredleads, vm.Rejectedjobs };

        [Fact]
        public void The_dashboard_shows_the_chosen_listings_counts_and_both_banners()
        {
            SignIn();
            Choose(1);

            Assert.Contains("Reyes Plumbing and Drains", Shown);
            Assert.Equal(new[] { 5, 1, 1, 2, 1, 1, 2, 1, 0 }, Counts(Dashboard));
            Assert.Equal(new[] { "You have got 7 new job notifications.", "1 new customers wants to do business with you, connect now." },
                Dashboard.daysdata.Select(b => b.adcnttext));
            Assert.Equal(2, Dashboard.adcnt);
            Assert.Contains("You have got 7 new job notifications.", Shown);
            Assert.DoesNotContain("Your listing has expired.", Shown);
        }

        [Fact]
        public void One_banner_no_data_and_an_expired_listing()
        {
            // Signed in, no listing chosen yet: the server has no row, the fallback banner shows.
            SignIn();
            Assert.Equal(new[] { ("Grow your business by contacting the customers", "1") }, Dashboard.daysdata.Select(b => (b.adcnttext, b.resptyep)));
            Assert.Equal(new int[9], Counts(Dashboard));

            // One open job and no customer: only the new-jobs banner; the timer keeps it in place.
            Choose(3);
            Assert.Equal(new[] { ("You have got 1 new job notifications.", "0") }, Dashboard.daysdata.Select(b => (b.adcnttext, b.resptyep)));
            phone.Platform.Loop.RunFor(5500);
            Assert.Equal(0, ((CarouselView)phone.Page.FindByName("MainCarouselView")).Position);

            // Expired, with nothing yet: the expired state and the fallback banner.
            Choose(4);
            Assert.True(Dashboard.Isexpired);
            Assert.Contains("Your listing has expired.", Shown);
            Assert.Contains("Grow your business by contacting the customers", Shown);
        }

        [Fact]
        public void Check_details_here_opens_Jobs_on_one_banner_and_Mailresponses_on_the_other()
        {
            SignIn();
            Choose(1);
            WaitForBanner("You have got 7 new job notifications.");
            Tap("Check details here");
            Assert.IsType<Jobs>(phone.Page);
            Back();

            WaitForBanner("1 new customers wants to do business with you, connect now.");
            // A phone on the Persian calendar still sends today's Gregorian date.
            phone.OnPersianCalendar(() => Tap("Check details here"));
            Assert.IsType<Mailresponses>(phone.Page);
            Assert.Contains("Maria Lopez", Shown);
        }

        [Fact]
        public void Each_tile_opens_its_list()
        {
            SignIn();
            Choose(1);

            Tap("Missed jobs");
            Assert.IsType<Missedjobs>(phone.Page);
            Back();

            // Mailresponses: all (the first page), yet to respond (flag "9"), job done (flag "1"); on a
            // phone with the Persian calendar too, whose own year (1405) would end the range before them.
            phone.OnPersianCalendar(() =>
            {
                foreach (var (tile, names) in new[] { ("Leads sent", new[] { "Maria Lopez", "James Carter", "Priya Shah" }),
                    ("Lead yet to respond", new[] { "Maria Lopez" }), ("Job done", new[] { "Tom Nguyen" }) })
                {
                    Tap(tile);
                    Assert.IsType<Mailresponses>(phone.Page);
                    Assert.Equal(names.Length, Screen.Rows(phone.Page.FindByName<ListView>("listdata")).Count);
                    Assert.All(names, name => Assert.Contains(name, Shown));
                    Back();
                }
            });

            foreach (var (tile, id) in new[] { ("Mail not replied", 7), ("Email replied", 5), ("Call connected", 4), ("Appointment fixed", 6),
                ("Not reviewed", 9), ("Completed", 11), ("Reviews", 8), ("Lead feedback", 10) })
            {
                Tap(tile);
                Assert.IsType<Response>(phone.Page);
                Assert.Equal((id, id.ToString(), id.ToString()), (Home_VM.homepage_FilterID, Lead_VM._sortdata, Lead_VM.sFilterid));
                Back();
            }
        }

        [Fact]
        public void The_chooser_lists_the_prime_listings_marks_the_current_one_and_shows_Home_for_another()
        {
            SignIn();
            Choose(1);
            Tap("adtitle");
            var popup = Assert.IsType<Res_Popup>(PopupNavigation.Instance.PopupStack.Single());
            var rows = ((System.Collections.Generic.IEnumerable<Res_Popup_Details>)popup.FindByName<ListView>("AdList").ItemsSource).ToList();
            Assert.Equal(new[] { ("Reyes Plumbing and Drains", "RadioButtonChecked.png"), ("Reyes Water Heaters", "RadioButtonUnChecked.png"),
                ("Reyes Gas Lines", "RadioButtonUnChecked.png"), ("Reyes Sewer Service", "RadioButtonUnChecked.png") },
                rows.Select(r => (r.adtitle, r.image)));

            Row("AdList", 2);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Equal(("502", "Reyes Water Heaters"), (Commonsettings.Adid, Commonsettings.Adtitle));
            Assert.Equal(3, phone.Page.Navigation.NavigationStack.Count);
            Assert.Contains("Reyes Water Heaters", Shown);
            Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 0, 0, 0 }, Counts(Dashboard));

            // Without the server the chooser stays empty, and its spinner stops.
            phone.ServerDown(() =>
            {
                Tap("adtitle");
                Assert.False(PopupNavigation.Instance.PopupStack.Single().FindByName<ActivityIndicator>("loading").IsRunning);
            });
        }

        [Fact]
        public void An_executive_without_the_right_gets_NoAccess_one_with_it_and_an_owner_go_on()
        {
            SignIn("grace.kim@example.com");
            Tap("Responses");
            Assert.IsType<NoAccess>(phone.Page);
            Back();
            Tap("Mail not replied");
            Assert.IsType<NoAccess>(phone.Page);

            SignIn("luis.ortega@example.com");
            Tap("Responses");
            Assert.IsType<Jobs>(phone.Page);

            SignIn();
            Tap("Responses");
            Assert.IsType<Jobs>(phone.Page);
        }

        [Fact]
        public void The_footer_opens_Favourites_More_Home_and_Profile()
        {
            SignIn();
            Tap("Favourite");
            Assert.IsType<Saved>(phone.Page);
            Back();
            Tap("More");
            Assert.IsType<More>(phone.Page);
            Back();

            Choose(2);
            Tap("Home");
            Assert.Single(phone.Page.Navigation.NavigationStack);
            Tap("Profile");
            Assert.IsType<LS_Profile>(phone.Page);
        }

        [Fact]
        public void Offline_the_no_internet_block_shows_and_Retry_reloads_once_online()
        {
            SignIn();
            CrossConnectivity.Current.IsConnected = false;
            // Home_VM looks for the block on the page below the new Home while it is being built.
            Choose(2);
            Back();
            Assert.Contains("Whoops!", Shown);
            Assert.DoesNotContain("Leads sent", Shown);

            Tap("Retry");
            Assert.Contains("Whoops!", Shown);

            CrossConnectivity.Current.IsConnected = true;
            Tap("Retry");
            Assert.DoesNotContain("Whoops!", Shown);
            Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 0, 0, 0 }, Counts(Dashboard));
        }

        [Fact]
        public void Email_us_mails_support()
        {
            SignIn();
            Tap("Email us");
            Assert.Contains("[mail] support@vendor.example |  | ", Shown);
        }

        [Fact]
        public void A_new_store_version_brings_the_update_confirm_whose_answer_opens_the_store_and_the_same_version_nothing()
        {
            lock (phone.Server.Data) phone.Server.Data.appversion = "1.1.0";
            SignIn();
            Assert.Equal("New version availiable (Update)", UserDialogs.Instance.ConfirmText);
            UserDialogs.Instance.Answer(false);
            phone.Pump();
            Assert.Equal(new[] { phone.Url + "/store/apps/details" }, phone.Platform.TakeOpenedUris());

            // Once per start: another Home does not ask again.
            Choose(1);
            Assert.Null(UserDialogs.Instance.ConfirmText);

            lock (phone.Server.Data) phone.Server.Data.appversion = Commonsettings.Userappversion;
            SignIn();
            Assert.Null(UserDialogs.Instance.ConfirmText);
            Assert.Empty(phone.Platform.TakeOpenedUris());
        }
    }
}
