// Stand-in for the Acr.UserDialogs plug-in, which no registry serves: it draws no dialog.
// Loading, toasts and alerts are written to Log for the host to print; a confirm stays open
// until the host (yes/no) or a test answers it.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType { None }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        void Toast(string message);
        void Alert(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
    }

    public class UserDialogs : IUserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public bool IsLoading { get; private set; }
        public List<string> Log { get; } = new List<string>();
        public string ConfirmText { get; private set; }
        TaskCompletionSource<bool> confirm;

        public void ShowLoading(string title = null, MaskType? maskType = null) { IsLoading = true; }
        public void HideLoading() { IsLoading = false; }
        public void Toast(string message) { lock (Log) Log.Add("[toast] " + message); }
        public void Alert(string message, string title = null, string okText = null) { lock (Log) Log.Add("[alert] " + Join(title, message)); }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            ConfirmText = Join(title, message) + " (" + okText + (string.IsNullOrEmpty(cancelText) ? "" : "/" + cancelText) + ")";
            lock (Log) Log.Add("[confirm] " + ConfirmText);
            confirm = new TaskCompletionSource<bool>();
            return confirm.Task;
        }

        /// <summary>Answers the open confirm; false when none is open.</summary>
        public bool Answer(bool yes)
        {
            var open = confirm;
            if (open == null) return false;
            confirm = null;
            ConfirmText = null;
            open.SetResult(yes);
            return true;
        }

        public List<string> TakeLog() { lock (Log) { var lines = new List<string>(Log); Log.Clear(); return lines; } }

        static string Join(string title, string message) => string.IsNullOrEmpty(title) ? message : string.IsNullOrEmpty(message) ? title : title + ": " + message;
    }
}
