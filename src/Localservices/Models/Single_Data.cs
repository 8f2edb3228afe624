/*
 * Single_Data wraps Single_Data_Details rows under ROW_DATA, and each row describes one response
 * in full: contact, tags, notes, service and feedback state. The field types vary. crdate is
 * DateTime, the two history fields are bool, flags and counts are int, and everything else is a
 * string.
 */
using System;
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Single_Data
    {
        public List<Single_Data_Details> ROW_DATA { get; set; }
    }
    public class Single_Data_Details
    {
        public string adid { get; set; }
        public string respid { get; set; }
        public string contactname { get; set; }
        public DateTime crdate { get; set; }
        public string supertag { get; set; }
        public string primarytag { get; set; }
        public bool mailhistoryavail { get; set; }
        public bool callhistoryavail { get; set; }
        public string bookmarkstatus { get; set; }
        public string notes { get; set; }
        public string needdate { get; set; }
        public string shortdesc { get; set; }
        public string city { get; set; }
        public string title { get; set; }
        public string email { get; set; }
        public string mobileno { get; set; }
        public string servicedelivered { get; set; }
        public string feedbackdelivered { get; set; }
        /// <summary>
        /// The int fields replytorespflag through completedflag, plus leaftagcount, resptype and
        /// iscallconnect, compare as numbers. responsetype, which sits beside resptype, is a
        /// string.
        /// </summary>
        public int replytorespflag { get; set; }
        public int callattempted { get; set; }
        public int adshourflag { get; set; }
        public int completedflag { get; set; }
        public string progressid { get; set; }
        public string leaftag { get; set; }
        public int leaftagcount { get; set; }
        public string ismobilescraplead { get; set; }
        public string responsetype { get; set; }
        public int resptype { get; set; }
        public string feedback { get; set; }
        public string submenudescr { get; set; }
        public string offertitle { get; set; }
        public int iscallconnect { get; set; }
        /// <summary>
        /// servicedate and serviceamount are strings, unlike crdate, so they must be parsed before
        /// any date or number use.
        /// </summary>
        public string servicedate { get; set; }
        public string serviceamount { get; set; }
    }
}
