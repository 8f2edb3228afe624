/*
 * Holds one day entry as three strings: day, daytext and chkimg.
 */
namespace VelroMex.Localservices.Models
{
    public class Campaigndays
    {
        public string day { get; set; }
        public string daytext { get; set; }
        public string chkimg { get; set; }
    }
}
