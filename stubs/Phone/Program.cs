// The program's start and the plain text host: starts the replacement backend in-process, the
// phone platform stand-in, and the app; then reads one command a line (keyboard or pipe), runs
// the UI thread until it is idle after each, and prints the screen. Commands: README.md.
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using VelroMex.Helpers;
using VelroMex.Server;

namespace VelroMex.Phone
{
    public static class Program
    {
        const string Url = "http://127.0.0.1:5000";
        const string Usage = "commands: show | tap TEXT | type FIELD = VALUE | row [LIST] N [TEXT] | scroll [LIST] | yes | no | back | online | offline | notify adid=A resptype=T respid=R | quit";

        /// <summary>Starts the phone; the argument offline starts it with the connection off.</summary>
        public static int Main(string[] args)
        {
            using var server = new BackendServer();
            server.Start(Url);
            Commonsettings.ServicesAPI = Url;
            Commonsettings.LoginAPI = Url;
            Commonsettings.CallAPI = Url;
            Commonsettings.AndroidStoreURL = Url + "/store/apps/details";

            var platform = HeadlessPlatform.Start();
            CrossConnectivity.Current.IsConnected = Array.IndexOf(args, "offline") < 0;
            // The first requests wait on a cold start (code loaded and compiled), so the start waits for a longer quiet.
            Run(platform, () => platform.Launch(() => new App()), 1000);
            Console.WriteLine(Screen.Render());

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                string problem = null;
                Run(platform, () => problem = Command(line));
                if (problem != null) Console.WriteLine("(" + problem + ")");
                Console.WriteLine(Screen.Render());
            }
            return 0;
        }

        /// <summary>Runs action on the UI thread, then the UI thread until it is idle; an error the app raises is printed, as a phone would crash.</summary>
        static void Run(HeadlessPlatform platform, Action action, int quietMs = 250)
        {
            try
            {
                action();
                platform.Loop.RunUntilIdle(quietMs);
            }
            catch (Exception error)
            {
                Console.WriteLine("[error] " + error.GetType().Name + ": " + error.Message);
            }
        }

        /// <summary>Carries out one command; returns a message when it could not, else null.</summary>
        static string Command(string line)
        {
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "show":
                    return null;
                case "tap":
                    return rest.Length == 0 ? Usage : Screen.Tap(rest);
                case "type":
                    var equals = rest.IndexOf('=');
                    if (equals < 0) return Usage;
                    return Screen.Type(rest.Substring(0, equals).Trim(), rest.Substring(equals + 1).Trim());
                case "row":
                    return Row(rest);
                case "scroll":
                    return Screen.Scroll(rest.Length == 0 ? null : rest);
                case "yes":
                case "no":
                    return UserDialogs.Instance.Answer(verb == "yes") ? null : "no dialog is open";
                case "back":
                    Screen.Back();
                    return null;
                case "online":
                case "offline":
                    CrossConnectivity.Current.IsConnected = verb == "online";
                    return null;
                case "notify":
                    var data = new Dictionary<string, object>();
                    foreach (var pair in rest.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    {
                        var at = pair.IndexOf('=');
                        if (at <= 0) return Usage;
                        data[pair.Substring(0, at)] = pair.Substring(at + 1);
                    }
                    CrossFirebasePushNotification.Current.Open(data);
                    return null;
                default:
                    return Usage;
            }
        }

        // row LIST N [TEXT] or row N [TEXT]
        static string Row(string rest)
        {
            var words = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && int.TryParse(words[0], out var n))
                return Screen.Row(null, n, rest.Substring(words[0].Length).Trim());
            if (words.Length > 1 && int.TryParse(words[1], out n))
                return Screen.Row(words[0], n, words.Length > 2 ? words[2] : null);
            return Usage;
        }
    }
}
