// The replacement backend's endpoints for new and missed jobs and a job's detail.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    /// <summary>
    /// A customer's request (job) offered to one listing (offeradid). It stays open until the
    /// listing takes it on (Clickintrested makes a response, servicerespid), declines it with a
    /// reason, or lets it expire (missed).
    /// </summary>
    public class Job
    {
        public string offeradid { get; set; }
        public string wantedadid { get; set; }
        public string contactname { get; set; }
        public string wantedemail { get; set; }
        public string wantedmobileno { get; set; }
        public string countrycode { get; set; }
        public string city { get; set; }
        public string statecode { get; set; }
        public string zipcode { get; set; }
        public string primarytag { get; set; }
        public string title { get; set; }
        public string leaftags { get; set; }
        public string shortdesc { get; set; }
        /// <summary>The customer's answers: "question: answer" parts joined by "::".</summary>
        public string primeadddetails { get; set; }
        public string tag1 { get; set; }
        public string tag2 { get; set; }
        public string tag3 { get; set; }
        public DateTime crdate { get; set; }
        public int missed { get; set; }
        public string reason { get; set; } = "";
        public int servicerespid { get; set; }
    }

    public partial class Store
    {
        public List<Job> jobs { get; set; } = new List<Job>();
    }

    static partial class Routes
    {
        const int JobPageSize = 5;
        /// <summary>The number the server relays calls to customers through (a pin picks the response).</summary>
        const string JobRelayNumber = "5125550199";

        static void MapJobs(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
            // ILead.Getnewjobs: the listing's open jobs (isapproved "0") or those it took on ("1"), a page at a time.
            bizGet["getnewjobs"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    string adid = q["adid"], isapproved = q["isapproved"];
                    var list = data.jobs.Where(j => j.offeradid == adid && j.missed == 0 && j.reason == ""
                        && (isapproved == "1" ? j.servicerespid != 0 : j.servicerespid == 0))
                        .OrderByDescending(j => j.crdate).ToList();
                    int page = int.TryParse(q["pageno"], out var p) && p > 0 ? p : 1;
                    var rows = list.Skip((page - 1) * JobPageSize).Take(JobPageSize)
                        .Select((j, i) => JobRow(data, j, (page - 1) * JobPageSize + i + 1, page, list.Count)).ToList();
                    return Results.Json(new { ROW_DATA = rows });
                }
            };
            // ILead.Getrespleads: the jobs the listing let expire, for its owner only.
            bizGet["getnoresponses"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    string adid = q["adid"];
                    var listing = data.listings.Find(l => l.adid == adid);
                    var owner = listing == null ? null : data.FindUser(listing.email);
                    var list = owner == null || owner.guserid != q["guserid"] ? new List<Job>()
                        : data.jobs.Where(j => j.offeradid == adid && j.missed == 1).OrderByDescending(j => j.crdate).ToList();
                    var rows = list.Select((j, i) => JobRow(data, j, i + 1, 1, list.Count)).ToList();
                    return Results.Json(new { ROW_DATA = rows });
                }
            };
            // ILead.Addnotintrested: the listing declines an open job with a reason; it leaves the lists.
            bizGet["addnotintrested"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var job = OpenJob(data, q["offeradid"], q["wantedadid"]);
                    if (job == null || job.servicerespid != 0 || string.IsNullOrEmpty(q["reason"]))
                        return Results.Json(new { resultinformation = "invalid" });
                    job.reason = q["reason"];
                    return Results.Json(new { resultinformation = "inserted successfully" });
                }
            };
            // IHome.Getjobdetail: one job with the customer's answers.
            bizGet["getjobdetail"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    string offeradid = q["offeradid"], wantedadid = q["wantedadid"];
                    var job = data.jobs.Find(j => j.offeradid == offeradid && j.wantedadid == wantedadid);
                    var rows = new List<object>();
                    if (job != null)
                    {
                        var expires = job.crdate.AddHours(48);
                        rows.Add(new
                        {
                            job.offeradid, job.wantedadid, postedago = JobAgo(job.crdate),
                            hoursleft = Math.Max(0, (int)(expires - DateTime.Now).TotalHours).ToString(CultureInfo.InvariantCulture),
                            job.contactname, job.wantedemail, job.primarytag, isprime = "0", job.city, job.statecode, job.zipcode,
                            job.shortdesc, job.leaftags, isprimeresp = "0", job.primeadddetails,
                            modeofcontact = (job.primeadddetails ?? "").Split("::").FirstOrDefault(a => a.Contains("Mode of contact")) ?? "",
                            isviewed = "1", isapproved = job.servicerespid != 0 ? "1" : "0", isshow = job.missed == 0 && job.reason == "" ? "1" : "0",
                            job.wantedmobileno, leadid = job.wantedadid, wantedrespid = job.servicerespid != 0 ? job.servicerespid.ToString(CultureInfo.InvariantCulture) : "",
                            postedon = job.crdate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture),
                            requestexpires = expires.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture),
                            hourflag = (DateTime.Now - job.crdate).TotalHours < 24 ? "1" : "0", job.countrycode, redirectleadpurchase = "0",
                        });
                    }
                    return Results.Json(new { ROW_DATA = rows });
                }
            };
            // IHome.Clickintrested: the listing takes an open job on; the job becomes one of its
            // responses (once), reached through the relay number with the response's pin.
            bizGet["clickintrested"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var job = OpenJob(data, q["offeradid"], q["wantedadid"]);
                    if (job == null)
                        return Results.Json(new { ROW_DATA = new[] { new { resultinformation = "invalid", twiliono = "", dynamiccallpin = "", countrycode = "", servicerespid = "" } } });
                    var result = "already exists";
                    if (job.servicerespid == 0)
                    {
                        var lead = new Lead
                        {
                            contentid = data.leads.Count == 0 ? 1 : data.leads.Max(l => l.contentid) + 1,
                            adid = job.offeradid, resptype = 1, responsetype = "1", contactname = job.contactname, email = job.wantedemail,
                            mobileno = job.wantedmobileno, countrycode = job.countrycode, city = job.city, statecode = job.statecode,
                            primarytag = job.primarytag, title = job.title, shortdesc = job.shortdesc, crdate = DateTime.Now,
                            responseread = "0", adshourflag = 1, iscallconnect = 1, feedback = "",
                        };
                        data.leads.Add(lead);
                        job.servicerespid = lead.contentid;
                        result = "inserted successfully";
                    }
                    var respid = job.servicerespid.ToString(CultureInfo.InvariantCulture);
                    return Results.Json(new { ROW_DATA = new[] { new { resultinformation = result, twiliono = JobRelayNumber,
                        dynamiccallpin = (job.servicerespid % 10000).ToString("D4", CultureInfo.InvariantCulture), job.countrycode, servicerespid = respid } } });
                }
            };
        }

        /// <summary>The job offered to offeradid that is still open (not missed, not declined).</summary>
        static Job OpenJob(Store data, string offeradid, string wantedadid) =>
            data.jobs.Find(j => j.offeradid == offeradid && j.wantedadid == wantedadid && j.missed == 0 && j.reason == "");

        /// <summary>A job as a Newleads row; a job taken on carries its response's id and flags.</summary>
        static object JobRow(Store data, Job j, int rowid, int pageno, int totalrecs)
        {
            var lead = j.servicerespid == 0 ? null : data.leads.Find(l => l.contentid == j.servicerespid);
            return new
            {
                pageno, rowstofetch = JobPageSize, j.countrycode, rowid, totalrecs,
                contentid = lead == null ? "" : lead.contentid.ToString(CultureInfo.InvariantCulture),
                j.offeradid, j.wantedadid, postedago = JobAgo(j.crdate), j.contactname, j.city, j.statecode, j.zipcode, j.leaftags,
                isviewedcnt = 0, isapprovedcnt = lead == null ? 0 : 1, isprimeresp = 0, isprime = 0,
                primeadddetails = j.primeadddetails ?? "", tag = j.leaftags ?? "", tag1 = j.tag1 ?? "", tag2 = j.tag2 ?? "", tag3 = j.tag3 ?? "",
                j.wantedmobileno, mobileno = j.wantedmobileno,
                callattempted = lead?.callattempted ?? 0, adshourflag = (DateTime.Now - j.crdate).TotalHours < 24 ? 1 : 0,
                replytorespflag = lead?.replytorespflag ?? 0, completedflag = lead?.completedflag ?? 0, feedbackdelivered = lead?.feedbackdelivered ?? 0,
                responsetype = lead?.responsetype ?? "1", feedback = lead?.feedback ?? "", resptype = "1",
            };
        }

        static string JobAgo(DateTime when)
        {
            var span = DateTime.Now - when;
            if (span.TotalHours < 1) return Math.Max(1, (int)span.TotalMinutes) + " mins ago";
            if (span.TotalDays < 1) return (int)span.TotalHours + " hours ago";
            return (int)span.TotalDays + " days ago";
        }
    }
}
