/*
 * Declares a Refit HTTP client for the business back end, with methods for listings, offers,
 * business hours, media, dynamic ad forms and ad statistics. Each method is one GET to an api.aspx
 * or ApiWithActions page, and the fixed method or mode value in its path picks the server action.
 * Refit generates the implementation at runtime from a base address given when the client is
 * created. It adds each method parameter to the query string as a pair named exactly as the
 * parameter is spelled, then deserializes the reply body into the declared return type. No state
 * is shared between calls, and because every value travels in the URL, renaming a parameter
 * changes the key the server receives.
 */
using System.Threading.Tasks;
using VelroMex.Localservices.Models;
using Refit;

namespace VelroMex.Localservices.Interfaces
{
    public interface IBusiness
    {

        /// <summary>
        /// Looks up locations by account email; the email value is placed in the request URL, as
        /// with every other argument in this client.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=getlocationlist")]
        Task<Locationlist> Getlocations(string email);

        /// <summary>
        /// Takes no arguments, so the request is just the fixed path and method value, and the
        /// result depends only on server data.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=getallcities")]
        Task<Cityslist> Getcitys();

        /// <summary>
        /// Both ids go as separate query pairs, so the gallery returned is chosen by the pair of
        /// contentid and userpid together.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=listneweditgalleryslr")]
        Task<Gallerylist> Listneweditgallery(string contentid, string userpid);

        [Get("/AppHandler/Business/api.aspx?method=galleryvideo")]
        Task<Videolist> Getvideo(string userpid);

        /// <summary>
        /// All ten values, including numeric ones such as noofbookings and res_budget, are strings,
        /// so callers format numbers and flags themselves before the call; the reply is read as
        /// Addsucess, like most write calls here.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=addbusinesshours")]
        Task<Addsucess> Addbusinesshourse(string dayid, string businesstimings, string userpid, string contentid, string daysopen, string daysclosed, string res_budget, string instantbooking, string noofbookings, string responsetime);

        /// <summary>
        /// Reads business hours by userpid alone, while Addbusinesshourse also sends contentid, so
        /// the listing is not narrowed to one content item.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=getbusinesshourslist")]
        Task<BusinessHour> Getbusinesshourse(string userpid);

        /// <summary>
        /// Every offer field becomes its own query pair, so the whole offer, including contact
        /// name, address, phone numbers and coordinates, goes in a single GET URL; keys keep the
        /// parameter names' capitals exactly.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=addoffer")]
        Task<Addsucess> Addoffer(
            string Email,
            string Shortdescr,
            string Postedby,
            string Phoneverified,
            string Tags,
            string NewCityUrl,
            string MasterContentId,
            string Templateflag,
            string Staticid,
            string Medianame,
            string Displaymediaflag,
            string Adid,
            string Responsetype,
            string Verificationvia,
            string Autocompany,
            string Adcategorytypeid,
            string Postedviaid,
            string Ageid,
            string Expireon,
            string Budgetoption,
            string Postonfacebook,
            string Blockroleid,
            string Contactname,
            string Sloganimageid,
            string Mobileno,
            string Gcontactname,
            string Address,
            string Phone1,
            string Phone2,
            string Websiteurl,
            string DateofBirth1,
            string DateofBirth2,
            string EventDate,
            string IncomeRange,
            string Value,
            string Longitude,
            string Latitude,
            string Validity,
            string Yearattrid);

        [Get("/AppHandler/Business/api.aspx?method=checkbusinessdetails")]
        Task<Checkdetails> Checkbusinessdetails(string Email, string CompanyName);

        /// <summary>
        /// Returns the Addoffer type, which is the model that holds an offer's fields for editing.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=getbusinessdetailsedit")]
        Task<Addoffer> Getbusinessdetailsedit(string Email, string Contentid);

        /// <summary>
        /// Takes the Addoffer set of fields plus Title and GuserId, with some parameters in a
        /// different order; any field added to one of these two calls has to be added to the other
        /// by hand.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=updateoffer")]
        Task<Addsucess> Updateoffer(
            string Email,
            string Title,
            string Shortdescr,
            string Postedby,
            string Phoneverified,
            string Tags,
            string NewCityUrl,
            string MasterContentId,
            string Templateflag,
            string Staticid,
            string Medianame,
            string Displaymediaflag,
            string Adid,
            string Autocompany,
            string Adcategorytypeid,
            string Postedviaid,
            string Verificationvia,
            string Expireon,
            string Budgetoption,
            string Responsetype,
            string Postonfacebook,
            string Ageid,
            string Blockroleid,
            string Contactname,
            string Sloganimageid,
            string GuserId,
            string Mobileno,
            string Gcontactname,
            string Address,
            string Phone1,
            string Phone2,
            string Websiteurl,
            string DateofBirth1,
            string DateofBirth2,
            string EventDate,
            string IncomeRange,
            string Value,
            string Longitude,
            string Latitude,
            string Validity,
            string Yearattrid);

