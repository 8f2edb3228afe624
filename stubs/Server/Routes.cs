// The replacement backend's endpoints: each route the app calls, doing its work on the in-memory
// data (server.Data, locked while used). One MapGet/MapPost per route; the /LS_Biz.aspx?type=X
// family is dispatched on the query's type value through the tables below (add a line per type).
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    static partial class Routes
    {
        public static void Map(WebApplication app, BackendServer server)
        {
            // IHome, ILead, IResponseDetails (base Commonsettings.ServicesAPI): /LS_Biz.aspx?type=X
            var bizGet = new Dictionary<string, Func<IQueryCollection, IResult>>(StringComparer.Ordinal)
            {
            };
            var bizPost = new Dictionary<string, Func<HttpRequest, IResult>>(StringComparer.Ordinal)
            {
            };
            MapSignin(app, server);
            MapHome(app, server, bizGet, bizPost);
            MapJobs(app, server, bizGet, bizPost);
            MapLeads(app, server, bizGet, bizPost);
            MapResponses(app, server, bizGet, bizPost);
            MapSearch(app, server, bizGet, bizPost);
            MapAccount(app, server, bizGet, bizPost);
            MapFeedback(app, server, bizGet, bizPost);

            app.MapGet("/LS_Biz.aspx", (HttpRequest request) =>
                bizGet.TryGetValue(request.Query["type"].ToString(), out var handle) ? handle(request.Query) : Results.NotFound());
            app.MapPost("/LS_Biz.aspx", (HttpRequest request) =>
                bizPost.TryGetValue(request.Query["type"].ToString(), out var handle) ? handle(request) : Results.NotFound());
        }
    }
}
