// Tests of the account area on the phone stand-in: the More menu, executives and their rights,
// campaigns, the profile and logging out.
using System.Linq;
using Acr.UserDialogs;
using Plugin.Connectivity;
using VelroMex.Helpers;
using VelroMex.Localservices.Views;
using VelroMex.Phone;
using VelroMex.Signin.Views;
using Xamarin.Forms;
using Xunit;

namespace VelroMex.Tests
{
    /// <summary>
    /// The "phone" collection, which FeedbackTests also joins, keeps these tests from running in
    /// parallel with others that use the same PhoneFixture. xUnit builds a new instance for each
    /// test, so the constructor's Reset runs before every test.
    /// </summary>
    [Collection("phone")]
    public class AccountTests
    {
        readonly PhoneFixture phone;

        public AccountTests(PhoneFixture phone)
        {
            this.phone = phone;
            phone.Reset();
        }

        /// <summary>
        /// Puts Dana's e-mail, name and pid into Commonsettings before the app starts, so it opens
        /// signed in. The logout test shows that with these empty the app lands on FirstLogin
        /// instead.
        /// </summary>
        void SignIn()
        {
            Commonsettings.UserEmail = "dana@example.com";
            Commonsettings.UserName = "Dana Reyes";
            Commonsettings.UserPid = "101";
            Start();
        }

        /// <summary>
        /// Starts the app and waits past the welcome screen for at most 20 pumps. If it is still
        /// showing after that, the loop just stops and the page is left as it is, so the test's
        /// next assertion reports it.
        /// </summary>
        App Start()
        {
            var app = phone.StartApp();
            // Welcomescreen routes after a short delay (StartTimer), which a cold start can outlast.
            for (int i = 0; i < 20 && phone.Page is VelroMex.Home.Views.Welcomescreen; i++) phone.Pump();
            return app;
        }

        /// <summary>
        /// Screen.Tap, Type and Row return null on success or a text naming the problem. Done turns
        /// that text into a failure and adds the rendered screen, so the message shows what was on
        /// screen. Otherwise it pumps, so the step's asynchronous work and navigation finish before
        /// the next step runs.
        /// </summary>
        void Tap(string text) => Done(Screen.Tap(text));
        void Type(string field, string value) => Done(Screen.Type(field, value));
        void Row(string list, int n, string text = null) => Done(Screen.Row(list, n, text));
        void Done(string problem) { if (problem != null) Assert.Fail(problem + "\n" + Shown); phone.Pump(); }
        /// <summary>
        /// The result of Screen.Back is not checked, unlike the helpers above.
        /// </summary>
        void Back() { Screen.Back(); phone.Pump(); }

        static int RowCount(string list) => Screen.Rows(Screen.Page.FindByName<ListView>(list)).Count;

        static string Shown => Screen.Render();

        /// <summary>
        /// Reads the backend's data directly, not through the app, keeping only the executives of
        /// one business. They stay in stored order, so Last() is the one added most recently.
        /// </summary>
        System.Collections.Generic.List<Server.Executive> Executives(string bizemail) =>
            phone.Server.Data.executives.Where(e => e.bizemail == bizemail).ToList();

        void OpenExecutives()
        {
            SignIn();
            Tap("More");
            Tap("Executives management");
            Assert.IsType<Executivelist>(phone.Page);
        }

        /// <summary>
        /// The title check makes sure the add form opened and not the edit form, which has the
        /// title "Executive Management". The mobile number goes into the entry named lblph.
        /// </summary>
        void FillNewExecutive(string name, string email, string mobile)
        {
            Tap("Add Executive");
            Assert.Equal("Add New Executives", phone.Page.Title);
            Type("txtname", name);
            Type("txtemail", email);
            Type("lblph", mobile);
        }

