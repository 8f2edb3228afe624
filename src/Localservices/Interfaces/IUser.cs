/*
 * Refit client whose single call requests the same getcampaigns URL, with the same email key, as
 * ICampaign.Getcampaigns.
 */
using System.Threading.Tasks;
using Refit;
using VelroMex.Localservices.Models;

namespace VelroMex.Localservices.Interfaces
{
    public interface IUser
    {
        [Get("/AppHandler/Campaign/api.aspx?method=getcampaigns")]
        Task<Campaignlist> Getcampaigns(string email);
    }

}
