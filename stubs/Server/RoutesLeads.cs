// The replacement backend's endpoints for the responses list, filters, favourites, a lead's detail, calls and mail replies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    /// <summary>Something that happened on a lead (Resphistory): "call" or "mail".</summary>
    public class LeadEvent
    {
        public string type { get; set; }
        public DateTime crdate { get; set; }
    }

    /// <summary>A relay number handed out for a call to a lead (GetTwilioNumber).</summary>
    public class RelayCall
    {
        public string adid { get; set; }
        public string respid { get; set; }
        public string deviceid { get; set; }
        public string postedvia { get; set; }
        public string twilionumber { get; set; }
        public string pin { get; set; }
    }

    /// <summary>A mail the business sent to a lead (Replymailertouser).</summary>
    public class LeadReply
    {
        public string adid { get; set; }
        public int contentid { get; set; }
        public string useremail { get; set; }
        public string contactname { get; set; }
        public string subject { get; set; }
        public string shortdesc { get; set; }
        public DateTime crdate { get; set; }
    }

    public partial class Lead
    {
        public string postedvia { get; set; } = "";
        public string submenudescr { get; set; } = "";
        public string offertitle { get; set; } = "";
        public string dbnotes { get; set; } = "";
        public List<string> leaftags { get; set; } = new List<string>();
        public List<LeadEvent> resphistory { get; set; } = new List<LeadEvent>();
    }

    public partial class Store
    {
        /// <summary>Rows per page of the responses and favourites lists.</summary>
        public int leadsrowstofetch { get; set; } = 10;
        /// <summary>The call service's relay number that calls to leads go through.</summary>
        public string relaynumber { get; set; } = "";
        public List<RelayCall> relaycalls { get; set; } = new List<RelayCall>();
        public List<LeadReply> replies { get; set; } = new List<LeadReply>();
    }

    static partial class Routes
    {
        static void MapLeads(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
            // ILead.getResponsedata: one page of a listing's responses of one kind (2 call
            // responses, else the others), for a status filter and a date range, newest first.
            bizGet["getResponsedata"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var calls = q["resptype"] == "2";
                    var found = data.leads.Where(l => l.adid == q["adid"] && (l.resptype == 2) == calls
                            && LeadsInStatus(l, q["filterid"]) && ResponseData.InRange(l.crdate, q))
                        .OrderByDescending(l => l.crdate).ToList();
                    return Results.Json(new { ROW_DATA = LeadsPage(data, found, q["pageno"]).Select(p => LeadsResponseRow(data, p.lead, p.pageno, found.Count)).ToList() });
                }
            };

            // ILead.Getfavoritedata: one page of a listing's bookmarked responses.
            bizGet["Getfavoritedata"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var found = data.leads.Where(l => l.adid == q["adid"] && l.bookmarkstatus == 1).OrderByDescending(l => l.crdate).ToList();
                    return Results.Json(new { ROW_DATA = LeadsPage(data, found, q["pageno"]).Select(p => LeadsFavouriteRow(data, p.lead, p.pageno, found.Count)).ToList() });
                }
            };

            // ILead.SaveandremoveBizfavorite: issaved 1 bookmarks the response, 0 removes the bookmark.
            bizGet["SaveBizfavorite"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = LeadsFind(data, q["adid"], q["respid"]);
                    if (lead == null) return Results.Json(new { ROW_DATA = new object[0] });
                    lead.bookmarkstatus = q["issaved"] == "1" ? 1 : 0;
                    var listing = data.listings.Find(l => l.adid == lead.adid);
                    return Results.Json(new
                    {
                        ROW_DATA = new[]
                        {
                            new
                            {
                                totalcnt = data.leads.Count(l => l.adid == lead.adid && l.bookmarkstatus == 1).ToString(),
                                adid = lead.adid,
                                title = listing?.title ?? "",
                                issavedad = lead.bookmarkstatus.ToString(),
                            }
                        }
                    });
                }
            };

            // IHome.getsingledatadetails: one response in full.
            bizGet["Getsingledata"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = LeadsFind(data, q["adid"], q["respid"]);
                    if (lead == null) return Results.Json(new { ROW_DATA = new object[0] });
                    var listing = data.listings.Find(l => l.adid == lead.adid);
                    return Results.Json(new
                    {
                        ROW_DATA = new[]
                        {
                            new
                            {
                                adid = lead.adid,
                                respid = lead.contentid.ToString(),
                                contactname = lead.contactname,
                                crdate = lead.crdate,
                                supertag = listing?.title ?? "",
                                primarytag = lead.primarytag,
                                mailhistoryavail = lead.resphistory.Any(e => e.type == "mail"),
                                callhistoryavail = lead.resphistory.Any(e => e.type == "call"),
                                bookmarkstatus = lead.bookmarkstatus.ToString(),
                                notes = lead.dbnotes,
                                needdate = "",
                                shortdesc = lead.shortdesc,
                                city = lead.city,
                                title = lead.title,
                                email = lead.email,
                                mobileno = lead.mobileno,
                                servicedelivered = lead.servicedelivered.ToString(),
                                feedbackdelivered = lead.feedbackdelivered.ToString(),
                                replytorespflag = lead.replytorespflag,
                                callattempted = lead.callattempted,
                                adshourflag = lead.adshourflag,
                                completedflag = lead.completedflag,
                                leaftag = lead.leaftags.FirstOrDefault() ?? "",
                                leaftagcount = Math.Max(lead.leaftags.Count - 1, 0),
                                ismobilescraplead = "0",
                                responsetype = lead.responsetype,
                                resptype = lead.resptype,
                                feedback = lead.feedback,
                                submenudescr = lead.submenudescr,
                                offertitle = lead.offertitle,
                                iscallconnect = lead.iscallconnect,
                                servicedate = lead.servicedate ?? "",
                                serviceamount = lead.serviceamount.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            }
                        }
                    });
                }
            };

            // IHome.GetleaftagListofData: the services a response asked for; none gives no rows at all.
            bizGet["getleaftags"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = data.FindLead(q["respid"]);
                    if (lead == null || lead.leaftags.Count == 0) return Results.Json(new { ROW_DATA = (object)null });
                    return Results.Json(new { ROW_DATA = lead.leaftags.Select(t => new { tag = t, isapproved = "1" }).ToList() });
                }
            };

            // IHome.Resphistory: the calls and mails made to a response, oldest first.
            bizGet["Resphistory"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = LeadsFind(data, q["adid"], q["respid"]);
                    var events = lead?.resphistory ?? new List<LeadEvent>();
                    return Results.Json(new { ROW_DATA = events.OrderBy(e => e.crdate).Select(e => new { crdate = e.crdate, type = e.type, image = "", dateandtime = "" }).ToList() });
                }
            };

            // IHome.Addnotes: the business's note on a response (a new note replaces the old one).
            bizGet["Addnotes"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = LeadsFind(data, q["adid"], q["respid"]);
                    if (lead == null) return Results.Json(new { ROW_DATA = new[] { new { resultinformation = "invalid", adtitle = "" } } });
                    lead.dbnotes = q["notes"].ToString();
                    return Results.Json(new { ROW_DATA = new[] { new { resultinformation = "inserted successfully", adtitle = "" } } });
                }
            };

            // ILead.SaveCallhistory: a call the business made to a response.
            bizGet["Callhistory"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = LeadsFind(data, q["adid"], q["respid"]);
                    if (lead == null) return Results.Json(new { resultinformation = "invalid", adtitle = "" });
                    lead.callattempted = 1;
                    lead.resphistory.Add(new LeadEvent { type = "call", crdate = DateTime.Now });
                    return Results.Json(new { resultinformation = "inserted successfully", adtitle = data.listings.Find(l => l.adid == lead.adid)?.title ?? "" });
                }
            };

            // ILead.Replymailertouser: the business's mail to a response; the response counts as replied.
            bizGet["Replymailertouser"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = LeadsFind(data, q["adid"], q["contentid"]);
                    if (lead == null) return Results.Json(new { ROW_DATA = new[] { new { resultinformation = "invalid", adtitle = "" } } });
                    var now = DateTime.Now;
                    data.replies.Add(new LeadReply
                    {
                        adid = lead.adid,
                        contentid = lead.contentid,
                        useremail = q["useremail"],
                        contactname = q["contactname"],
                        subject = q["subject"],
                        shortdesc = q["shortdesc"],
                        crdate = now,
                    });
                    lead.replytorespflag = 1;
                    lead.resphistory.Add(new LeadEvent { type = "mail", crdate = now });
                    return Results.Json(new { ROW_DATA = new[] { new { resultinformation = "inserted successfully", adtitle = "" } } });
                }
            };

            // ILead.gettwilionumber (base Commonsettings.CallAPI): the relay number and the pin that
            // connects it to the response's customer.
            app.MapGet("/API/Accounts/GetTwilioNumber", (string deviceid, string postedvia, string adid, string userleadid) =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = LeadsFind(data, adid, userleadid);
                    if (lead == null || lead.iscallconnect != 1)
                        return Results.Json(new { twilionumber = "", countrycode = 0, pin = "", resultinformation = "invalid" });
                    var call = new RelayCall
                    {
                        adid = adid,
                        respid = userleadid,
                        deviceid = deviceid ?? "",
                        postedvia = postedvia ?? "",
                        twilionumber = data.relaynumber,
                        pin = (1001 + data.relaycalls.Count).ToString(),
                    };
                    data.relaycalls.Add(call);
                    return Results.Json(new { twilionumber = call.twilionumber, countrycode = 1, pin = call.pin, resultinformation = "success" });
                }
            });
        }

        static Lead LeadsFind(Store data, string adid, string respid) =>
            data.leads.Find(l => l.adid == adid && l.contentid.ToString() == respid);

        /// <summary>
        /// The status filters of the responses list (Resp_Filter_VM's and Home's ids); "0" or none
        /// is every response.
        /// </summary>
        static bool LeadsInStatus(Lead lead, string filterid) => filterid switch
        {
            "4" => lead.callattempted == 1,
            "5" => lead.replytorespflag == 1,
            "6" => lead.servicedelivered == 1,
            "7" => lead.replytorespflag == 0,
            "8" => lead.feedbackdelivered == 1,
            "9" => lead.completedflag == 1 && lead.feedbackdelivered == 0,
            "10" => !string.IsNullOrEmpty(lead.feedback),
            "11" => lead.completedflag == 1,
            _ => true,
        };


        /// <summary>The rows of page pageno (from 1), each with its page number.</summary>
        static IEnumerable<(Lead lead, int pageno)> LeadsPage(Store data, List<Lead> found, string pageno)
        {
            var page = int.TryParse(pageno, out var n) && n > 0 ? n : 1;
            return found.Skip((page - 1) * data.leadsrowstofetch).Take(data.leadsrowstofetch).Select(l => (l, page));
        }

        static bool LeadsWithinTheHour(DateTime crdate) => crdate <= DateTime.Now && crdate > DateTime.Now.AddHours(-1);

        static string LeadsPostedAgo(DateTime crdate)
        {
            var age = DateTime.Now - crdate;
            if (age.TotalHours < 1) return Math.Max((int)age.TotalMinutes, 1) + " mins ago";
            if (age.TotalDays < 1) return (int)age.TotalHours + " hours ago";
            return (int)age.TotalDays + " days ago";
        }

        static object LeadsResponseRow(Store data, Lead lead, int pageno, int total) => new
        {
            totalrecs = total.ToString(),
            pageno,
            rowstofetch = data.leadsrowstofetch.ToString(),
            rowid = (data.leads.IndexOf(lead) + 1).ToString(),
            contentid = lead.contentid.ToString(),
            respid = lead.contentid.ToString(),
            adid = lead.adid,
            crdate = lead.crdate.ToString("dd MMM yyyy", CultureInfo.InvariantCulture),
            title = lead.title,
            shortdesc = lead.shortdesc,
            responsetype = lead.responsetype,
            email = lead.email,
            mobileno = lead.mobileno,
            city = lead.city,
            contactname = lead.contactname,
            primarytag = lead.primarytag,
            postedago = LeadsPostedAgo(lead.crdate),
            responseread = lead.responseread,
            postedvia = lead.postedvia,
            bookmarkstatus = lead.bookmarkstatus,
            leaftag = lead.leaftags.FirstOrDefault() ?? "",
            leaftagcount = Math.Max(lead.leaftags.Count - 1, 0),
            callattempted = lead.callattempted,
            adshourflag = lead.adshourflag,
            replytorespflag = lead.replytorespflag,
            completedflag = lead.completedflag,
            feedbackdelivered = lead.feedbackdelivered,
            resptype = lead.resptype,
            adsminflag = LeadsWithinTheHour(lead.crdate) ? 1 : 0,
            postedtime = lead.crdate.ToString("hh:mm tt", CultureInfo.InvariantCulture),
            submenudescr = lead.submenudescr,
            offertitle = lead.offertitle,
            iscallconnect = lead.iscallconnect,
            feedback = lead.feedback,
        };

        static object LeadsFavouriteRow(Store data, Lead lead, int pageno, int total) => new
        {
            pageno,
            rowstofetch = data.leadsrowstofetch.ToString(),
            rowid = (data.leads.IndexOf(lead) + 1).ToString(),
            totalrecs = total.ToString(),
            contentid = lead.contentid.ToString(),
            contactname = lead.contactname,
            crdate = lead.crdate.ToString("dd MMM yyyy", CultureInfo.InvariantCulture),
            bookmarkstatus = lead.bookmarkstatus,
            primarytag = lead.primarytag,
            resptype = lead.resptype,
            feedbackdelivered = lead.feedbackdelivered,
            leaftag = lead.leaftags.FirstOrDefault() ?? "",
            leaftagcount = Math.Max(lead.leaftags.Count - 1, 0),
            respid = lead.contentid.ToString(),
            adid = lead.adid,
            postedago = LeadsPostedAgo(lead.crdate),
            callattempted = lead.callattempted,
            adshourflag = lead.adshourflag,
            replytorespflag = lead.replytorespflag,
            completedflag = lead.completedflag,
            city = lead.city,
            adsminflag = LeadsWithinTheHour(lead.crdate) ? 1 : 0,
            postedtime = lead.crdate.ToString("hh:mm tt", CultureInfo.InvariantCulture),
            responsetype = lead.responsetype,
            submenudescr = lead.submenudescr,
            offertitle = lead.offertitle,
            feedback = lead.feedback,
        };
    }
}
