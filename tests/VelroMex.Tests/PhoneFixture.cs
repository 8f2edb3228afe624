// Shared test set-up: the phone platform stand-in and the replacement backend, started once for
// all tests (the app's state is process-wide, so the tests run one at a time), with settings kept
// in a temporary file. Reset() puts the stand-ins, the settings and the data back before a test.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.Messaging;
using Rg.Plugins.Popup.Services;
using VelroMex.Helpers;
using VelroMex.Phone;
using VelroMex.Server;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelroMex.Tests
{
    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture> { }

    public sealed class PhoneFixture : IDisposable
    {
        public PhoneFixture()
        {
            SettingsFile = Path.Combine(Path.GetTempPath(), "velromex-tests-" + Guid.NewGuid().ToString("N") + ".settings");
            Environment.SetEnvironmentVariable("VELROMEX_SETTINGS", SettingsFile);

            Url = "http://127.0.0.1:" + FreePort();
            Server = new BackendServer();
            Server.Start(Url);
            Commonsettings.ServicesAPI = Url;
            Commonsettings.LoginAPI = Url;
            Commonsettings.CallAPI = Url;
            Commonsettings.AndroidStoreURL = Url + "/store/apps/details";

            Platform = HeadlessPlatform.Start();
        }

        public string SettingsFile { get; }
        public string Url { get; }
        public BackendServer Server { get; }
        public HeadlessPlatform Platform { get; }

        /// <summary>Before a test: no saved settings, seeded data, online, no dialog, popup, call or mail left over.</summary>
        public void Reset()
        {
            Platform.Loop.Enter();
            File.Delete(SettingsFile);
            Server.Reset();
            CrossConnectivity.Current.IsConnected = true;
            UserDialogs.Instance.Answer(false);
            UserDialogs.Instance.HideLoading();
            UserDialogs.Instance.TakeLog();
            while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync();
            lock (CrossMessaging.Current.PhoneDialer.Calls) CrossMessaging.Current.PhoneDialer.Calls.Clear();
            lock (CrossMessaging.Current.EmailMessenger.Sent) CrossMessaging.Current.EmailMessenger.Sent.Clear();
            Platform.TakeOpenedUris();
            App.notificationid = 0;
            App.adid = App.resptype = App.respid = "";
            App.isstartpage = "0";
        }

        /// <summary>Starts a new App on the phone stand-in (as the text host does) and runs it until idle.</summary>
        public App StartApp()
        {
            var app = Platform.Launch(() => new App());
            // Welcomescreen routes after a short delay and a first request on a cold start: wait for it.
            Pump();
            for (var i = 0; i < 50 && Page is VelroMex.Home.Views.Welcomescreen; i++) Platform.Loop.RunFor(100);
            Pump();
            return app;
        }

        /// <summary>Runs the UI thread until it is idle (no work queued and no request open for a moment).</summary>
        public void Pump() => Platform.Loop.RunUntilIdle();

        /// <summary>The page the user sees now (below any popup).</summary>
        public Page Page => Screen.Page;

        /// <summary>Runs step with the server stopped (the phone stays online), then starts it again.</summary>
        public void ServerDown(Action step)
        {
            Server.Stop();
            try { step(); }
            finally { Server.Start(Url); }
        }

        /// <summary>Runs step on a phone set to the Persian calendar (its own year is 1405), then restores the culture.</summary>
        public void OnPersianCalendar(Action step)
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("fa-IR");
            try { step(); }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            Server.Dispose();
            File.Delete(SettingsFile);
        }
    }
}
