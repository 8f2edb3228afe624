/*
 * Describes one campaign row. The amounts and adstatus are strings, so arithmetic or ordering
 * needs parsing first. ispausetext and chkimgvisible are the only bool fields.
 */
namespace VelroMex.Localservices.Models
{
    public class Campaign
    {
        public string primarytag { get; set; }
        public string adid { get; set; }
        public string usedamount { get; set; }
        public string remainingamount { get; set; }
        public string paidamount { get; set; }
        public string adstatus { get; set; }
        public bool ispausetext { get; set; }
        public string chkimg { get; set; }
        public bool chkimgvisible { get; set; }
        public string adtext { get; set; }
        public string days { get; set; }
        public string pausetext { get; set; }
    }
}
