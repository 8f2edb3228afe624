/*
 * Describes one job request as a flat set of strings: ids, timing texts, location, tags, flags and
 * contact details. Flag-like fields such as isprime, isviewed, isapproved and isshow are strings
 * as well, so checks must compare text rather than booleans.
 */
namespace VelroMex.Localservices.Models
{
    public class Jobdetail
    {
        public string offeradid { get; set; }
        public string wantedadid { get; set; }
        public string postedago { get; set; }
        public string hoursleft { get; set; }
        public string contactname { get; set; }
        public string wantedemail { get; set; }
        public string primarytag { get; set; }
        public string isprime { get; set; }
        public string city { get; set; }
        public string statecode { get; set; }
        public string zipcode { get; set; }
        /// <summary>
        /// userzipcode and usercitystate sit beside zipcode, city and statecode as separate
        /// strings, and nothing in this class keeps them in step.
        /// </summary>
        public string userzipcode { get; set; }
        public string usercitystate { get; set; }
        public string userip { get; set; }
        public string shortdesc { get; set; }
        public string leaftags { get; set; }
        public string isprimeresp { get; set; }
        public string primeadddetails { get; set; }
        public string modeofcontact { get; set; }
        public string isviewed { get; set; }
        public string isapproved { get; set; }
        public string isshow { get; set; }
        public string wantedmobileno { get; set; }
        public string leadid { get; set; }
        public string leadidv2 { get; set; }
        public string wantedrespid { get; set; }
        public string postedon { get; set; }
        public string distributecnt { get; set; }
        public string requestexpires { get; set; }
        public string hourflag { get; set; }
        /// <summary>
        /// The contact-number fields come in two parallel sets: twilionumber, twiliopin and
        /// countrycode without a prefix, and the same three with a business prefix.
        /// businessmobilenumber sits alongside wantedmobileno.
        /// </summary>
        public string twilionumber { get; set; }
        public string twiliopin { get; set; }
        public string countrycode { get; set; }
        public string businesstwilionumber { get; set; }
        public string businesstwiliopin { get; set; }
        public string businessmobilenumber { get; set; }
        public string businesscountrycode { get; set; }
        public string redirectleadpurchase { get; set; }
    }
}