        [Fact]
        public void More_opens_each_entry()
        {
            SignIn();
            Tap("More");
            Assert.IsType<More>(phone.Page);
            Tap("Executives management");
            Assert.IsType<Executivelist>(phone.Page);
            Back();
            Tap("Campaign Management");
            Assert.IsType<Campaign>(phone.Page);
            Back();
            Tap("Profile");
            Assert.IsType<LS_Profile>(phone.Page);
            Tap("More");
            Tap("Home");
            Assert.IsType<VelroMex.Localservices.Views.Home>(phone.Page);
        }

        [Fact]
        public void Executives_are_listed_and_one_is_added_with_a_role_and_two_rights()
        {
            // The seed data gives Dana's business two executives, Luis as row 1 and Grace as row
            // 2.
            OpenExecutives();
            Assert.Contains("1. Luis Ortega | Manager | luis.ortega@example.com | 5125550111 | Delete", Shown);
            Assert.Contains("2. Grace Kim | Executive", Shown);

            FillNewExecutive("Ana Diaz", "ana.diaz@example.com", "5125550199");
            Assert.Contains("Reyes Plumbing and Drains", Shown);
            // Row 2 of the role popup is the one that gets stored as the designation "Manager", as
            // the assertions below show.
            Tap("Role");
            Row("listdata", 2);
            Tap("Leads and responses");
            Tap("Campaigns");
            // The first Submit fails while the server is down. The form must stay open with the
            // loading hidden, and the plain Submit that follows then succeeds.
            phone.ServerDown(() => Tap("Submit"));
            Assert.IsType<Addpermission>(phone.Page);
            Assert.False(UserDialogs.Instance.IsLoading);
            Tap("Submit");

            Assert.IsType<Executivelist>(phone.Page);
            // The stack ends Home > More > Executivelist, so after saving, the add form was popped
            // rather than a second Executivelist pushed on top.
            Assert.Equal(new[] { typeof(VelroMex.Localservices.Views.Home), typeof(More), typeof(Executivelist) },
                phone.Page.Navigation.NavigationStack.Select(p => p.GetType()));
            Assert.Contains("3. Ana Diaz | Manager | ana.diaz@example.com | 5125550199 | Delete", Shown);
            var added = Executives("dana@example.com").Last();
            // The ticked rights' ids are joined by commas in the order they were ticked. Leads and
            // responses gives 66 and Campaigns gives 7, so the result is "66,7"; the edit test
            // shows 66 alone once Campaigns is unticked.
            Assert.Equal(("Manager", "66,7"), (added.designation, added.roleid));

            // The next one starts with no rights: none ticked is refused, one ticked saves just that one.
            Row("listdata", 2, "Delete");
            // Deleting row 2 first brings the business back to two executives, under the limit of
            // three seen in the next test, so Ben is not refused for the count.
            FillNewExecutive("Ben Ito", "ben.ito@example.com", "5125550188");
            // TakeLog empties the dialog log here, so the next TakeLog holds only what this Submit
            // produced.
            UserDialogs.Instance.TakeLog();
            Tap("Submit");
            Assert.Equal(new[] { "[toast] Please select Rights" }, UserDialogs.Instance.TakeLog());
            Tap("Jobs");
            Tap("Submit");
            // With only Jobs ticked the roleid is its single id, "5", with no comma.
            Assert.Equal("5", Executives("dana@example.com").Last().roleid);
        }

