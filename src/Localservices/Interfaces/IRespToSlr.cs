/*
 * Refit client for the lead-response handler: it lists and counts leads, loads one lead's details,
 * notes, recordings and call or message history, and records actions on a lead such as quotes,
 * notes, tags, not-interested reasons and hidden recordings. List calls mostly read into
 * Newleadslist or another ROW_DATA wrapper from the models file, and write calls mostly return
 * Addsucess. History, note and recording calls address a lead by pin, while others use contentid,
 * adid or respid, so callers must have the right id at hand.
 */
using System;
using System.Threading.Tasks;
using VelroMex.Localservices.Models;
using Refit;

namespace VelroMex.Localservices.Interfaces
{
    public interface IRespToSlr
    {
        /// <summary>
        /// Sends quote amounts as strings, together with CloseDeal and the two given-amount values,
        /// in one request.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=addquote")]
        Task<Addsucess> Addquote(string Email, string ContentId, string Amount, string QuoteReason, string CloseDeal, string Amountgiv, string AmountGivQuote);


        /// <summary>
        /// Newleadcount, Activeleadcount and Allleadcount all call getresponsecount and differ only
        /// in which query keys they send: this one adds fromdate and todate, Activeleadcount sends
        /// neither, and Allleadcount sends responsestatus instead.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=getresponsecount")]
        Task<Newleadslist> Newleadcount(string email, string newcityurl, string fromdate, string todate, string pageno, string searchtxt, string adid);


        [Get("/AppHandler/Resptoslr/api.aspx?method=getresponsecount")]
        Task<Newleadslist> Activeleadcount(string email, string newcityurl, string pageno, string searchtxt, string adid);


        [Get("/AppHandler/Resptoslr/api.aspx?method=getresponsecount")]
        Task<Newleadslist> Allleadcount(string email, string newcityurl, string responsestatus, string pageno, string searchtxt, string adid);

        /// <summary>
        /// Uses a separate action from the three calls above and takes the date range as its last
        /// two values.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=getfbresponsecount")]
        Task<Newleadslist> FBleadcount(string email, string newcityurl, string pageno, string searchtxt, string adid,string fromdate,string todate);


        [Get("/AppHandler/resptoslr/api.aspx?method=getresponsemails")]
        Task<Newleadslist> Getemailstatuscount(string email, string newcityurl, string fromdate, string todate, string pageno, string searchtxt, string adid);




        /// <summary>
        /// Takes the same seven values as Getemailstatuscount in a different order, under a
        /// different action.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=getrespcontentfiltersemail")]
        Task<Newleadslist> Emailmasterdata(string email, string newcityurl, string fromdate, string todate, string adid, string pageno, string searchtxt);



        [Get("/AppHandler/Resptoslr/api.aspx?method=changestatusemail")]
        Task<Notread> GetMarkasread(string email, string contentid);


        /// <summary>
        /// Most of its keys, such as days, fromdate, todate, adid, guserid, bookmarked, pageno and
        /// searchtxt, are also string properties of Filtersinfo, so a filter object's values can be
        /// passed straight through.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=getrespcontentfilters")]
        Task<Newleadslist> GetleadsNEW(string email,string newcityurl, string days,string fromdate,string todate,string adid, string guserid, string bookmarked, string pageno, string searchtxt);

        [Get("/AppHandler/Resptoslr/api.aspx?method=getrejectedlistings")]
        Task<Newleadslist> Getrejected(string email, string newcityurl, string guserid, string adid,string pageno);


        /// <summary>
        /// Nine string values describe one not-interested record, including its mode, date and
        /// author; the reply is read as Notintrsucess rather than Addsucess.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=savenotintrreason")]
        Task<Notintrsucess> AddNotintrested(
        string guserid,
        string contentid,
        string notintreason,
        string notintrtext,
        string notintrmode,
        string notintrdate,
        string notintrby,
        string notintrtype,
        string defaultrespflag);


        [Get("/AppHandler/Resptoslr/api.aspx?method=replaceleadphoneno")]
        Task<ReplaceMobileNumber> ChangeMobileNoNewchange(

            string pin);

        [Get("/AppHandler/Resptoslr/api.aspx?method=changeaduseremail")]
        Task<Addsucess> Change_email(

            string pin,
            string uemail,
            string Note);

        /// <summary>
        /// The reply's ResponseDetails_Data items hold contentid, respid and adid as ints, although
        /// here these ids are passed in as strings.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=getresponsedetails")]
        Task<ResponseDetails> Getresponsedetails(

            string adid,
            string requestid,
            string respid,
            string guserid,
            string updatezeroflag,
            string pageno,
            string viewdate);

        [Get("/AppHandler/Resptoslr/api.aspx?method=saveplungeresponse")]
        Task<Addsucess> Plugelead(

            string email,
            string adid,
            string jobtype,
            string pin,
            string mobileno,
            string title,
            string reqid);

        /// <summary>
        /// Saves a note with eighteen values, with the reminder date and time sent as separate
        /// strings next to its repeat settings and state lists.
        /// </summary>
        [Get("/AppHandler/resptoslr/api.aspx?method=savestatusnotes")]
        Task<Addsucess> Notes(

            string guserid,
            string pin,
            string pageno,
            string leaftag,
            string responsefrom,
            string status,
            string resptype,
            string comments,
            string remindcheckboxstatus,
            string repeattypeid,
            string repeateverytypeid,
            string date,
            string time,
            string fullnotes,
            string nstpadreminderdays,
            string nstpresponsestatelist,
            string nstpmarkertingstatelist,
            string notestitle);

        /// <summary>
        /// Takes the pin and notestitle keys that Notes also sends, paged by pageno, and reads the
        /// notes into GetNotes.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=getnotes")]
        Task<GetNotes> Getnotes(

            string pin,
            string pageno,
            string notestitle);

        [Get("/AppHandler/Resptoslr/api.aspx?method=getrespcommhistory")]
        Task<CommunicationHistory> GetCommunicationHistory(string Pin);

        [Get("/AppHandler/Resptoslr/api.aspx?method=getresponsecalls")]
        Task<CallRecoding> GetCallrecording(

            string pin,
            string pageno,
            string Type);

        /// <summary>
        /// GetCallhistory and GetCallandSmshistory take the same pin, pageno and rowstofetch values
        /// and both read into CallHistory; only the action value differs.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=getleadcallhistoryapp_activejobs")]
        Task<CallHistory> GetCallhistory(

            string pin,
            string pageno,
            string rowstofetch);

        [Get("/AppHandler/Resptoslr/api.aspx?method=getleadcommhistory")]
        Task<CallHistory> GetCallandSmshistory(

            string pin,
            string pageno,
            string rowstofetch);

        /// <summary>
        /// Sends userpid, type, pin and id to the hiderecording action; the hiderecord field of
        /// CallRecording_DATA is an int.
        /// </summary>
        [Get("/AppHandler/Resptoslr/api.aspx?method=hiderecording")]
        Task<Addsucess> Sethiderecord(

            string userpid,
            string type,
            string pin,
            string id);

        [Get("/AppHandler/Resptoslr/api.aspx?method=tagresponse")]
        Task<Addsucess> Addtag(

            string guserid,
            string contentid,
            string leaftags);


    }
}
