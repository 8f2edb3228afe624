/*
 * Defines the plain data classes that the Refit clients' JSON replies are read into, including the
 * lead, detail, note, recording and history shapes the response client returns. Most replies are
 * an object holding a ROW_DATA array, so each record class is paired with a wrapper that holds a
 * List of that record; Cityajaxlist uses ROW_DS instead. Property names are the JSON keys the
 * deserializer matches, so renaming one stops that key from binding. The same key often has a
 * different type in different classes, so each class must match its own endpoint. Several records
 * also hold values typed for display, such as visibility flags, colour strings and a Xamarin.Forms
 * web view source, next to the server fields.
 */
using System;
using System.Collections.Generic;


namespace VelroMex.Localservices.Models
{
    /// <summary>
    /// One question and its answer, both kept as strings.
    /// </summary>
    public class addetails
    {
        public string ques { get; set; }
        public string ans { get; set; }
    }


    public class Jobdetaildata
    {
        public List<Jobdetail> ROW_DATA { get; set; }
    }

    /// <summary>
    /// Holds one interest result with call-routing values; every field is a string here, including
    /// countrycode, which RESP_CALL_DATA declares as int.
    /// </summary>
    public class Addintrested
    {
        public string resultinformation { get; set; }
        public string twiliono { get; set; }
        public string dynamiccallpin { get; set; }
        public string countrycode { get; set; }
        public string servicerespid { get; set; }
    }


    public class Addintresteddata
    {
        public List<Addintrested> ROW_DATA { get; set; }
    }

    class Lead_Model
    {
    }

    public class AD_RESPONSE
    {
        public List<AD_RESPONSE_DATA> ROW_DATA { get; set; }
    }

    /// <summary>
    /// One ad response row. Paging values are mixed: pageno is an int, while totalrecs, rowstofetch
    /// and rowid are strings, so code that computes page counts has to parse them first.
    /// </summary>
    public class AD_RESPONSE_DATA
    {
        public string totalrecs { get; set; }

        public int pageno { get; set; }

        public string rowstofetch { get; set; }

        public string rowid { get; set; }

        public string contentid { get; set; }

        public string respid { get; set; }

        public string adid { get; set; }

        public string crdate { get; set; }

        public string title { get; set; }

        public string shortdesc { get; set; }

        public string ip { get; set; }

        public string responsetype { get; set; }

        public string userpid { get; set; }

        public string contributor { get; set; }

        public string baseaddress { get; set; }

        public string email { get; set; }

        public string mobileno { get; set; }

        public string usertype { get; set; }

        public string city { get; set; }

        public string newcityurl { get; set; }

        public string titleurl { get; set; }

        public string contactname { get; set; }

        public string adphonenumber { get; set; }

        public string active_response { get; set; }

        public string supertag { get; set; }

        public string primarytag { get; set; }

        public string adcity { get; set; }

        public string adstatecode { get; set; }

        public string postedago { get; set; }

        public string responseread { get; set; }

        public string services { get; set; }

        public string serviceurl { get; set; }

        public string postedviaid { get; set; }

        public string postedvia { get; set; }

        public string citystatecode { get; set; }

        /// <summary>
        /// An int here, while ResponseDetails_Data declares bookmarkstatus as a string, so the two
        /// cannot be assigned to each other directly.
        /// </summary>
        public int bookmarkstatus { get; set; }

        public string Isfavoriteimg { get; set; }

        /// <summary>
        /// These bool flags bind only to JSON true or false values, unlike the many string flags in
        /// this class.
        /// </summary>
        public bool iscallrail { get; set; }

        public string Respbackgroundcolor { get; set; }

        public bool isviewrply { get; set; }

        public bool iscallbtn { get; set; }

        public bool isleaftag { get; set; }

        /// <summary>
        /// The count of tags sits next to the tag text in leaftag, so the two are separate values
        /// that the server must keep consistent.
        /// </summary>
        public int leaftagcount { get; set; }

        public int callattempted { get; set; }

        public int adshourflag { get; set; }

        public int replytorespflag { get; set; }

        public int completedflag { get; set; }

        public int feedbackdelivered { get; set; }

        public string leaftag { get; set; }

        public int resptype { get; set; }

        public string leadstatus { get; set; }

        public string leadstatusimg { get; set; }

        public string leadstatuscolour { get; set; }