        [Get("/AppHandler/Business/api.aspx?method=getsomestateinfo")]
        Task<City> Getsomestate(string statecode, string regionid);



        /// <summary>
        /// Targets an existing hours record by id, unlike Addbusinesshourse, which sends dayid,
        /// userpid and contentid and no id.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=updatebusinesshours")]
        Task<Addsucess> Updatebusinesshours(string dayid, string businesstimings, string id, string daysopen, string daysclosed, string res_budget, string instantbooking, string noofbookings, string responsetime);

        /// <summary>
        /// Paging is driven by the pageno string; the other ten values narrow the listing by user,
        /// place, category and vertical.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=getcitynearmetroallads")]
        Task<Getcity> Getcitymetro(
            string QueryString,
            string Userid,
            string City,
            string Catid,
            string Subcatid,
            string Metroid,
            string Country,
            string pageno,
            string AdCatTypeId,
            string Vertical,
            string OfflineAdsStatus);

        /// <summary>
        /// Sends eight search values, including pageno and primeresult, to the
        /// citynearsearchresultprime action and reads the reply as Ads.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=citynearsearchresultprime")]
        Task<Ads> Getads(

            string querystring,
            string searchvalue,
            string country,
            string pageno,
            string vertical,
            string browsetypeid,
            string browsetext,
            string primeresult);


        /// <summary>
        /// Uses the allads action with a shorter parameter set than Getads and reads the reply into
        /// Ads1 rather than Ads.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=allads")]
        Task<Ads1> Getallads(string userid, string country, string querystring, string searchvalue, string pageno, string vertical);




        /// <summary>
        /// Sends the same method value and the same three parameters as GetcreatedoffersActive, so
        /// for equal arguments the two produce identical requests.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=getbusnotcompletedoffers")]
        Task<Createoffer> GetcreatedoffersAll(string email, string contentid, string pagenumber);


        [Get("/AppHandler/Business/api.aspx?method=getbusnotcompletedoffers")]
        Task<Createoffer> GetcreatedoffersActive(string email, string contentid, string pagenumber);

        /// <summary>
        /// Keeps the same parameter shape and Createoffer result as the two calls above, so one
        /// handler can read all three lists.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=getrejectedads")]
        Task<Createoffer> GetcreatedoffersRejected(string email, string contentid, string pagenumber);

        /// <summary>
        /// Deletes a photo by contentid alone; no user id is sent with it.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=photo_delete")]
        Task<Addsucess> Getdeleteimage(string contentid);

        /// <summary>
        /// Only userpid is sent; the request carries no file content.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=photo_add")]
        Task<Addphotosucess> Getaddimage(string userpid);


        [Get("/AppHandler/Business/api.aspx?method=video_add")]
        Task<Videoresultinformation> Getaddvideo(string userpid, string Line1);


        /// <summary>
        /// Sends the copyadcityupdate action, which is separate from the copyadtoanothercity action
        /// used by Adotheroptions.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=copyadcityupdate")]
        Task<Addsucess> Findcopycity(string contentid, string cityname, string zip_code, string respacrossads);


        [Get("/AppHandler/Business/api.aspx?method=getprofilevideoads")]
        Task<ProfileVideos> Getprofilevideo(string Email, string cityUrl);


        /// <summary>
        /// Sends the same ten values as UpdatemyAdsapi but to the plain api.aspx page, and reads
        /// the reply as Addsucess.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=updatemyads")]
        Task<Addsucess> UpdatemyAds(string Userid, string City, string Catid, string Subcatid, string Metroid, string Country, string Pageno,
string AdCatTypeId, string Vertical, string OfflineAdsStatus);

        /// <summary>
        /// Sends the same method value and parameters as UpdatemyAds, but to the ApiWithActions
        /// path, and reads the reply into the Addresult model.
        /// </summary>
        [Get("/AppHandler/Business/ApiWithActions/api.aspx?method=updatemyads")]
        Task<VelroMex.Localservices.Models.Addresult> UpdatemyAdsapi(
            string Userid,
            string City,
            string Catid,
            string Subcatid,
            string Metroid,
            string Country,
            string Pageno,
            string AdCatTypeId,
            string Vertical,
            string OfflineAdsStatus);




        [Get("/AppHandler/Business/api.aspx?method=getallstates")]
        Task<Stateslist> Getstates();


        /// <summary>
        /// Sends the same action and eight parameters as Getdynamicdata, so the two calls are
        /// interchangeable for equal arguments.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=native_newads_edit")]
        Task<AddDynamic> Getdynamic(string Email, string Catid, string Subcatid, string Pageno, string Country, string AdCatTypeId, string Vertical, string Primeresult);





