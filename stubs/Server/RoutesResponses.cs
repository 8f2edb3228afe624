// The replacement backend's endpoints for in-progress leads, a response's detail, notes, quotes and call recordings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static VelroMex.Server.ResponseData;

namespace VelroMex.Server
{
    /// <summary>The response's own fields shown on its detail and in the in-progress list.</summary>
    public partial class Lead
    {
        public string tag { get; set; }
        public string tag1 { get; set; }
        public string tag2 { get; set; }
        public string tag3 { get; set; }
        public string primeadddetails { get; set; }
        public string adattributemapvalues { get; set; }
        public string twiliopin { get; set; }
        public string offerprice { get; set; }
        public string servicedate { get; set; }
        public double serviceamount { get; set; }
    }

    /// <summary>A note the business keeps on a response (getnotes, Addnewnotes).</summary>
    public class ResponseNote
    {
        public int contentid { get; set; }
        public string notestitle { get; set; }
        public string notesdescription { get; set; }
        public int isnotereminder { get; set; }
        public string reminderdate { get; set; }
        public string remindertimetxt { get; set; }
        public DateTime crdate { get; set; }
    }

    /// <summary>A message on a response: the customer's (postedby 0) or the business's, a quote when quoteamount is set.</summary>
    public class ResponseMessage
    {
        public int contentid { get; set; }
        public int postedby { get; set; }
        public string subject { get; set; }
        public string shortdesc { get; set; }
        public double quoteamount { get; set; }
        public string reason { get; set; }
        public DateTime crdate { get; set; }
    }

    /// <summary>A recorded call between the business and the customer of a response.</summary>
    public class ResponseCall
    {
        public int contentid { get; set; }
        public string callername { get; set; }
        public string callernumber { get; set; }
        public string callercity { get; set; }
        public string callerstate { get; set; }
        /// <summary>"incoming" or "outgoing".</summary>
        public string callflowtype { get; set; }
        public string recordingurl { get; set; }
        public string duration { get; set; }
        public DateTime crdate { get; set; }
    }

    public partial class Store
    {
        public List<ResponseNote> responsenotes { get; set; } = new List<ResponseNote>();
        public List<ResponseMessage> responsemessages { get; set; } = new List<ResponseMessage>();
        public List<ResponseCall> responsecalls { get; set; } = new List<ResponseCall>();
    }

    static partial class Routes
    {
        static void MapResponses(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
            // ILead.Getinprogressleads(Filtersinfo): the listing's responses for the filter, one page.
            bizGet["getinprogressleads"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var leads = LeadsOf(data, q["adid"], q["guserid"]).Where(l => InRange(l.crdate, q));
                    var bookmarked = q["bookmarked"].ToString();
                    if (bookmarked == "1" || bookmarked == "0")
                        leads = leads.Where(l => l.bookmarkstatus.ToString() == bookmarked);
                    var flag = q["flag"].ToString();
                    var responsestatus = q["responsestatus"].ToString();
                    if (flag != "")
                        leads = leads.Where(l => LeadStatus(l).flag == flag);
                    else if (responsestatus != "")
                        leads = leads.Where(l => string.Equals(LeadStatus(l).text, responsestatus, StringComparison.OrdinalIgnoreCase));
                    var searchtxt = q["searchtxt"].ToString();
                    if (searchtxt != "")
                        leads = leads.Where(l => Has(l.contactname, searchtxt) || Has(l.email, searchtxt) || Has(l.title, searchtxt) || Has(l.shortdesc, searchtxt));
                    var city = q["city"].ToString();
                    if (city != "")
                        leads = leads.Where(l => !string.IsNullOrEmpty(l.city) && Has(city, l.city));
                    var picked = data.cities.Find(c => c.citystatecodeurl == q["newcityurl"]);
                    if (q["newcityurl"].ToString() != "")
                        leads = leads.Where(l => picked != null && l.city == picked.city && l.statecode == picked.statecode);
                    var tagname = q["tagname"].ToString();
                    if (tagname != "")
                        leads = leads.Where(l => Store.TagsOf(l).Contains(tagname, StringComparer.OrdinalIgnoreCase));
                    var rows = leads.OrderByDescending(l => l.crdate).ToList();
                    int pageno = Math.Max(1, ToInt(q["pageno"], 1));
                    var page = rows.Skip((pageno - 1) * LeadsPerPage).Take(LeadsPerPage).Select((l, i) => new
                    {
                        pageno,
                        rowstofetch = LeadsPerPage,
                        countrycode = l.countrycode ?? "",
                        rowid = (pageno - 1) * LeadsPerPage + i + 1,
                        totalrecs = rows.Count,
                        contentid = l.contentid.ToString(),
                        postedago = Ago(l.crdate),
                        contactname = l.contactname ?? "",
                        city = l.city ?? "",
                        statecode = l.statecode ?? "",
                        primeadddetails = l.primeadddetails ?? "",
                        tag = l.tag ?? "",
                        tag1 = l.tag1 ?? "",
                        tag2 = l.tag2 ?? "",
                        tag3 = l.tag3 ?? "",
                        mobileno = l.mobileno ?? "",
                        callattempted = l.callattempted,
                        adshourflag = l.adshourflag,
                        replytorespflag = l.replytorespflag,
                        completedflag = l.completedflag,
                        feedbackdelivered = l.feedbackdelivered,
                        responsetype = l.responsetype ?? "",
                        feedback = l.feedback ?? "",
                        resptype = l.resptype.ToString(),
                    }).ToList();
                    return Results.Json(new { ROW_DATA = page });
                }
            };

