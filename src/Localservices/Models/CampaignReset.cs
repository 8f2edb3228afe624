/*
 * Carries a single resultinformation string and nothing else.
 */
namespace VelroMex.Localservices.Models
{
    public class Campaignreset
    {
        public string resultinformation { get; set; }
    }
}
