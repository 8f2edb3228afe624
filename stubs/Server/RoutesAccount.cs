// The replacement backend's endpoints for executives, campaigns and the profile.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    /// <summary>A business owner's executive (staff login); roleid holds the granted rights' ids, "3,7".</summary>
    public class Executive
    {
        /// <summary>
        /// A numeric string that AddExecutive assigns as one more than the largest id that parses,
        /// with ids that don't parse counted as 0; listslrusersbyoperationstasksid looks executives
        /// up by it through the permid query value, comparing ordinally.
        /// </summary>
        public string userpermissionid { get; set; }
        /// <summary>
        /// The owning business's e-mail, copied from that user's record when the executive is
        /// added, so it keeps the stored casing; every comparison on it goes through SameEmail and
        /// ignores case.
        /// </summary>
        public string bizemail { get; set; }
        public string loginname { get; set; }
        public string designation { get; set; }
        public string emailid { get; set; }
        /// <summary>
        /// chkaccess splits this on commas and trims each piece before comparing, so "3, 7" grants
        /// right 7 just as "3,7" does.
        /// </summary>
        public string roleid { get; set; }
        public string mobileno { get; set; }
    }

    /// <summary>A role (designation) an executive can be given (getallroles).</summary>
    public class ExecutiveRole
    {
        public string contentid { get; set; }
        public string rolename { get; set; }
    }

    /// <summary>A right (section of the app) an executive can be given (roleslistforpermissions).</summary>
    public class ExecutiveRight
    {
        public string roleid { get; set; }
        public string comments { get; set; }
    }

    /// <summary>The paid campaign of a listing: adstatus "0" running, "16" paused for days; pauses counts the pauses made.</summary>
    public class Campaign
    {
        public string adid { get; set; }
        /// <summary>
        /// getcampaigns parses paidamount and usedamount with the invariant culture to work out the
        /// remaining amount, so both must be invariant decimal strings.
        /// </summary>
        public string paidamount { get; set; }
        public string usedamount { get; set; }
        public string adstatus { get; set; }
        public string days { get; set; }
        /// <summary>
        /// Raised only when a running campaign is paused. Resuming leaves it as it is, so after
        /// three pauses ResetCampaign refuses any further pause.
        /// </summary>
        public int pauses { get; set; }
    }

    public partial class Store
    {
        public List<Executive> executives { get; set; } = new List<Executive>();
        public List<ExecutiveRole> roles { get; set; } = new List<ExecutiveRole>();
        public List<ExecutiveRight> rights { get; set; } = new List<ExecutiveRight>();
        public List<Campaign> campaigns { get; set; } = new List<Campaign>();
    }

    static partial class Routes
    {
        const string Executives = "/AppHandler/Business/api.aspx";
        const string Campaigns = "/AppHandler/Campaign/api.aspx";
        /// <summary>
        /// AddExecutive refuses a new executive once the business already has this many; updating
        /// an existing executive is not counted against it.
        /// </summary>
        const int ExecutivesPerBusiness = 3;
        const int PausesPerCampaign = 3;

        static void MapAccount(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
            // IExecutive: /AppHandler/Business/api.aspx?method=X
            var executive = new Dictionary<string, Func<IQueryCollection, Store, IResult>>(StringComparer.Ordinal)
            {
                ["getlistofslrusers"] = (q, data) => Rows(data.executives.Where(e => SameEmail(e.bizemail, q["email"])).Select(ExecutiveRow)),
                ["listslrusersbyoperationstasksid"] = (q, data) => Rows(data.executives.Where(e => e.userpermissionid == q["permid"].ToString()).Select(ExecutiveRow)),
                ["getallroles"] = (q, data) => Rows(data.roles.Select(r => new { r.contentid, r.rolename })),
                ["roleslistforpermissions"] = (q, data) => Rows(data.rights.Select(r => new { r.roleid, r.comments })),
                ["getbusinesslist"] = (q, data) => Rows(data.listings.Where(l => SameEmail(l.email, q["email"]))
                    .Select(l => new { l.adid, image = "", l.title, l.primestatus })),
                ["adduser"] = (q, data) => AccountResult(AddExecutive(data, q["Email"], q["Name"], q["Bizemailid"], q["Designation"], q["Roleids"], q["Mobileno"])),
                ["deleteslrusers"] = (q, data) => AccountResult(data.executives.RemoveAll(e => SameEmail(e.emailid, q["email"])) > 0 ? "deleted successfully" : "not found"),
            };
            // A method value with no entry gives 404; otherwise Dispatch runs the handler while it
            // holds the lock on the current Store.
            app.MapGet(Executives, (HttpRequest request) => Dispatch(server, executive, request.Query));

            // ICampaign: /AppHandler/Campaign/api.aspx?method=X
            var campaign = new Dictionary<string, Func<IQueryCollection, Store, IResult>>(StringComparer.Ordinal)
            {
                ["getcampaigns"] = (q, data) => Rows(
                    from l in data.listings
                    where SameEmail(l.email, q["email"])
                    join c in data.campaigns on l.adid equals c.adid
                    select new
                    {
                        // The join is an inner join, so a listing with no campaign row produces no
                        // row. Example: paidamount "100" and usedamount "37.5" give
                        // remainingamount "62.50".
                        l.primarytag,
                        c.adid,
                        c.usedamount,
                        remainingamount = (decimal.Parse(c.paidamount, CultureInfo.InvariantCulture) - decimal.Parse(c.usedamount, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture),
                        c.paidamount,
                        c.adstatus,
                        c.days,
                    }),
                ["campaignresetbalance"] = (q, data) => AccountResult(ResetCampaign(data, q["adid"], q["days"], q["typeid"])),
            };
            // Same dispatch as the executives endpoint: the method is looked up ordinally, so its
            // case must match exactly.
            app.MapGet(Campaigns, (HttpRequest request) => Dispatch(server, campaign, request.Query));

            // IHome.Getprofileinfo: the signed-in user's profile; an e-mail no user has gets an empty profile.
            bizGet["Profile"] = q =>
            {
                // Read once so that the lock and the lookup use the same instance, even if Reset
                // replaces server.Data in the meantime.
                var data = server.Data;
                lock (data)
                {
                    var user = data.FindUser(q["email"]);
                    return Rows(new[]
                    {
                        new
                        {
                            // An unknown e-mail still gets a row: it echoes the requested e-mail
                            // and leaves every other field empty.
                            email = user?.useremail ?? q["email"].ToString(),
                            mobileno = user?.mobileno ?? "",
                            streetname = user?.streetname ?? "",
                            profileimgurl = user?.profileimgurl ?? "",
                            contactname = user?.username ?? "",
                        }
                    });
                }
            };
        }

        /// <summary>
        /// Looks up the handler by the method query value, compared ordinally. It then runs the
        /// handler under the lock of the Store current at that moment, so handlers can change its
        /// lists without locking again.
        /// </summary>
        static IResult Dispatch(BackendServer server, Dictionary<string, Func<IQueryCollection, Store, IResult>> methods, IQueryCollection query)
        {
            if (!methods.TryGetValue(query["method"].ToString(), out var handle)) return Results.NotFound();
            var data = server.Data;
            lock (data) return handle(query, data);
        }

        /// <summary>
        /// ToList runs the query while the caller still holds the lock; a deferred query would run
        /// later, during serialization, after the lock is released.
        /// </summary>
        static IResult Rows<T>(IEnumerable<T> rows) => Results.Json(new { ROW_DATA = rows.ToList() });

        static IResult AccountResult(string resultinformation) => Results.Json(new { resultinformation });

        /// <summary>
        /// Ignores case. A null or empty first e-mail never matches, so a record without an e-mail
        /// isn't matched by an empty or missing query value.
        /// </summary>
        static bool SameEmail(string a, string b) => !string.IsNullOrEmpty(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The row leaves out bizemail; callers already know the business they asked about.
        /// </summary>
        static object ExecutiveRow(Executive e) => new { e.loginname, e.designation, e.emailid, e.userpermissionid, e.roleid, e.mobileno };

        /// <summary>
        /// Adds an executive to the business of bizemail, or updates it when the e-mail is already
        /// one of that business's executives (the edit form sends the same call). An e-mail that is
        /// a user's own login or another business's executive, an unknown business, and a fourth
        /// executive are refused with "already exists/invalid".
        /// </summary>
        static string AddExecutive(Store data, string email, string name, string bizemail, string designation, string roleids, string mobileno)
        {
            // Every refusal returns this same text, so the caller can't tell which check failed.
            const string refused = "already exists/invalid";
            // The business e-mail must belong to an existing user before any other check is made.
            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(name) || data.FindUser(bizemail) == null) return refused;
            var found = data.executives.FirstOrDefault(e => SameEmail(e.emailid, email));
            // An e-mail that already works for another business is refused rather than moved to
            // this one.
            if (found != null && !SameEmail(found.bizemail, bizemail)) return refused;
            if (found == null)
            {
                // A new executive can't use an e-mail that is already a user's own login.
                if (data.FindUser(email) != null) return refused;
                if (data.executives.Count(e => SameEmail(e.bizemail, bizemail)) >= ExecutivesPerBusiness) return refused;
                // Example: ids "1", "2" and "x" count as 1, 2 and 0, so the new id is "3"; with no
                // executives the new id is "1".
                var next = data.executives.Select(e => int.TryParse(e.userpermissionid, out var id) ? id : 0).DefaultIfEmpty(0).Max() + 1;
                data.executives.Add(found = new Executive { userpermissionid = next.ToString(), bizemail = data.FindUser(bizemail).useremail, emailid = email });
            }
            // These fields are overwritten on both add and update; a null value is stored as an
            // empty string.
            found.loginname = name;
            found.designation = designation ?? "";
            found.roleid = roleids ?? "";
            found.mobileno = mobileno ?? "";
            return "inserted success";
        }

        /// <summary>
        /// typeid "1" pauses the campaign for days (1 to 10), at most PausesPerCampaign times ("3
        /// times pauses" after that; a paused campaign paused again only has its days changed);
        /// typeid "0" runs it again.
        /// </summary>
        static string ResetCampaign(Store data, string adid, string days, string typeid)
        {
            // Matched ordinally on adid; a campaign that doesn't exist gives "invalid campaign"
            // whatever the typeid.
            var found = data.campaigns.FirstOrDefault(c => c.adid == adid);
            if (found == null) return "invalid campaign";
            // Resuming works from any state and sets days to "0". It checks neither days nor
            // pauses.
            if (typeid == "0")
            {
                found.adstatus = "0";
                found.days = "0";
                return "updated successfully";
            }
            // Days are checked only for a pause. Example: "0", "11" or "abc" give "invalid days",
            // and so does any typeid other than "0" or "1".
            if (typeid != "1" || !int.TryParse(days, out var n) || n < 1 || n > 10) return "invalid days";
            // A campaign already paused (status "16") only has its days changed and no pause is
            // counted. Example: with pauses at 3, status "16" and days 5 becomes days 5, but
            // status "0" gets "3 times pauses".
            if (found.adstatus != "16")
            {
                if (found.pauses >= PausesPerCampaign) return "3 times pauses";
                found.pauses++;
                found.adstatus = "16";
            }
            found.days = n.ToString();
            return "updated successfully";
        }
    }
}
