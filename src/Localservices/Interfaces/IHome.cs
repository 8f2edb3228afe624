/*
 * Declares a Refit client contract for the home screen and lead-detail calls. Refit builds the
 * implementation at runtime and turns each method into an HTTP GET on LS_Biz.aspx, where the type
 * query value selects the server operation. Each {name} placeholder is filled from the parameter
 * of the same name and URL-encoded. The JSON reply is deserialized into the declared model. The
 * methods share no state, so they can be called in any order.
 */
using Refit;
using VelroMex.Localservices.Models;
using System.Threading.Tasks;
namespace VelroMex.Localservices.Interfaces
{
    public interface IHome
    {
        /// <summary>
        /// The frmdate query key is filled from the fromdate parameter, because Refit binds by the
        /// name inside the braces, not by the query key.
        /// </summary>
        [Get("/LS_Biz.aspx?type=Gethomedetails&adid={id}&frmdate={fromdate}&todate={todate}")]
        Task<Home_Model> getResponsedata(string id, string fromdate, string todate);
        [Get("/LS_Biz.aspx?type=Getsingledata&adid={id}&respid={respid}&resptype={resptype}&restype={restype}")]
        Task<Single_Data> getsingledatadetails(string id, string respid, string resptype, string restype);
        [Get("/LS_Biz.aspx?type=Getprimeads&email={email}")]
        Task<PRIME_ADS> Getprimeads(string email);
        [Get("/LS_Biz.aspx?type=Addnotes&adid={adid}&respid={respid}&notes={notes}&resptype={resptype}")]
        Task<RESULT_INFO> Addnotes(string adid, string respid, string notes, string resptype);
        [Get("/LS_Biz.aspx?type=Resphistory&adid={adid}&respid={respid}")]
        Task<RESP_HISTORY> Resphistory(string adid, string respid);
        [Get("/LS_Biz.aspx?type=Profile&email={email}")]
        Task<Profile> Getprofileinfo(string email);
        /// <summary>
        /// resptype is an int here, so Refit writes its decimal text into the query; for example, 2
        /// becomes resptype=2.
        /// </summary>
        [Get("/LS_Biz.aspx?type=Senddeliverdetails&adid={adid}&respid={respid}&callrailid={callrailid}&servicedate={servicedate}&serviceamount={serviceamount}&resptype={resptype}")]
        Task<RESULT_INFO> senddelivereddate(string adid, string respid, string callrailid, string servicedate, string serviceamount,int resptype);
        [Get("/LS_Biz.aspx?type=getfeedbackdata")]
        Task<FEED_BACK> Getfeedbackdata();
        [Get("/LS_Biz.aspx?type=Savefeedback&adid={adid}&respid={respid}&callrailid={callrailid}&feedbackid={feedbackid}")]
        Task<RESULT_INFO> Savefeedback(string adid, string respid, string callrailid, string feedbackid);
        [Get("/LS_Biz.aspx?type=getprimestatus&email={email}")]
        Task<Signin.Models.Prime> Getprimestatus(string email);
        [Get("/LS_Biz.aspx?type=feedback&questionid={questionid}&adid={adid}&respid={respid}&resptype={resptype}")]
        Task<FEED_BACK> getfeedback(string questionid,string adid,string respid, int resptype);

        /// <summary>
        /// The answerid key takes its value from the questionid parameter. Parameter order does not
        /// matter, because binding is by placeholder name.
        /// </summary>
        [Get("/LS_Biz.aspx?type=insertfeedback&adid={adid}&respid={respid}&answerid={questionid}&delivereddate={delivereddate}&amount={amount}&answer={answer}&resptype={resptype}&callerdateandtime={callerdateandtime}")]
        Task<RESULT_INFO> insertdelivereddetails(string adid,string respid,string questionid,string delivereddate,string amount,string answer,int resptype,string callerdateandtime);
        [Get("/LS_Biz.aspx?type=getleaftags&respid={respid}")]
        Task<Listofleaftags> GetleaftagListofData(string respid);
        /// <summary>
        /// Despite the method name, this sends a device id and token to the Savedevicetoken
        /// operation and returns a RESULT.
        /// </summary>
        [Get("/LS_Biz.aspx?type=Savedevicetoken&deviceid={deviceid}&token={token}")]
        Task<RESULT> getnotification(string deviceid, string token);
        [Get("/LS_Biz.aspx?type=getjobdetail&offeradid={offeradid}&wantedadid={wantedadid}")]
        Task<Jobdetaildata> Getjobdetail(string offeradid, string wantedadid);
        [Get("/LS_Biz.aspx?type=clickintrested&offeradid={offeradid}&wantedadid={wantedadid}&businessviewip={businessviewip}&businessviewviaid={businessviewviaid}")]
        Task<Addintresteddata> Clickintrested(string offeradid, string wantedadid, string businessviewip,string businessviewviaid);
        /// <summary>
        /// Unlike getResponsedata, this sends only the ad id with no date range, yet it
        /// deserializes into the same Home_Model.
        /// </summary>
        [Get("/LS_Biz.aspx?type=Getnewhomedetails&adid={id}")]
        Task<Home_Model> getnewhomedetails(string id);
    }
}