        public int adsminflag { get; set; }

        public string postedtime { get; set; }

        public string Postedtext { get; set; }

        public string postdate { get; set; }

        /// <summary>
        /// A flag kept as a string, so callers compare text rather than a bool.
        /// </summary>
        public string ismobilescraplead { get; set; }

        public string submenudescr { get; set; }

        public string offertitle { get; set; }

        public string lookingtext { get; set; }

        public bool islocation { get; set; }

        public int iscallconnect { get; set; }

        public string feedback { get; set; }
    }

    public class LS_FAVORITE_SAVED
    {
        public List<LS_FAVORITE_SAVED_DATA> ROW_DATA { get; set; }
    }

    /// <summary>
    /// One saved or favourite ad; totalcnt and myadcnt are counts kept as strings.
    /// </summary>
    public class LS_FAVORITE_SAVED_DATA
    {
        public string totalcnt { get; set; }

        public string myadcnt { get; set; }

        public string title { get; set; }

        public string shortdesc { get; set; }

        public string titleurl { get; set; }

        public string adid { get; set; }

        public string metro { get; set; }

        public string metrourl { get; set; }

        public string cityurl { get; set; }



        public string issavedad { get; set; }
    }

    /// <summary>
    /// One filter option: an id, its label text and an image name.
    /// </summary>
    public class RESP_FILTER
    {
        public string id { get; set; }
        public string text { get; set; }
        public string image { get; set; }

    }

    public class REPLY_MAILER
    {
        public string contentid { get; set; }
        public string shortdesc { get; set; }

        public string adid { get; set; }

        public string useremail { get; set; }

        public string contactname { get; set; }

        public string subject { get; set; }

        public string resptype { get; set; }
    }


    /// <summary>
    /// Differs from Result only in letter case; C# treats the two as separate types, and only this
    /// one carries adtitle.
    /// </summary>
    public class RESULT
    {
        public string resultinformation { get; set; }
        public string adtitle { get; set; }

    }

    public class RESULT_INFO
    {
        public List<RESULT> ROW_DATA { get; set; }
    }

    public class RESP_FAVORITE
    {
        public List<RESP_FAVORITE_DATA> ROW_DATA { get; set; }
    }

    /// <summary>
    /// Repeats a subset of AD_RESPONSE_DATA fields with the same types, such as int pageno and
    /// string totalrecs, so code that reads one usually reads the other the same way.
    /// </summary>
    public class RESP_FAVORITE_DATA
    {
        public int pageno { get; set; }

        public string rowstofetch { get; set; }

        public string rowid { get; set; }

        public string totalrecs { get; set; }

        public string contentid { get; set; }

        public string contactname { get; set; }

        public string crdate { get; set; }

        public int bookmarkstatus { get; set; }

        public string primarytag { get; set; }

        public string adcity { get; set; }

        public string adstatecode { get; set; }

        public int resptype { get; set; }
        public string citystatecode { get; set; }

        public string Isfavoriteimg { get; set; }

        public int feedbackdelivered { get; set; }

        public string leaftag { get; set; }

        public int leaftagcount { get; set; }

        public string respid { get; set; }

        public string adid { get; set; }

        public string Respbackgroundcolor { get; set; }

        public bool isleaftag { get; set; }

        public string postedago { get; set; }


        public string leadstatus { get; set; }


        public string leadstatusimg { get; set; }




        public string leadstatuscolour { get; set; }

        public int callattempted { get; set; }

        public int adshourflag { get; set; }

        public int replytorespflag { get; set; }

        public int completedflag { get; set; }

        public string city { get; set; }

        public int adsminflag { get; set; }

        public string postedtime { get; set; }

        public string Postedtext { get; set; }

        public string postdate { get; set; }

        public string ismobilescraplead { get; set; }

        public string responsetype { get; set; }

        public string submenudescr { get; set; }

        public string offertitle { get; set; }

        public string lookingtext { get; set; }

        public bool islocation { get; set; }

        public string feedback { get; set; }

    }


    public class Result
    {
        public string resultinformation { get; set; }


    }


    public class RESP_CALL
    {
        public List<RESP_CALL_DATA> ROW_DATA { get; set; }
    }

    /// <summary>
    /// countrycode is an int in this class but a string in Addintrested, Newleads and
    /// ResponseDetails_Data.
    /// </summary>
    public class RESP_CALL_DATA
    {
        public string twilionumber { get; set; }

