/*
 * Holds global state as public static members. The user-identity properties go through Get and Set
 * to the CrossSettings store, so they survive a restart. The other fields live only in memory and
 * reset to their initializers on each launch.
 */
using Plugin.Settings;

namespace VelroMex.Helpers
{
    /// <summary>
    /// App-wide settings. The signed-in user's fields are kept through CrossSettings, so that a
    /// restart with a saved login lands on Home; the server addresses can be pointed elsewhere.
    /// </summary>
    public static class Commonsettings
    {
        /// <summary>
        /// The server base addresses are mutable fields, so they can be repointed at run time. Any
        /// client built after a change uses the new value.
        /// </summary>
        public static string ServicesAPI = "http://127.0.0.1:5000";
        public static string LoginAPI = "http://127.0.0.1:5000";
        public static string CallAPI = "https://smb.example";
        public static string AndroidStoreURL = "https://play.google.com/store/apps/details?id=com.lanlerix.nribusiness&hl=en";

        /// <summary>
        /// Each key is the nameof the property, so renaming a property leaves its saved value under
        /// the old key, where it is never read again.
        /// </summary>
        public static string UserEmail { get => Get(nameof(UserEmail)); set => Set(nameof(UserEmail), value); }
        public static string UserPid { get => Get(nameof(UserPid)); set => Set(nameof(UserPid), value); }
        public static string UserName { get => Get(nameof(UserName)); set => Set(nameof(UserName), value); }
        public static string UserMobileno { get => Get(nameof(UserMobileno)); set => Set(nameof(UserMobileno), value); }
        public static string Userguserid { get => Get(nameof(Userguserid)); set => Set(nameof(Userguserid), value); }
        public static string ExecEmail { get => Get(nameof(ExecEmail)); set => Set(nameof(ExecEmail), value); }

        public static string UserMobileOS = "";
        public static string UserDeviceId = "";
        public static string Userappversion = "";
        public static string Adid = "";
        public static string Adtitle = "";
        public static string isfeedabck = "0";
        public static int _ls_resptype = 1;

        /// <summary>
        /// A missing key reads back as an empty string, and Set writes null as an empty string.
        /// Callers can therefore test these values with string.IsNullOrEmpty.
        /// </summary>
        static string Get(string key) => CrossSettings.Current.GetValueOrDefault(key, "");
        static void Set(string key, string value) => CrossSettings.Current.AddOrUpdateValue(key, value ?? "");
    }
}