        [Fact]
        public void Adding_refuses_an_empty_name_or_email_a_fourth_executive_and_a_taken_email()
        {
            OpenExecutives();
            FillNewExecutive("", "ana.diaz@example.com", "5125550199");
            // Ticking a right first means the refusals that follow come from the name and e-mail,
            // not from a missing right.
            Tap("Jobs");
            UserDialogs.Instance.TakeLog();
            Tap("Submit");
            Assert.Equal(new[] { "[toast] Please enter a valid username" }, UserDialogs.Instance.TakeLog());
            Type("txtname", "Ana Diaz");
            Type("txtemail", "");
            Tap("Submit");
            Assert.Equal(new[] { "[toast] Please enter your email" }, UserDialogs.Instance.TakeLog());
            // Neither refusal reached the server: the business still has its two seeded
            // executives.
            Assert.Equal(2, Executives("dana@example.com").Count);

            // Another business's executive: refused although this business has room.
            Type("txtemail", "nia.okafor@example.com");
            Tap("Submit");
            Assert.Equal("You can add 3 executives only (OK)", UserDialogs.Instance.ConfirmText);
            // Answer closes the confirm, and the pump lets the page carry on after it.
            UserDialogs.Instance.Answer(true);
            phone.Pump();

            // A new e-mail once the business has three executives.
            phone.Server.Data.executives.Add(new Server.Executive { userpermissionid = "9", bizemail = "dana@example.com", loginname = "Third", emailid = "third@example.com" });
            Type("txtemail", "ana.diaz@example.com");
            Tap("Submit");
            Assert.Equal("You can add 3 executives only (OK)", UserDialogs.Instance.ConfirmText);
            UserDialogs.Instance.Answer(true);
            phone.Pump();
            // After this refusal the form stays open, the count stays at three and the new address
            // is not stored.
            Assert.IsType<Addpermission>(phone.Page);
            Assert.Equal(3, Executives("dana@example.com").Count);
            Assert.DoesNotContain(phone.Server.Data.executives, e => e.emailid == "ana.diaz@example.com");
        }

        [Fact]
        public void The_add_form_opened_while_the_server_fails_still_opens_its_popups()
        {
            OpenExecutives();
            // Only the requests made while the add form opens fail here. Tapping Assign Business
            // and Role afterwards must still show their popup layouts.
            phone.ServerDown(() => Tap("Add Executive"));
            Tap("Assign Business");
            Assert.True(phone.Page.FindByName<ContentView>("bizcontentlayout").IsVisible);
            Tap("Role");
            Assert.True(phone.Page.FindByName<ContentView>("contentlayout").IsVisible);
        }

        [Fact]
        public void An_executive_is_edited()
        {
            OpenExecutives();
            // Tapping the name in row 1 opens the edit form for Luis, with his rights already
            // ticked.
            Row("listdata", 1, "Luis Ortega");
            Assert.Equal("Executive Management", phone.Page.Title);
            // Descendants walks LogicalChildren, hidden elements included, so every right's
            // CheckBox is found: four in all, two of them ticked.
            var boxes = Descendants(phone.Page).OfType<VelroMex.Localservices.Views.CheckBox>().ToList();
            Assert.Equal(new[] { "Leads and responses", "Campaigns" }, boxes.Where(b => b.IsChecked).Select(b => b.Title));
            Assert.Equal(4, boxes.Count);
            Assert.Contains("[entry txtemail] luis.ortega@example.com", Shown);
            // In edit mode the e-mail entry is disabled, so an executive's address cannot be
            // changed.
            Assert.False(((Entry)phone.Page.FindByName("txtemail")).IsEnabled);

            Type("lblph", "5125550177");
            // Campaigns starts ticked, so this tap unticks it and only Leads and responses (66) is
            // saved.
            Tap("Campaigns");
            Tap("Submit");

            Assert.IsType<Executivelist>(phone.Page);
            Assert.Contains("1. Luis Ortega | Manager | luis.ortega@example.com | 5125550177 | Delete", Shown);
            Assert.Equal("66", Executives("dana@example.com")[0].roleid);
            Assert.Equal(2, Executives("dana@example.com").Count);

            // A right whose id is part of a ticked one's ("6" in "66") is added too.
            phone.Server.Data.rights.Single(r => r.comments == "Reviews").roleid = "6";
            Row("listdata", 1, "Luis Ortega");
            Tap("Reviews");
            Tap("Submit");
            Assert.Equal("66,6", Executives("dana@example.com")[0].roleid);
        }

