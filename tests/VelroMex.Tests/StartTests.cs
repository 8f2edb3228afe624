// Tests of the app's start (Welcomescreen routing) on the phone stand-in.
using System.Linq;
using VelroMex.Home.Views;
using VelroMex.Signin.Views;
using Xamarin.Forms;
using Xunit;

namespace VelroMex.Tests
{
    /// <summary>
    /// Shares the PhoneFixture collection, so it runs apart from the other phone tests.
    /// </summary>
    [Collection("phone")]
    public class StartTests
    {
        readonly PhoneFixture phone;

        public StartTests(PhoneFixture phone)
        {
            this.phone = phone;
            phone.Reset();
        }

        [Fact]
        public void Without_a_saved_login_the_app_shows_FirstLogin()
        {
            var app = phone.StartApp();

            var stack = ((NavigationPage)app.MainPage).Navigation.NavigationStack;
            // Welcomescreen stays at the bottom of the stack, with FirstLogin pushed above it.
            Assert.Equal(new[] { typeof(Welcomescreen), typeof(FirstLogin) }, stack.Select(p => p.GetType()));
            Assert.IsType<FirstLogin>(phone.Page);
            // Render's text shows that FirstLogin's email entry is on screen.
            Assert.Contains("[entry lblemail]", VelroMex.Phone.Screen.Render());
        }
    }
}
