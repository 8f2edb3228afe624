/*
 * Refit client for an account's users and roles. It calls the same business api.aspx path as
 * IBusiness, and the method query value selects each action. Addexecutive and Deleteexecutive both
 * read into AddExecutivesucess, and Deleteexecutive identifies the user by email alone.
 */
using System.Threading.Tasks;
using VelroMex.Localservices.Models;
using Refit;

namespace VelroMex.Localservices.Interfaces
{
    public interface IExecutive
    {

        [Get("/AppHandler/Business/api.aspx?method=adduser")]
        Task<AddExecutivesucess> Addexecutive(string Email, string Name, string Bizemailid, string Designation, string Roleids, string Mobileno);


        [Get("/AppHandler/Business/api.aspx?method=getallroles")]
        Task<Roleslist> Getroles();



        [Get("/AppHandler/Business/api.aspx?method=roleslistforpermissions")]
        Task<Permissionslist> Getpermissions();


        [Get("/AppHandler/Business/api.aspx?method=getbusinesslist")]
        Task<Business> Getbusiness(string email);



        [Get("/AppHandler/Business/api.aspx?method=getlistofslrusers")]
        Task<Executivelist> Getexecutive(string email);


        /// <summary>
        /// Lists users by permid instead of by account email, so the result does not depend on
        /// which account calls it.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=listslrusersbyoperationstasksid")]
        Task<Executivelist> Fillexecutive(string permid);




        [Get("/AppHandler/Business/api.aspx?method=deleteslrusers")]
        Task<AddExecutivesucess> Deleteexecutive(string email);



    }
}
