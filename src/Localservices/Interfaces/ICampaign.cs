/*
 * Refit client for the campaign handler: one GET lists campaigns for an email, and another resets
 * a campaign balance from adid, days and typeid query values.
 */
using System.Threading.Tasks;
using Refit;
using VelroMex.Localservices.Models;

namespace VelroMex.Localservices.Interfaces
{
    public interface ICampaign
    {
        [Get("/AppHandler/Campaign/api.aspx?method=getcampaigns")]
        Task<Campaignlist> Getcampaigns(string email);


        [Get("/AppHandler/Campaign/api.aspx?method=campaignresetbalance")]
        Task<Campaignreset> Getcampaignreset(string adid, string days, string typeid);
    }
}