        /// <summary>
        /// Posts a dynamic ad through 46 query pairs whose keys mix capitals, such as Email, with
        /// lowercase, such as cityurl, exactly as spelled here; DynamicFieldsadd1 repeats this list
        /// for another handler, so the two must be kept in step.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=newdynamicadd")]
        Task<DynamicFieldsAdd> DynamicFieldsadd(

            string Email,
            string Title,
            string Shortdescr,
            string Postedby,
            string Phoneverified,
            string Tags,
            string NewCityUrl,
            string MasterContentId,
            string Templateflag,
            string Staticid,
            string Medianame,
            string Displaymediaflag,
            string Adid,
            string Responsetype,
            string Verificationvia,
            string Autocompany,
            string Sloganimageid,
            string Contactname,
            string Catname,
            string Hdnadcattypeids,
            string Newcitystate,
            string Tags_add_new,
            string NatAdCatTypeId,
            string NatVertical,
            string NatHdnReqSource,
            string Id,
            string Daysopen,
            string Daysclosed,
            string ResBudget,
            string InstantBooking,
            string Noofbookings,
            string Timings,
            string Locationname,
            string Nri,
            string adforvarid,
            string cityurl,
            string countrycode,
            string zipcode,
            string url_alias_city,
            string mycityurl,
            string offeradattrrestypeid,
            string address1,
            string budgetlineitem,
            string OnlineCampaignId,
            string iseditstatus,
            string adswcond);


        /// <summary>
        /// Takes the same eight values as Getdynamic but sends them to the ServerHandlerNewer page,
        /// where the action is chosen by the mode key instead of method.
        /// </summary>
        [Get("/AppHandler/Business/ApiWithActions/serverhandlernewer.aspx?mode=categorybasedattributes_edit")]
        Task<AddDynamic> Getdynamic1(string Email, string Catid, string Subcatid, string Pageno, string Country, string AdCatTypeId, string Vertical, string Primeresult);

        /// <summary>
        /// Sends the same 46 fields as DynamicFieldsadd to the .ashx handler with
        /// mode=newdynamicadd; the result type is also DynamicFieldsAdd.
        /// </summary>
        [Get("/AppHandler/Business/ApiWithActions/ServerHandlerNewer.ashx?mode=newdynamicadd")]
        Task<DynamicFieldsAdd> DynamicFieldsadd1(

         string Email,
         string Title,
         string Shortdescr,
         string Postedby,
         string Phoneverified,
         string Tags,
         string NewCityUrl,
         string MasterContentId,
         string Templateflag,
         string Staticid,
         string Medianame,
         string Displaymediaflag,
         string Adid,
         string Responsetype,
         string Verificationvia,
         string Autocompany,
         string Sloganimageid,
         string Contactname,
         string Catname,
         string Hdnadcattypeids,
         string Newcitystate,
         string Tags_add_new,
         string NatAdCatTypeId,
         string NatVertical,
         string NatHdnReqSource,
         string Id,
         string Daysopen,
         string Daysclosed,
         string ResBudget,
         string InstantBooking,
         string Noofbookings,
         string Timings,
         string Locationname,
     
         string Nri,
      
         string adforvarid,
         string cityurl,
         string countrycode,
         string zipcode,
         string url_alias_city,
         string mycityurl,
         string offeradattrrestypeid,
         string address1,
         string budgetlineitem,
         string OnlineCampaignId,
         string iseditstatus,
         string adswcond);



        [Get("/AppHandler/Business/api.aspx?method=native_newads_edit")]
        Task<AddDynamic> Getdynamicdata(string Email, string Catid, string Subcatid, string Pageno, string Country, string AdCatTypeId, string Vertical, string Primeresult);




        /// <summary>
        /// Sends two target-market values for one content id in a single request.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=changenationwidestatus")]
        Task<Addsucess> Nationwidedynamic(string Contentid, string Targetmarket, string IndiaTargetMarket);


        [Get("/AppHandler/Business/api.aspx?method=delete_companyproducts_galleryinfo")]
        Task<Addsucess> Deleteads(string Contentid);


        /// <summary>
        /// Copies an ad to another city; unlike Findcopycity, it also sends settings, temp, country
        /// code and image values.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=copyadtoanothercity")]
        Task<Addsucess> Adotheroptions(string contentid, string settings, string temp, string cityname, string zipcode, string countrycode, string veridication, string img);

        [Get("/AppHandler/Business/api.aspx?method=gettag_locality")]
        Task<LocalityAreaListPreview> Getlocalityarea(string city);

        [Get("/AppHandler/Business/api.aspx?method=gettitle")]
        Task<Resultedit> Getedittitles(string categoryid, string email);


        /// <summary>
        /// The contenid parameter name is also the query key the server receives.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=AdPreview")]
        Task<AdPreview> GetadPreview(string contenid, string catid);

        /// <summary>
        /// Reads into Resultedit, the same model Getedittitles uses, although the action and inputs
        /// differ.
        /// </summary>
        [Get("/AppHandler/Business/api.aspx?method=buttonclickstats")]
        Task<Resultedit> Getbuttonclickstats(string vertical, string contentid, string adcity);
    }
}