        public int countrycode { get; set; }

        public string pin { get; set; }

        public string resultinformation { get; set; }

    }

    public class RESP_DYNAMIC_CALL_DATA
    {

    }

    /// <summary>
    /// Record type of Newleadslist, which all the lead count and list calls return. Unlike
    /// AD_RESPONSE_DATA, its paging fields pageno, rowstofetch, rowid and totalrecs are ints.
    /// </summary>
    public class Newleads
    {

        public int pageno { get; set; }

        public int rowstofetch { get; set; }

        public string countrycode { get; set; }

        public int rowid { get; set; }

        public int totalrecs { get; set; }

        public string contentid { get; set; }

        public string offeradid { get; set; }

        public string wantedadid { get; set; }

        public string postedago { get; set; }

        public string contactname { get; set; }

        public string city { get; set; }

        public string statecode { get; set; }

        public string zipcode { get; set; }

        public string leaftags { get; set; }

        public int isviewedcnt { get; set; }

        public int isapprovedcnt { get; set; }

        public int isprimeresp { get; set; }

        public int isprime { get; set; }

        public string primeadddetails { get; set; }

        /// <summary>
        /// Tag texts tag1 to tag3 pair with the istag1, istag2 and istag3 flags below.
        /// </summary>
        public string tag { get; set; }
        public string tag1 { get; set; }
        public string tag2 { get; set; }
        public string tag3 { get; set; }

        public bool istag1 { get; set; }


        public bool istag2 { get; set; }

        /// <summary>
        /// Marks whether the second tag shows a budget; budgettext and budgetprice hold that budget
        /// as strings.
        /// </summary>
        public bool istag2budget { get; set; }
        public string budgettext { get; set; }
        public string budgetprice { get; set; }

        public bool istag3 { get; set; }


        public string modeofcontact { get; set; }


        public string wantedmobileno { get; set; }


        public string address { get; set; }


        public string mobileno { get; set; }


        /// <summary>
        /// The four tag3 parts pair by name with the four tag3...visible flags below.
        /// </summary>
        public string tag3one { get; set; }

        public string tag3two { get; set; }

        public string tag3three { get; set; }
        public string tag3four { get; set; }

        public bool tag3onevisible { get; set; }
        public bool tag3twovisible { get; set; }

        public bool tag3threevisible { get; set; }
        public bool tag3fourvisible { get; set; }

        public int callattempted { get; set; }

        public int adshourflag { get; set; }

        public int replytorespflag { get; set; }

        public int completedflag { get; set; }

        public int feedbackdelivered { get; set; }

        public string responsetype { get; set; }

        public string leadstatus { get; set; }


        public string leadstatusimg { get; set; }


        public string leadstatuscolour { get; set; }

        public string feedback { get; set; }

        public string backgroundcolor { get; set; }

        public bool istag { get; set; }

        public bool iscity { get; set; }

        /// <summary>
        /// resptype is a string here but an int in AD_RESPONSE_DATA, RESP_FAVORITE_DATA and
        /// ResponseDetails_Data.
        /// </summary>
        public string resptype { get; set; }

    }

    /// <summary>
    /// A reason's text and its numeric id.
    /// </summary>
    public class Notintrested_Param
    {
        public string notintrtext { get; set; }

        public int notintrid { get; set; }
    }

    public class Newleadslist
    {
        public List<Newleads> ROW_DATA { get; set; }
    }


    /// <summary>
    /// Lead filter values, all strings. Most share names with GetleadsNEW keys, and responsestatus
    /// matches Allleadcount's key, so a filter's values can be passed to those calls without
    /// conversion.
    /// </summary>
    public class Filtersinfo
    {
        public string days { get; set; }

        public string fromdate { get; set; }

        public string todate { get; set; }

        public string adid { get; set; }

        public string guserid { get; set; }

        public string bookmarked { get; set; }

        public string searchtxt { get; set; }

        public string newcityurl { get; set; }

        public string city { get; set; }

        public string tagname { get; set; }

        public string responsestatus { get; set; }

        public string flag { get; set; }

        public string pageno { get; set; }

        public string leaftype { get; set; }

        public string isfilter { get; set; }

    }

    public class ResponseDetails
    {
        public List<ResponseDetails_Data> ROW_DATA { get; set; }
    }

