// The replacement backend's endpoints for ISignin (sign-in, SMS codes, forgot password), base Commonsettings.LoginAPI.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    static partial class Routes
    {
        const string User = "/LanlerixApi/Api/LanlerixUser";
        const string Business = "/LanlerixApi/api/LanlerixBusiness";

        static void MapSignin(WebApplication app, BackendServer server)
        {
            // ISignin (base Commonsettings.LoginAPI)
            app.MapGet(User + "/NRIEmaillockingStatus", (string username, string deviceid, string devicename) =>
            {
                var data = server.Data;
                lock (data)
                {
                    if (data.FindUser(username) == null)
                        return Results.Json(new { resultinformation = "invalid user" });
                    var device = data.devices.Find(d => string.Equals(d.username, username, StringComparison.OrdinalIgnoreCase) && d.deviceid == deviceid);
                    if (device == null)
                        data.devices.Add(device = new Device { username = username, deviceid = deviceid });
                    device.devicename = devicename;
                    return Results.Json(new { resultinformation = "success" });
                }
            });
        }
    }
}
