/*
 * Refit client for the local-services registration handler. It fetches registration details, adds
 * or deletes a monthly budget, and loads budget categories and the currency for a country. All
 * values, including budget amounts and limits, go as string query pairs, so callers format numbers
 * before calling. Deletemonthlybudget removes a budget by userid and currencycode only.
 */
using System.Threading.Tasks;
using VelroMex.Localservices.Models;
using Refit;

namespace VelroMex.Localservices.Interfaces
{
    public interface ILocalservicesregister
    {

        [Get("/AppHandler/Local_Services/api.aspx?method=getregistrationdetails")]
        Task<Getregistration> Getlocalservice(

            string dt,
            string userid,
            string countrycode,
            string mode);

        [Get("/AppHandler/Local_Services/api.aspx?method=localservicebudget")]
        Task<Addsucess> Addmonthlybudget(

            string Guserid,
            string category,
            string unpaidlistings,
            string presentbudget,
            string hitlimit,
            string currencycode,
            string addspent);

        [Get("/AppHandler/Local_Services/api.aspx?method=deletelocalservicebudget")]
        Task<Addsucess> Deletemonthlybudget(

            string userid,
            string currencycode);

        [Get("/AppHandler/Local_Services/api.aspx?method=getbudgetcategories")]
        Task<Budget_Categories> Getbudgetcategory(string Id);

        [Get("/AppHandler/Local_Services/api.aspx?method=getcurrency")]
        Task<Currency> Getcurrency(string Countrycode);

    }
}
