// The replacement backend's endpoints for the Home dashboard: getnewhomedetails, Getprimeads, Chkuseraccess, the store page.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    static partial class Routes
    {
        /// <summary>
        /// Registers three types in bizGet plus the store page route. Each handler reads
        /// server.Data once and holds its lock for the whole computation, so the counts come from
        /// one consistent state.
        /// </summary>
        static void MapHome(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
            // The dashboard's counts for one listing, computed from its leads.
            bizGet["Getnewhomedetails"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    // adid is compared ordinally; an unknown adid gives an empty ROW_DATA instead
                    // of a 404.
                    var listing = data.listings.FirstOrDefault(l => l.adid == q["adid"]);
                    if (listing == null)
                        return Results.Json(new { ROW_DATA = new object[0] });
                    var leads = data.leads.Where(l => l.adid == listing.adid).ToList();
                    return Results.Json(new
                    {
                        ROW_DATA = new[]
                        {
                            new
                            {
                                listing.adid,
                                newjobcount = data.NewJobCount(listing.adid),
                                missedcount = data.MissedJobCount(listing.adid),
                                leadsentcount = leads.Count,
                                yettorespondcount = leads.Count(l => ResponseData.LeadStatus(l).flag == "9"),
                                assured = leads.Count(l => l.replytorespflag == 1),
                                delivered = leads.Count(l => l.servicedelivered == 1),
                                rejectedcount = leads.Count(l => !string.IsNullOrEmpty(l.feedback) && l.feedback != "I was asked to call later"),
                                reviewcount = leads.Count(l => l.feedbackdelivered == 1),
                                completedcnt = leads.Count(l => l.completedflag == 1),
                                feedbackcnt = leads.Count(l => !string.IsNullOrEmpty(l.feedback)),
                                pending = leads.Count(l => l.completedflag == 0),
                                interestedcount = 0,
                                listing.adstatus,
                            }
                        }
                    });
                }
            };

            // The user's listings; an executive gets those of the business it works for.
            bizGet["Getprimeads"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    // An executive's e-mail is first mapped to its business's e-mail. Any other
                    // e-mail is its own owner, so a user with no listings gets an empty ROW_DATA.
                    var owner = data.executives.FirstOrDefault(e => SameEmail(e.emailid, q["email"]))?.bizemail ?? q["email"].ToString();
                    return Results.Json(new { ROW_DATA = data.listings.Where(l => SameEmail(l.email, owner)).Select(l => new { l.adid, l.title, l.primestatus }) });
                }
            };

            // ILead.Chkuseraccess: "1" when the executive email holds the right roleid (one of its
            // comma-separated Roleids), else "0".
            bizGet["chkaccess"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var executive = data.executives.FirstOrDefault(e => SameEmail(e.emailid, q["email"]));
                    // Example: roleid "3, 7" with query roleid "7" gives "1". No executive, a null
                    // roleid, or a differently cased right id gives "0", because the comparison is
                    // ordinal after trimming.
                    var granted = executive != null && (executive.roleid ?? "").Split(',').Select(r => r.Trim()).Contains(q["roleid"].ToString());
                    return Results.Json(new { resultinformation = granted ? "1" : "0" });
                }
            };

            // The app store's page of the app, with the current version where the update check looks for it.
            app.MapGet("/store/apps/details", () =>
            {
                // appversion is read on every request, so a test that changes it sees the new
                // value on the next request.
                var data = server.Data;
                lock (data)
                    return Results.Content("<html><body><div class=\"hAyfc\"><div class=\"BgcNfc\">Current Version</div><span class=\"htlgb\"><div class=\"IQ1z0d\"><span class=\"htlgb\">"
                        + data.appversion + "</span></div></span></div></body></html>", "text/html");
            });
        }
    }

    public partial class Store
    {
        /// <summary>The version the app store offers.</summary>
        public string appversion { get; set; }

        /// <summary>Jobs offered to the listing that are still open.</summary>
        public int NewJobCount(string adid) => jobs.Count(j => j.offeradid == adid && j.missed == 0 && j.reason == "" && j.servicerespid == 0);

        /// <summary>
        /// NewJobCount needs missed to be 0 and this needs it to be 1, so no job is counted in
        /// both.
        /// </summary>
        public int MissedJobCount(string adid) => jobs.Count(j => j.offeradid == adid && j.missed == 1);
    }
}
