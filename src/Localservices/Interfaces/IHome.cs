using VelroMex.Localservices.Models;
using System.Threading.Tasks;
using Refit;

namespace VelroMex.Localservices.Interfaces
{
	public interface IHome
	{

		/// <summary>
		/// Parameters with no placeholder in the route, here fromdate and todate, are sent by Refit
		/// as extra query-string values after the fixed ones. This call always asks for page 1 with
		/// 25 items.
		/// </summary>
		[Get("/sapi/{id}/ls_getlsResBypref_v2?sftoken=YOUR_SFTOKEN_1&resptype=1&version=v1&pagecount=25&GLRespfilterid=1&pageno=1")]
		Task<Home_Model> getResponsedata(string id, string fromdate, string todate);
		/// <summary>
		/// The values respid, resptype and restype go into the query string next to the fixed
		/// resptype and responsetype already in the template.
		/// </summary>
		[Get("/sapi/{id}/ls_getresponse?sftoken=YOUR_SFTOKEN_2&urlsegment=148558&resptype=1&responsetype=1&version=7")]
		Task<Single_Data> getsingledatadetails(string id, string respid,string resptype,string restype);
		[Get("/sapi/{email}/user/prime/ads")]
		Task<PRIME_ADS> Getprimeads(string email);
		/// <summary>
		/// Adds a note to one response. The note text is sent in the query string, so a long note
		/// makes the URL longer.
		/// </summary>
		[Get("/sapi/ls_addresponsenote?sftoken=YOUR_SFTOKEN_2")]
		Task<RESULT_INFO> Addnotes(string adid, string respid, string notes,string resptype);
		[Get("/sapi/ls_getnoteschdistory?sftoken=YOUR_SFTOKEN_2")]
		Task<RESP_HISTORY> Resphistory(string adid, string respid);
		[Get("/sapi/{email}/user/{respid}")]
		Task<Profile> Getprofileinfo(string email);
		/// <summary>
		/// The fixed confirmtype marks this as the caller's confirmation. insertdelivereddetails
		/// sends the callee variant.
		/// </summary>
		[Get("/sapi/ls_senddelivereddate?sftoken=YOUR_SFTOKEN_2&confirmtype=callerconfirm")]
		Task<RESULT_INFO> senddelivereddate(string adid,string respid,string callrailid,string servicedate,string serviceamount,int resptype);
		[Get("/sapi/ls_getfeedback?sftoken=YOUR_SFTOKEN_3")]
		Task<FEED_BACK> Getfeedbackdata();
		/// <summary>
		/// adid, respid, callrailid and feedbackid fill the named placeholders, so these parameter
		/// names must match the placeholder names exactly.
		/// </summary>
		[Get("/sapi/ls_savecallerfeedback?adid={adid}&respid={respid}&guserid={callrailid}&questionid={feedbackid}\"&sftoken=YOUR_SFTOKEN_3&version=v9")]
		Task<RESULT_INFO> Savefeedback(string adid,string respid,string callrailid, string feedbackid);
		[Get("/sapi/ls_getfeedback?questionid={questionid}&adid={adid}&respid={respid}&resptype={resptype}&sftoken=YOUR_SFTOKEN_2&apptype=bizapp")]
		Task<FEED_BACK> getfeedback(string questionid,string adid,string respid, int resptype);
		/// <summary>
		/// resptype fills the placeholder. The other arguments are added as query values.
		/// </summary>
		[Get("/sapi/ls_insertdelivereddetails?sftoken=YOUR_SFTOKEN_2&filterid=deliveredsucess&resptype={resptype}&confirmtype=callee")]
		Task<RESULT_INFO> insertdelivereddetails(string adid, string respid, string questionid, string delivereddate, string amount, string answer, int resptype, string callerdateandtime);
	}
}
