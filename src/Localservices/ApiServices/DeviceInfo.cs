using System;
using System.Reflection;
using VelroMex.Helpers;

namespace VelroMex.Localservices.ApiServices
{
    /// <summary>
    /// Fills the device fields that the sign-in and call requests send.
    /// </summary>
    public static class DeviceInfo
    {
        public static void SetDeviceDetails()
        {
            if (string.IsNullOrEmpty(Commonsettings.UserDeviceId))
                Commonsettings.UserDeviceId = Environment.MachineName;
            Commonsettings.Userappversion = typeof(DeviceInfo).Assembly.GetName().Version.ToString(3);
        }
    }
}