        /// <summary>
        /// Depth-first, each element before its children. Unlike FeedbackTests.Visible, it does not
        /// skip invisible elements.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Element> Descendants(Element root) =>
            root.LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        [Fact]
        public void An_executive_is_deleted()
        {
            OpenExecutives();
            // A delete that fails keeps both rows and hides the loading. The retry then removes
            // Grace, leaving only Luis in the backend.
            phone.ServerDown(() => Row("listdata", 2, "Delete"));
            Assert.False(UserDialogs.Instance.IsLoading);
            Assert.Equal(2, RowCount("listdata"));
            Row("listdata", 2, "Delete");
            Assert.Equal(1, RowCount("listdata"));
            Assert.Equal(new[] { "luis.ortega@example.com" }, Executives("dana@example.com").Select(e => e.emailid));
        }

        void OpenCampaigns()
        {
            SignIn();
            Tap("More");
            Tap("Campaign Management");
            Assert.IsType<Campaign>(phone.Page);
        }

        [Fact]
        public void A_campaign_is_paused_for_chosen_days_and_resumed()
        {
            OpenCampaigns();
            Assert.Contains("1. Ad Id: 501 | (image OnButton2.png) | Plumbing | Total paid amount: $300.00", Shown);
            // In the seed data 502 is already paused, so its row shows the Off image and the days
            // message.
            Assert.Contains("2. Ad Id: 502 | (image OffButton2.png) | Water Heater Repair | Total paid amount: $150.00 | Your campaign is disabled for 4days. Please enable it to get leads", Shown);

            // Tapping the On image in row 1 opens the days popup (contentlayout).
            Row("listdata", 1, "OnButton2.png");
            Assert.True(phone.Page.FindByName<ContentView>("contentlayout").IsVisible);
            // Picking row 3 of listdays pauses the campaign for 3 days, as the row's new message
            // shows. The popup closes afterwards.
            Row("listdays", 3);
            Assert.False(phone.Page.FindByName<ContentView>("contentlayout").IsVisible);
            Assert.Contains("1. Ad Id: 501 | (image OffButton2.png) | Plumbing | Total paid amount: $300.00 | Your campaign is disabled for 3days.", Shown);

            // A resume that fails hides the loading. The plain tap after it then resumes the
            // campaign.
            phone.ServerDown(() => Row("listdata", 1, "OffButton2.png"));
            Assert.False(UserDialogs.Instance.IsLoading);
            Row("listdata", 1, "OffButton2.png");
            // The trailing newline checks that the row now ends right after the amount, with no
            // disabled message left.
            Assert.Contains("1. Ad Id: 501 | (image OnButton2.png) | Plumbing | Total paid amount: $300.00\n", Shown);
            var campaign = phone.Server.Data.campaigns.Single(c => c.adid == "501");
            // Resuming sets adstatus and days back to "0". The backend counted the one pause made
            // above.
            Assert.Equal(("0", "0", 1), (campaign.adstatus, campaign.days, campaign.pauses));

            // A campaign the server no longer has: its resume is refused and the loading goes.
            phone.Server.Data.campaigns.RemoveAll(c => c.adid == "502");
            Row("listdata", 2, "OffButton2.png");
            Assert.False(UserDialogs.Instance.IsLoading);
        }

        [Fact]
        public void A_pause_past_the_limit_is_answered_with_its_message()
        {
            // The campaign starts with three pauses already recorded, so the next pause is refused
            // with the maximum-attempt toast.
            phone.Server.Data.campaigns.Single(c => c.adid == "501").pauses = 3;
            OpenCampaigns();
            Row("listdata", 1, "OnButton2.png");
            UserDialogs.Instance.TakeLog();
            Row("listdays", 2);
            Assert.Equal(new[] { "[toast] You have reached maximum attempt" }, UserDialogs.Instance.TakeLog());
            Assert.False(phone.Page.FindByName<ContentView>("contentlayout").IsVisible);
            Assert.False(UserDialogs.Instance.IsLoading);
            // The refused pause leaves the campaign on, with the popup closed and no loading
            // shown.
            Assert.Contains("1. Ad Id: 501 | (image OnButton2.png)", Shown);
        }

