/*
 * Holds one banner entry as four strings: image, adcnttext, text and resptyep.
 */
namespace VelroMex.Localservices.Models
{
    public class Bannerlist
    {
        public string image { get; set; }
        public string adcnttext { get; set; }
        public string text { get; set; }
        public string resptyep { get; set; }
    }
}