            // IResponseDetails.getResponsedata: one response in full.
            bizGet["responsedetail"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = data.FindLead(q["respid"]);
                    if (lead == null)
                        return Results.Json(new { ROW_DATA = new object[0] });
                    var quotes = data.responsemessages.Where(c => c.contentid == lead.contentid && c.quoteamount > 0).OrderBy(c => c.crdate).ToList();
                    return Results.Json(new
                    {
                        ROW_DATA = new[]
                        {
                            new
                            {
                                contentid = lead.contentid,
                                respid = lead.contentid,
                                adid = ToInt(lead.adid, 0),
                                primarytag = lead.primarytag ?? "",
                                title = lead.title ?? "",
                                shortdesc = lead.shortdesc ?? "",
                                responsetype = ToInt(lead.responsetype, 0),
                                email = lead.email ?? "",
                                mobileno = lead.mobileno ?? "",
                                countrycode = lead.countrycode ?? "",
                                city = lead.city ?? "",
                                contactname = lead.contactname ?? "",
                                tag = lead.tag ?? "",
                                postedago = Ago(lead.crdate),
                                crdate1 = lead.crdate,
                                bookmarkstatus = lead.bookmarkstatus.ToString(),
                                replytorespflag = lead.replytorespflag,
                                resptype = lead.resptype,
                                callattempted = lead.callattempted,
                                adshourflag = lead.adshourflag,
                                feedbackdelivered = lead.feedbackdelivered,
                                completedflag = lead.completedflag,
                                feedback = lead.feedback ?? "",
                                servicedate = lead.servicedate ?? "",
                                serviceamount = lead.serviceamount,
                                twiliopin = lead.twiliopin ?? "",
                                servicedelivered = lead.servicedelivered,
                                adattributemapvalues = lead.adattributemapvalues ?? "",
                                quotesentdate = quotes.Count > 0 ? quotes.Last().crdate.ToString("MMM dd, yyyy", Invariant) : "",
                                quotecount = quotes.Count,
                                offerprice = lead.offerprice ?? "",
                            }
                        }
                    });
                }
            };