        [Fact]
        public void The_profile_is_shown_and_log_out_after_confirming_shows_FirstLogin_also_after_a_restart()
        {
            SignIn();
            Tap("Profile");
            Assert.IsType<LS_Profile>(phone.Page);
            foreach (var text in new[] { "Dana Reyes", "12 Main Street", "dana@example.com", "5551234567", "Logout" })
                Assert.Contains(text, Shown);

            Tap("Logout");
            // Answering No keeps the profile open and the session's e-mail as it was.
            Assert.Equal("Confirm: Are you sure? (Yes/No)", UserDialogs.Instance.ConfirmText);
            UserDialogs.Instance.Answer(false);
            phone.Pump();
            Assert.IsType<LS_Profile>(phone.Page);
            Assert.Equal("dana@example.com", Commonsettings.UserEmail);

            Tap("Logout");
            UserDialogs.Instance.Answer(true);
            phone.Pump();
            Assert.IsType<FirstLogin>(phone.Page);
            // Concatenating the three settings gives "" only if each one is empty or null, so all
            // three were cleared.
            Assert.Equal("", Commonsettings.UserEmail + Commonsettings.UserPid + Commonsettings.UserName);

            // A fresh start still shows FirstLogin, so the cleared session survives a restart.
            Start();
            Assert.IsType<FirstLogin>(phone.Page);
        }

        [Fact]
        public void The_profile_opens_when_its_request_fails()
        {
            SignIn();
            // When the profile request fails, the page must still open and the loading must be
            // hidden.
            phone.ServerDown(() => Tap("Profile"));
            Assert.IsType<LS_Profile>(phone.Page);
            Assert.False(UserDialogs.Instance.IsLoading);
        }

        [Fact]
        public void The_profile_picture_opens_Edit_Profile_which_refuses_an_empty_name_and_a_short_mobile()
        {
            // Set before the app starts, so Edit Profile shows this number in txtcontactphone.
            Commonsettings.UserMobileno = "5551234567";
            SignIn();
            Tap("Profile");
            Tap("profilepic");
            foreach (var text in new[] { "Edit Profile", "[entry contactname] Dana Reyes", "[entry contactemail] dana@example.com", "[entry txtcontactphone] 5551234567" })
                Assert.Contains(text, Shown);

            Type("contactname", "");
            Tap("Apply");
            // The refusal is shown as the entry's placeholder text, not as a toast, and the form
            // stays open.
            Assert.Equal("Please enter a valid name", ((Entry)phone.Page.FindByName("contactname")).Placeholder);
            Type("contactname", "Dana Reyes");
            Type("txtcontactphone", "55512");
            Tap("Apply");
            // Five digits are refused; ten are accepted below, and Apply then returns to
            // LS_Profile.
            Assert.Equal("Minimum 10 digits required", ((Entry)phone.Page.FindByName("txtcontactphone")).Placeholder);
            Type("txtcontactphone", "5551234567");
            Tap("Apply");
            Assert.IsType<LS_Profile>(phone.Page);

            // Offline the form is not refreshed: the name still starts as the stored name.
            CrossConnectivity.Current.IsConnected = false;
            Tap("profilepic");
            Assert.Contains("[entry contactname] Dana Reyes", Shown);
        }

        [Fact]
        public void Without_a_login_the_profile_offers_Login_which_opens_the_sign_in()
        {
            // No session settings are set here. The profile is pushed directly onto the started
            // app's stack.
            var app = Start();
            app.MainPage.Navigation.PushAsync(new LS_Profile());
            phone.Pump();
            Assert.Contains("Guest", Shown);
            Assert.DoesNotContain("Logout", Shown);
            Tap("Login");
            // The sign-in opens as a modal page, so the test reads the last page of ModalStack,
            // not of NavigationStack.
            Assert.IsType<Login>(app.MainPage.Navigation.ModalStack.Last());
        }
    }
}
