/*
 * Declares the Refit contract for lead handling: listing responses and new or in-progress jobs,
 * saving favorites, progress and call history, replying, quoting and access checks. Refit
 * generates the implementation and maps each method to an HTTP request. Each {name} placeholder is
 * filled from the matching parameter, and the JSON reply becomes the declared model. Most calls go
 * to LS_Biz.aspx, where a type value chooses the operation. The Twilio number and city lookups
 * instead use other paths relative to the same base address.
 */
using System.Threading.Tasks;
using Refit;
using VelroMex.Localservices.Models;

namespace VelroMex.Localservices.Interfaces
{
    public interface ILead
    {

        [Get("/LS_Biz.aspx?type=getResponsedata&adid={id}&pageno={pageno}&resptype={resptype}&filterid={filterid}&fromdate={fromdate}&todate={todate}")]
        Task<AD_RESPONSE> getResponsedata(string id, string pageno, string resptype, string filterid, string fromdate,string todate);

        [Get("/LS_Biz.aspx?type=SaveBizfavorite&adid={adid}&respid={respid}&issaved={issaved}&resptype={resptype}&responsetype={responsetype}")]
        Task<LS_FAVORITE_SAVED> SaveandremoveBizfavorite(string adid, string respid,int issaved,int resptype,int responsetype);
        [Get("/LS_Biz.aspx?type=Callhistory&adid={adid}&respid={respid}&resptype={resptype}")]
        Task<RESULT> SaveCallhistory(string adid, string respid, int resptype);

        /// <summary>
        /// Refit splits this static header at its first colon, so every call carries a header named
        /// Response-Mail Page with the value Response-Reply.
        /// </summary>
        [Headers("Response-Mail Page: Response-Reply")]
        [Post("/LS_Biz.aspx?type=Replymailertouser")]
        Task<RESULT> Replymailertouserform([Body] REPLY_MAILER Responsereply);

        [Get("/LS_Biz.aspx?type=Changeprograss&adid={adid}&respid={respid}&prograssid={prograssid}&responseread={responseread}&resptype={resptype}")]
        Task<RESULT_INFO> Changeprograss(string adid, string respid, int prograssid, int responseread,int resptype);

        [Get("/LS_Biz.aspx?type=Getfavoritedata&adid={adid}&pageno={pageno}")]
        Task<RESP_FAVORITE> Getfavoritedata(string adid, int pageno);

        [Get("/LS_Biz.aspx?type=Replymailertouser&adid={adid}&contentid={contentid}&shortdesc={shortdesc}&useremail={useremail}&contactname={contactname}&subject={subject}&resptype={resptype}")]
        Task<RESULT_INFO> Replymailertouser(string contentid,string shortdesc,string adid,string useremail,string contactname,string subject,string resptype);

        [Get("/LS_Biz.aspx?type=chkaccess&email={email}&roleid={roleid}")]
        Task<Result> Chkuseraccess(string email,string roleid);

        /// <summary>
        /// siteid is fixed at 9 in the template, and the userleadid key is filled from the respid
        /// parameter.
        /// </summary>
        [Get("/API/Accounts/GetTwilioNumber?deviceid={deviceid}&siteid=9&postedvia={postedvia}&adid={adid}&userleadid={respid}")]
        Task<RESP_CALL_DATA> gettwilionumber(string adid,string respid,string postedvia, string deviceid);

        [Get("/LS_Biz.aspx?type=getnewjobs&adid={adid}&pageno={pageno}&isapproved={isapproved}")]
        Task<Newleadslist> Getnewjobs(string adid, string pageno,string isapproved);

        [Get("/LS_Biz.aspx?type=addnotintrested&offeradid={offeradid}&wantedadid={wantedadid}&reason={reason}")]
        Task<Result> Addnotintrested(string offeradid, string wantedadid, string reason);

        [Get("/LS_Biz.aspx?type=Sendquote&adid={adid}&contentid={contentid}&shortdesc={shortdesc}&price={price}&servicetype={servicetype}&subject={subject}&guserid={guserid}")]
        Task<RESULT_INFO> Sendquote(string contentid, string shortdesc, string adid, string servicetype,string price,string subject,string guserid);

        /// <summary>
        /// info has no placeholder, so Refit flattens the public properties of the Filtersinfo
        /// object into extra query-string pairs on this GET.
        /// </summary>
        [Get("/LS_Biz.aspx?type=getinprogressleads")]
        Task<Newleadslist> Getinprogressleads(Filtersinfo info);

        [Get("/LS_Biz.aspx?type=getnoresponses&adid={adid}&guserid={guserid}")]
        Task<Newleadslist> Getrespleads(string adid,string guserid);

        [Get("/LS_Biz.aspx?type=gettags&adid={adid}")]
        Task<leaftagslist> Gettags(string adid);

        [Get("/techjobsapi.aspx?type=searchcity&term={term}&country={country}")]
        Task<Cityajaxlist> Getcityajax(string term,string country);

    }
}