            // IResponseDetails.getnewnotes: the response's notes, oldest first.
            bizGet["getnotes"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = data.FindLead(q["respid"]);
                    var rows = data.responsenotes.Where(n => lead != null && n.contentid == lead.contentid).OrderBy(n => n.crdate).Select(n => new
                    {
                        notestitle = n.notestitle ?? "",
                        notesdescription = n.notesdescription ?? "",
                        isnotereminder = n.isnotereminder,
                        respondedby = 1,
                        crdate = n.crdate.ToString("MMM dd, yyyy hh:mm tt", Invariant),
                        reminderdate = n.reminderdate ?? "",
                        remindertimetxt = n.remindertimetxt ?? "",
                    }).ToList();
                    return Results.Json(new { ROW_DATA = rows });
                }
            };

            // IResponseDetails.addnewnotes: a note (with a reminder when isreminder is 1) on the response.
            bizGet["Addnewnotes"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = data.FindLead(q["respid"]);
                    var title = q["notestitle"].ToString();
                    var desc = q["notesdesc"].ToString();
                    var reminder = ToInt(q["isreminder"], 0) == 1;
                    if (lead == null || title.Trim() == "" || desc.Trim() == "")
                        return Result("invalid");
                    var note = new ResponseNote { contentid = lead.contentid, notestitle = title, notesdescription = desc, crdate = DateTime.Now };
                    if (reminder)
                    {
                        if (!DateTime.TryParseExact(q["notedate"].ToString(), "MM/dd/yyyy", Invariant, DateTimeStyles.None, out var day)
                            || !TimeSpan.TryParse(q["notestime"].ToString(), Invariant, out var time))
                            return Result("invalid");
                        note.isnotereminder = 1;
                        note.reminderdate = day.ToString("MMM dd, yyyy", Invariant);
                        note.remindertimetxt = day.Add(time).ToString("hh:mm tt", Invariant);
                    }
                    data.responsenotes.Add(note);
                    return Result("inserted success");
                }
            };

            // ILead.Sendquote: a quote (price and mode) with its message, sent to the customer.
            bizGet["Sendquote"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = data.FindLead(q["contentid"]);
                    if (lead == null || !double.TryParse(q["price"].ToString(), NumberStyles.Float, Invariant, out var price) || price <= 0)
                        return Result("invalid");
                    data.responsemessages.Add(new ResponseMessage
                    {
                        contentid = lead.contentid,
                        postedby = 1,
                        subject = q["subject"].ToString(),
                        shortdesc = q["shortdesc"].ToString(),
                        quoteamount = price,
                        reason = q["servicetype"].ToString(),
                        crdate = DateTime.Now,
                    });
                    lead.replytorespflag = 1;
                    return Result("inserted successfully");
                }
            };

            // IResponseDetails.Resphistory: the messages and quotes on the response, oldest first.
            bizGet["communicationhistory"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = data.FindLead(q["respid"]);
                    var messages = data.responsemessages.Where(c => lead != null && c.contentid == lead.contentid).OrderBy(c => c.crdate).ToList();
                    var quotecount = messages.Count(c => c.postedby != 0 && c.quoteamount > 0);
                    var business = BusinessName(data, lead);
                    var rows = messages.Select((c, i) => new
                    {
                        quoteamount = c.quoteamount,
                        reason = c.reason ?? "",
                        postedby = c.postedby,
                        shortdesc = c.shortdesc ?? "",
                        postedago = Ago(c.crdate),
                        contactname = c.postedby == 0 ? lead.contactname : business,
                        crdate = c.crdate.ToString("MMM dd, yyyy hh:mm tt", Invariant),
                        crdate1 = c.crdate,
                        respid = lead.contentid,
                        completedflag = lead.completedflag,
                        contentid = lead.contentid,
                        smstype = "",
                        isrecent = i == messages.Count - 1 ? 1 : 0,
                        quotecount,
                    }).ToList();
                    return Results.Json(new { ROW_DATA = rows });
                }
            };

            // IResponseDetails.getcallrecordings: per response with calls, its latest call, newest first, one page.
            bizGet["getcallrecordings"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var leads = LeadsOf(data, q["adid"], q["guserid"]).ToDictionary(l => l.contentid);
                    var calls = data.responsecalls.Where(c => leads.ContainsKey(c.contentid)).GroupBy(c => c.contentid)
                        .Select(g => (latest: g.OrderBy(c => c.crdate).Last(), count: g.Count()))
                        .Where(g => InRange(g.latest.crdate, q)).OrderByDescending(g => g.latest.crdate).ToList();
                    int pageno = Math.Max(1, ToInt(q["pageno"], 1));
                    var page = calls.Skip((pageno - 1) * CallsPerPage).Take(CallsPerPage).Select((g, i) =>
                    {
                        var c = g.latest;
                        var lead = leads[c.contentid];
                        return new
                        {
                            pageno,
                            rowstofetch = CallsPerPage,
                            totalrecs = calls.Count,
                            rowid = (pageno - 1) * CallsPerPage + i + 1,
                            totalrecs1 = calls.Count,
                            contentid = c.contentid,
                            callernumber = c.callernumber ?? "",
                            callerstate = c.callerstate ?? "",
                            callercity = c.callercity ?? "",
                            postedago = Ago(c.crdate),
                            isrecord = "1",
                            callcreatedate1 = c.crdate,
                            callername = c.callername ?? "",
                            duration = c.duration ?? "",
                            callcreatedate = c.crdate.ToString("MMM dd, yyyy hh:mm tt", Invariant),
                            answered = "1",
                            recording = c.recordingurl ?? "",
                            recorddate = c.crdate,
                            callflowtype = c.callflowtype == "outgoing" ? 4 : 1,
                            recordingcount = g.count,
                            crdate = c.crdate,
                            feedbackdelivered = lead.feedbackdelivered,
                            resptype = lead.resptype.ToString(),
                            servicedelivered = lead.servicedelivered,
                        };
                    }).ToList();
                    return Results.Json(new { ROW_DATA = page });
                }
            };

            // IResponseDetails.getcallhistoryrecordings and getresponsecall: every call of one response, newest first.
            bizGet["getcallhistoryrecordings"] = q => CallsOf(server, q["contentid"]);
            bizGet["getresponsecall"] = q => CallsOf(server, q["contentid"]);
        }
    }

    /// <summary>The rules and lookups of the responses endpoints.</summary>
    static class ResponseData
    {
        public const int LeadsPerPage = 3;
        public const int CallsPerPage = 2;
        public static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static IResult CallsOf(BackendServer server, string contentid)
        {
            var data = server.Data;
            lock (data)
            {
                var lead = data.FindLead(contentid);
                var rows = data.responsecalls.Where(c => lead != null && c.contentid == lead.contentid).OrderByDescending(c => c.crdate).Select(c => new
                {
                    crdate = c.crdate.ToString("MMM dd, yyyy hh:mm tt", Invariant),
                    callflowtype = c.callflowtype ?? "incoming",
                    callstatus = "completed",
                    recordingurl = c.recordingurl ?? "",
                    duration = c.duration ?? "",
                    callername = c.callername ?? "",
                    feedbackdelivered = lead.feedbackdelivered.ToString(),
                    servicedelivered = lead.servicedelivered.ToString(),
                }).ToList();
                return Results.Json(new { ROW_DATA = rows });
            }
        }

        public static IResult Result(string text) => Results.Json(new { ROW_DATA = new[] { new { resultinformation = text, adtitle = "" } } });

        /// <summary>The responses on the listing adid; with no adid, on all listings of the user guserid.</summary>
        public static IEnumerable<Lead> LeadsOf(Store data, string adid, string guserid)
        {
            if (!string.IsNullOrEmpty(adid))
                return data.leads.Where(l => l.adid == adid);
            var user = data.users.Find(u => u.guserid == guserid);
            var adids = data.listings.Where(a => user != null && string.Equals(a.email, user.useremail, StringComparison.OrdinalIgnoreCase)).Select(a => a.adid).ToList();
            return data.leads.Where(l => adids.Contains(l.adid));
        }

        public static string BusinessName(Store data, Lead lead)
        {
            var listing = data.listings.Find(a => lead != null && a.adid == lead.adid);
            return listing == null ? "You" : data.FindUser(listing.email)?.username ?? listing.title;
        }

        /// <summary>The status the app derives for a response, with the id the status filter sends.</summary>
        public static (string flag, string text) LeadStatus(Lead l)
        {
            if (l.completedflag == 1) return ("1", "Job done");
            if (!string.IsNullOrEmpty(l.feedback))
                return l.feedback.Contains("I was asked to call later") ? ("7", "Call back") : ("8", "Not converted");
            if (l.replytorespflag == 1) return ("3", "Quote sent");
            if (l.callattempted == 1 || l.responsetype == "50") return ("4", "Call attempted");
            return ("9", "Lead yet to respond");
        }

        /// <summary>Whether day is within the query's fromdate..todate (MM/dd/yyyy or yyyy-MM-dd) and its last days days (-1: today).</summary>
        public static bool InRange(DateTime day, IQueryCollection q)
        {
            if (TryDate(q["fromdate"], out var from) && day.Date < from) return false;
            if (TryDate(q["todate"], out var to) && day.Date > to) return false;
            var days = ToInt(q["days"], 0);
            return days == 0 || day >= DateTime.Now.Date.AddDays(-Math.Max(days, 0));
        }

        public static bool TryDate(string text, out DateTime day) =>
            DateTime.TryParseExact(text ?? "", new[] { "MM/dd/yyyy", "yyyy-MM-dd" }, Invariant, DateTimeStyles.None, out day);

        public static int ToInt(string text, int otherwise) => int.TryParse(text, out var value) ? value : otherwise;

        public static bool Has(string text, string part) => text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>"just now", "5 minutes ago", "3 hours ago", "2 days ago", "1 month ago".</summary>
        public static string Ago(DateTime when)
        {
            var span = DateTime.Now - when;
            if (span.TotalMinutes < 1) return "just now";
            if (span.TotalHours < 1) return Plural((int)span.TotalMinutes, "minute");
            if (span.TotalDays < 1) return Plural((int)span.TotalHours, "hour");
            if (span.TotalDays < 30) return Plural((int)span.TotalDays, "day");
            return Plural((int)(span.TotalDays / 30), "month");
        }

        public static string Plural(int n, string unit) => n + " " + unit + (n == 1 ? "" : "s") + " ago";
    }
}
