// The replacement backend's endpoints for lead feedback and service delivered.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    static partial class Routes
    {
        static void MapFeedback(WebApplication app, BackendServer server, Dictionary<string, Func<IQueryCollection, IResult>> bizGet, Dictionary<string, Func<HttpRequest, IResult>> bizPost)
        {
            // The answers to a question (none: the top questions); an answer that ends the flow is
            // recorded on the lead as its feedback.
            bizGet["feedback"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    string questionid = q["questionid"];
                    var answers = data.feedbackquestions.Where(f => f.parentid == questionid).ToList();
                    var chosen = data.feedbackquestions.FirstOrDefault(f => f.questionid == questionid);
                    var lead = data.FindLead(q["respid"]);
                    if (chosen != null && chosen.final && lead != null)
                    {
                        lead.feedback = chosen.question;
                        lead.feedbackdelivered = 1;
                    }
                    return Results.Json(new { ROW_DATA = answers.Select(a => new { a.questionid, a.question, contentid = a.questionid, feedbackname = a.question, image = "", adid = (string)q["adid"], respid = (string)q["respid"] }) });
                }
            };

            // Feedback_Deliver: "15" the service was delivered (date, amount), "17" the user's own
            // words, "5" the customer asked to be called later (date and time).
            bizGet["insertfeedback"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = data.FindLead(q["respid"]);
                    if (lead == null)
                        return Results.Json(new { ROW_DATA = new[] { new { resultinformation = "not found" } } });
                    switch ((string)q["answerid"])
                    {
                        case "15":
                            lead.servicedelivered = 1;
                            lead.completedflag = 1;
                            lead.servicedate = q["delivereddate"];
                            lead.serviceamount = string.IsNullOrEmpty(q["amount"]) ? 0 : double.Parse(q["amount"], System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case "17":
                            lead.feedback = q["answer"];
                            break;
                        case "5":
                            lead.feedback = "I was asked to call later";
                            lead.callbackdate = q["callerdateandtime"];
                            break;
                    }
                    lead.feedbackdelivered = 1;
                    return Results.Json(new { ROW_DATA = new[] { new { resultinformation = "inserted successfully" } } });
                }
            };

            // Service_Deliver: the lead (respid), or for a call response the call (callrailid); the
            // job is then done, as with answer "15".
            bizGet["Senddeliverdetails"] = q =>
            {
                var data = server.Data;
                lock (data)
                {
                    var lead = data.FindLead(q["respid"]) ?? data.FindLead(q["callrailid"]);
                    if (lead == null)
                        return Results.Json(new { ROW_DATA = new[] { new { resultinformation = "not found" } } });
                    lead.servicedelivered = 1;
                    lead.completedflag = 1;
                    lead.servicedate = q["servicedate"];
                    lead.serviceamount = string.IsNullOrEmpty(q["serviceamount"]) ? 0 : double.Parse(q["serviceamount"], System.Globalization.CultureInfo.InvariantCulture);
                    return Results.Json(new { ROW_DATA = new[] { new { resultinformation = "inserted successfully" } } });
                }
            };
        }
    }

    /// <summary>A feedback question (or answer) of the lead feedback flow; parentid "" for the top ones.</summary>
    public class FeedbackQuestion
    {
        public string questionid { get; set; }
        public string parentid { get; set; }
        public string question { get; set; }
        /// <summary>Choosing it ends the flow and records it as the lead's feedback.</summary>
        public bool final { get; set; }
    }

    public partial class Store
    {
        public List<FeedbackQuestion> feedbackquestions { get; set; } = new List<FeedbackQuestion>();

    }

    public partial class Lead
    {
        public string callbackdate { get; set; }
    }
}