    /// <summary>
    /// One lead's full details. Ids are ints, crdate1 is a DateTime and serviceamount is a double,
    /// so the reply must carry values the deserializer can convert to those types, while the
    /// remaining fields are plain text.
    /// </summary>
    public class ResponseDetails_Data
    {

        public int contentid { get; set; }

        public int respid { get; set; }

        public int adid { get; set; }

        public string supertag { get; set; }

        public string primarytag { get; set; }

        public string title { get; set; }

        public string shortdesc { get; set; }

        public string ip { get; set; }

        public int responsetype { get; set; }

        public int userpid { get; set; }

        public string contributor { get; set; }

        public string baseaddress { get; set; }

        public string email { get; set; }

        public string mobileno { get; set; }


        public string city { get; set; }

        public string titleurl { get; set; }

        public string contactname { get; set; }

        public string postedvia { get; set; }

        public string usersegment { get; set; }

        public string country { get; set; }

        public string tag { get; set; }

        public string postedago { get; set; }

        public DateTime crdate1 { get; set; }

        public int verificationvia { get; set; }

        /// <summary>
        /// A string here, while AD_RESPONSE_DATA and RESP_FAVORITE_DATA declare bookmarkstatus as
        /// an int.
        /// </summary>
        public string bookmarkstatus { get; set; }

        public string notes { get; set; }

        public string responsemode { get; set; }

        public int replytorespflag { get; set; }

        public int resptype { get; set; }

        public int callattempted { get; set; }

        public int adshourflag { get; set; }

        public int feedbackdelivered { get; set; }

        public int completedflag { get; set; }

        public string feedback { get; set; }

        public string servicedate { get; set; }

        public double serviceamount { get; set; }

        public string twiliopin { get; set; }

        public int servicedelivered { get; set; }

        public string adattributemapvalues { get; set; }

        public string countrycode { get; set; }

        public string quotesentdate { get; set; }

        public string userreason { get; set; }

        public int lastcommunicationtypeid { get; set; }

        public int quotecount { get; set; }
        public string offerprice { get; set; }

    }

    /// <summary>
    /// One entry in a lead's communication history. The quote is held both as a double,
    /// quoteamount, and as text, quoteamounttxt, and the bool visibility flags sit next to the
    /// server fields.
    /// </summary>
    public class CommunicationHistory_Data
    {

        public double quoteamount { get; set; }

        public string reason { get; set; }

        public int postedby { get; set; }

        public string shortdesc { get; set; }

        public string postedago { get; set; }

        public string contactname { get; set; }

        public string crdate { get; set; }

        public DateTime crdate1 { get; set; }

        public int respid { get; set; }

        public int completedflag { get; set; }

        public int contentid { get; set; }

        public string smstype { get; set; }

        public int isrecent { get; set; }


        public int quotecount { get; set; }



        public bool quoteresendvisible { get; set; }
        public bool stack1visible { get; set; }
        public bool stack2visible { get; set; }

        public string chatpic { get; set; }

        public string quoteamounttxt { get; set; }
    }


    public class CommunicationHistory
    {
        public List<CommunicationHistory_Data> ROW_DATA { get; set; }
    }

    /// <summary>
    /// One note: isnotereminder is an int, while remindervisible is a bool kept alongside it,
    /// together with the reminder date and time text.
    /// </summary>
    public class GetNotes_DATA
    {
        public string notestitle { get; set; }

        public string notesdescription { get; set; }

        public int isnotereminder { get; set; }

        public int respondedby { get; set; }

        public string crdate { get; set; }

        public string reminderdate { get; set; }
        public string remindertimetxt { get; set; }
        public bool remindervisible { get; set; }
    }
    public class GetNotes
    {
        public List<GetNotes_DATA> ROW_DATA { get; set; }
    }
    /// <summary>
    /// One call recording row. It has both totalrecs and totalrecs1, callerid as a double, and
    /// three DateTime fields, callcreatedate1, recorddate and crdate, with callcreatedate also kept
    /// as a string.
    /// </summary>
    public class CallRecording_DATA
    {
        public int pageno { get; set; }

        public int rowstofetch { get; set; }

        public int totalrecs { get; set; }

        public int rowid { get; set; }

        public int totalrecs1 { get; set; }

        public int contentid { get; set; }

