// Stand-in for the Plugin.Messaging plug-in, which no registry serves: no phone dials and no mail
// goes out; the numbers dialled and the mails sent are recorded for the host to print.
using System.Collections.Generic;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static Messaging Current { get; } = new Messaging();
    }

    public class Messaging
    {
        public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
        public EmailMessenger EmailMessenger { get; } = new EmailMessenger();
    }

    public class PhoneDialer
    {
        public bool CanMakePhoneCall { get; set; } = true;
        public List<string> Calls { get; } = new List<string>();
        public void MakePhoneCall(string number, string name = null) { lock (Calls) Calls.Add(number); }
    }

    public class EmailMessenger
    {
        public bool CanSendEmail { get; set; } = true;
        public List<string> Sent { get; } = new List<string>();
        public void SendEmail(string to, string subject = null, string message = null) { lock (Sent) Sent.Add(to + " | " + subject + " | " + message); }
    }
}
