/*
 * Home_Model wraps Home_Details rows under ROW_DATA. Every field except adid is an int count or
 * status. adstatus is an int here but a string in Campaign, so the two cannot be compared
 * directly.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Home_Model
    {
        public List<Home_Details> ROW_DATA { get; set; }
    }
    public class Home_Details
    {
        public string adid { get; set; }
        public int assured { get; set; }
        public int delivered { get; set; }
        public int pending { get; set; }
        public int leadsentcount { get; set; }
        public int interestedcount { get; set; }
        public int rejectedcount { get; set; }
        public int missedcount { get; set; }
        public int feedbackcnt { get; set; }
        public int yettorespondcount { get; set; }
        public int completedcnt { get; set; }
        public int reviewcount { get; set; }
        public int newjobcount { get; set; }
        public int adstatus { get; set; }
    }
}
