/*
 * Refit client for the response-detail, notes and call-recording requests. Every method is a GET
 * on the same LS_Biz.aspx path, and the "type" query value picks the server operation. Each method
 * parameter fills the same-named placeholder in its query string. The base address is whatever is
 * passed when the client is built.
 */
using System.Threading.Tasks;
using Refit;
using VelroMex.Localservices.Models;

namespace VelroMex.Localservices.Interfaces
{
    public interface IResponseDetails
    {

        [Get("/LS_Biz.aspx?type=responsedetail&adid={adid}&respid={respid}&resptype={resptype}&salesguserid={salesguserid}")]
        Task<ResponseDetails> getResponsedata(string adid, string respid,string resptype, string salesguserid);

        [Get("/LS_Biz.aspx?type=communicationhistory&adid={adid}&respid={respid}&resptype={resptype}")]
        Task<CommunicationHistory> Resphistory(string adid, string respid, string resptype);

        /// <summary>
        /// Here resptype is an int, while the response detail and history calls take it as a
        /// string. Both end up as text in the query.
        /// </summary>
        [Get("/LS_Biz.aspx?type=getnotes&adid={adid}&respid={respid}&resptype={resptype}")]
        Task<GetNotes> getnewnotes(string adid, string respid,int resptype);

        /// <summary>
        /// The note title, description, date, time and reminder flag all travel in the query string
        /// of a GET. Refit URL-encodes each value.
        /// </summary>
        [Get("/LS_Biz.aspx?type=Addnewnotes&adid={adid}&respid={respid}&resptype={resptype}&notestitle={notestitle}&notesdesc={notesdesc}&notedate={notedate}&notestime={notestime}&isreminder={isreminder}")]
        Task<RESULT_INFO> addnewnotes(string adid, string respid,int resptype, string notestitle, string notesdesc, string notedate, string notestime, int isreminder);

        /// <summary>
        /// The date bounds and day count are passed through as strings. pageno selects which page
        /// of recordings comes back.
        /// </summary>
        [Get("/LS_Biz.aspx?type=getcallrecordings&adid={adid}&guserid={guserid}&pageno={pageno}&fromdate={fromdate}&todate={todate}&days={days}")]
        Task<CallRecoding> getcallrecordings(string adid, string guserid, int pageno,string fromdate, string todate, string days);

        [Get("/LS_Biz.aspx?type=getcallhistoryrecordings&guserid={guserid}&adid={adid}&contentid={contentid}")]
        Task<CallHistory> getcallhistoryrecordings(string guserid,string adid,string contentid);

        [Get("/LS_Biz.aspx?type=getresponsecall&adid={adid}&contentid={contentid}")]
        Task<CallHistory> getresponsecall(string adid,string contentid);

    }
}
