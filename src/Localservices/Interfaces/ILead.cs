using VelroMex.Localservices.Models;
using System.Threading.Tasks;
using Refit;

namespace VelroMex.Localservices.Interfaces
{
    public interface ILead 
    {
		/// <summary>
		/// pageno, resptype, filterid and the date range are added as query values after the fixed
		/// page size of 25 and filteredby=all.
		/// </summary>
		[Get("/sapi/{id}/ls_getlsResBypref_v2?sftoken=YOUR_SFTOKEN_1&version=v1&pagecount=25&GLRespfilterid=1&filteredby=all")]
		Task<AD_RESPONSE> getResponsedata(string id, string pageno,string resptype, string filterid, string fromdate, string todate);
		[Get("/sapi/ls_savebizfavorite?sftoken=YOUR_SFTOKEN_2&apptype=bizapp")]
		Task<LS_FAVORITE_SAVED> SaveandremoveBizfavorite(string adid, string respid, int issaved, int resptype, int responsetype);
		[Get("/savecallhistory?sftoken=YOUR_SFTOKEN_2")]
		Task<RESULT> SaveCallhistory(string adid, string respid, int resptype);
		[Get("/sapi/replymailer_to_userform?sftoken=YOUR_SFTOKEN_2")]
		Task<RESULT> Replymailertouserform(REPLY_MAILER Responsereply);
		[Get("/sapi/ls_changeprogress?sftoken=YOUR_SFTOKEN_2&apptype=bizapp")]
		Task<RESULT_INFO> Changeprograss(string adid,string respid, int prograssid, int responseread, int resptype);
		[Get("/sapi/ls_getrespfavorite?sftoken=YOUR_SFTOKEN_2&version=v4&apptype=bizapp")]
		Task<RESP_FAVORITE> Getfavoritedata(string adid, int pageno);
		[Get("/sapi/replymailer_to_user?sftoken=YOUR_SFTOKEN_2&apptype=bizapp")]
		Task<RESULT_INFO> Replymailertouser(string contentid, string shortdesc, string adid, string useremail, string contactname, string subject,string resptype);
		[Get("/sapi/{email}/user/access/{roleid}")]
		Task<Result> Chkuseraccess(string email, string roleid);
		[Get("/sapi/ls_newajaxcallbutton?sftoken=YOUR_SFTOKEN_4&version=v9&fromlandingpage=0&sessionadid=0")]
		Task<RESP_CALL_DATA> gettwilionumber(string adid, string respid,string postedvia, string deviceid);
		/// <summary>
		/// pageno fills its placeholder. adid and isapproved are added to the query string.
		/// </summary>
		[Get("/sapi/ls_getlsresbtnleadslsbn?sftoken=YOUR_SFTOKEN_5&responsetype=1&pageno={pageno}&show=normal&loggedInUserType=bis")]
		Task<Newleadslist> Getnewjobs(string adid,string pageno,string isapproved);
		[Get("/sapi/ls_addnotintrested?sftoken=YOUR_SFTOKEN_5&info_usefull=9999")]
		Task<Result> Addnotintrested(string offeradid, string wantedadid,string reason);

		[Get("/sapi/replymailer_quote?sftoken=YOUR_SFTOKEN_5&version=v3")]
		Task<RESULT_INFO> Sendquote(string contentid, string shortdesc, string adid, string servicetype, string price, string subject,string guserid);
		/// <summary>
		/// The Filtersinfo object is turned into query values because this is a GET request.
		/// </summary>
		[Get("/sapi/ls_inprogressleads")]
		Task<Newleadslist> Getinprogressleads(Filtersinfo info);
		[Get("/sapi/ls_getbizmatchingleads")]
		Task<Newleadslist> Getrespleads(string adid, string guserid);
		[Get("/sapi/getleaftags_v1")]
		Task<leaftagslist> Gettags(string adid);
		/// <summary>
		/// term is sent under the name service_category because it fills that placeholder.
		/// </summary>
		[Get("/sapi/ls_autosuggest?service_category={term}&version=v1&country={country}")]
		Task<Cityajaxlist> Getcityajax(string term, string country);


	}
}
