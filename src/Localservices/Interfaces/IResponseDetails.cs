using VelroMex.Localservices.Models;
using VelroMex.Messages;
using System.Threading.Tasks;
using Refit;

namespace VelroMex.Localservices.Interfaces
{
    /// <summary>
    /// Refit endpoints for lead detail, notes and call recordings; every argument travels as a URL
    /// path segment, so each call is a GET relative to the base URL given to RestService.For.
    /// </summary>
    public interface IResponseDetails
    {
        [Get("/{adid}/{respid}/{resptype}/{salesguserid}")]
        Task<ResponseDetails> getResponsedata(string adid, string respid, string resptype,string salesguserid);

        [Get("/{adid}/{respid}/{resptype}")]
        Task<CommunicationHistory> Resphistory(string adid, string respid, string resptype);

        [Get("/{adid}/{respid}/{resptype}")]
        Task<GetNotes> getnewnotes(string adid, string respid, int resptype);

        /// <summary>
        /// Note title, description, date and time are path segments, so a value containing a slash
        /// would add segments and no longer match the route.
        /// </summary>
        [Get("/{adid}/{respid}/{resptype}/{notestitle}/{notesdesc}/{notedate}/{notestime}/{isreminder}")]
        Task<RESULT_INFO> addnewnotes(string adid, string respid, int resptype, string notestitle, string notesdesc, string notedate, string notestime, int isreminder);


        /// <summary>
        /// Call recordings are paged by pageno and filtered by the from/to dates and the days
        /// value.
        /// </summary>
        [Get("/{adid}/{guserid}/{pageno}/{fromdate}/{todate}/{days}")]
        Task<CallRecoding> getcallrecordings(string adid, string guserid, int pageno, string fromdate, string todate, string days);


        [Get("/{guserid}/{adid}/{contentid}")]
        Task<CallHistory> getcallhistoryrecordings(string guserid, string adid, string contentid);

        [Get("/{adid}/{contentid}")]
        Task<CallHistory> getresponsecall(string adid,string contentid);
    }
}
