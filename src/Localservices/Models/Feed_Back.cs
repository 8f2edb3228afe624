/*
 * FEED_BACK wraps a list of FEED_BACK_DATA rows under ROW_DATA. Each row holds question, answer,
 * content and id fields as strings. delivereddate and amount are strings too, so they must be
 * parsed before any date or number use.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class FEED_BACK
    {
        public List<FEED_BACK_DATA> ROW_DATA { get; set; }
    }
    public class FEED_BACK_DATA
    {
        public string contentid { get; set; }
        public string feedbackname { get; set; }
        public string image { get; set; }
        public string questionid { get; set; }
        public string question { get; set; }
        public string adid { get; set; }
        public string respid { get; set; }
        public string answerid { get; set; }
        public string delivereddate { get; set; }
        public string amount { get; set; }
        public string answer { get; set; }
    }
}