        public double callerid { get; set; }

        public string callernumber { get; set; }

        public string callerstate { get; set; }

        public string callerzip { get; set; }

        public string callercity { get; set; }

        public string postedago { get; set; }

        public string isrecord { get; set; }

        public DateTime callcreatedate1 { get; set; }

        public string callername { get; set; }

        public string duration { get; set; }

        public string callcreatedate { get; set; }

        public string answered { get; set; }

        public string recording { get; set; }

        public DateTime recorddate { get; set; }

        public int callflowtype { get; set; }

        public int recordingcount { get; set; }

        public string firstcall { get; set; }

        public string note { get; set; }

        public DateTime crdate { get; set; }

        public string calltype { get; set; }

        public int feedbackdelivered { get; set; }

        public string recallpin { get; set; }

        public string resptype { get; set; }

        /// <summary>
        /// An int flag, which Sethiderecord in the response client sets on the server.
        /// </summary>
        public int hiderecord { get; set; }

        public string tags { get; set; }

        public string notestitle { get; set; }
        public string notesdescription { get; set; }

        /// <summary>
        /// These three are typed object, so whatever JSON value arrives is kept without conversion,
        /// and readers must check its runtime type before use.
        /// </summary>
        public object isreminder { get; set; }
        public object reminderdate { get; set; }
        public object remindertimetxt { get; set; }

        public int servicedelivered { get; set; }
        public object responseactioncrdate { get; set; }
        public string audioview { get; set; }
        /// <summary>
        /// Holds a Xamarin.Forms web view source rather than a plain JSON value, which ties this
        /// model to Xamarin.Forms.
        /// </summary>
        public Xamarin.Forms.HtmlWebViewSource audiosource { get; set; }

        public string callflowtypetxt { get; set; }
        public bool isviewhistory { get; set; }
        public string callimg { get; set; }
        public bool isfeedback { get; set; }

    }

    public class CallRecoding
    {
        public List<CallRecording_DATA> ROW_DATA { get; set; }
    }


    /// <summary>
    /// One call or message history entry with every field as a string, including feedbackdelivered
    /// and servicedelivered, which are ints in CallRecording_DATA.
    /// </summary>
    public class CallHistory_DATA
    {
        public string crdate { get; set; }
        public string callflowtype { get; set; }
        public string callstatus { get; set; }
        public string recordingurl { get; set; }
        public string duration { get; set; }
        public string callimg { get; set; }

        public string audioview { get; set; }
        public string callername { get; set; }
        public string feedbackdelivered { get; set; }
        public string servicedelivered { get; set; }
        public Xamarin.Forms.HtmlWebViewSource audiosource { get; set; }
    }

    public class CallHistory
    {
        public List<CallHistory_DATA> ROW_DATA { get; set; }
    }
    /// <summary>
    /// A response status label and its numeric id.
    /// </summary>
    public class Search
    {
        public string responsestatus { get; set; }

        public int responsestatusid { get; set; }
    }


    /// <summary>
    /// One tag for one content id; leaftagslist wraps these in ROW_DATA.
    /// </summary>
    public class leaftags
    {
        public string tag { get; set; }

        public string contentid { get; set; }





    }

    public class leaftagslist
    {
        public List<leaftags> ROW_DATA { get; set; }
    }


    /// <summary>
    /// One city lookup result with location, naming and URL fields, all strings, including latitude
    /// and longitude.
    /// </summary>
    public class Cityajax
    {
        public string countrycode { get; set; }

        public string country { get; set; }

        public string city { get; set; }

        public string statecode { get; set; }

        public string zipcode { get; set; }

        public string latitude { get; set; }

        public string longitude { get; set; }

        public string fullcity { get; set; }

        public string header { get; set; }

        public string citystatecodeurl { get; set; }

        public string metrourl { get; set; }

        public string statename { get; set; }
    }

    /// <summary>
    /// Unlike the other wrappers in this file, the list sits under ROW_DS, so a reply with ROW_DATA
    /// would not fill it.
    /// </summary>
    public class Cityajaxlist
    {
        public List<Cityajax> ROW_DS { get; set; }
    }

    /// <summary>
    /// A date filter choice: a day label and its number of days as a string.
    /// </summary>
    public class Datefilters
    {
        public string day { get; set; }

        public string noofdays { get; set; }
    }
}
