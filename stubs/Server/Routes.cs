// The replacement backend's endpoints: each route the app calls, doing its work on the in-memory
// data (server.Data, locked while used). One MapGet/MapPost per route; the /LS_Biz.aspx?type=X
// family is dispatched on the query's type value through the tables below (add a line per type).
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    static class Routes
    {
        const string User = "/LanlerixApi/Api/LanlerixUser";

        public static void Map(WebApplication app, BackendServer server)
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

            // IHome, ILead, IResponseDetails (base Commonsettings.ServicesAPI): /LS_Biz.aspx?type=X
            var bizGet = new Dictionary<string, Func<IQueryCollection, IResult>>(StringComparer.Ordinal)
            {
            };
            var bizPost = new Dictionary<string, Func<HttpRequest, IResult>>(StringComparer.Ordinal)
            {
            };
            app.MapGet("/LS_Biz.aspx", (HttpRequest request) =>
                bizGet.TryGetValue(request.Query["type"].ToString(), out var handle) ? handle(request.Query) : Results.NotFound());
            app.MapPost("/LS_Biz.aspx", (HttpRequest request) =>
                bizPost.TryGetValue(request.Query["type"].ToString(), out var handle) ? handle(request) : Results.NotFound());
        }
    }
}
