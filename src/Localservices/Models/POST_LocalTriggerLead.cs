/*
 * Carries the data for triggering a lead as nineteen public string properties with no logic of its
 * own. Each starts as null, and nothing here checks format.
 */
namespace VelroMex.Localservices.Models
{
    public class POST_LocalTriggerLead
    {
        public string customername { get; set; }
        public string customermobile { get; set; }
        public string customeremail { get; set; }
        public string buyermessage { get; set; }
        public string customerleaderror { get; set; }
        public string leadsource { get; set; }
        public string locality { get; set; }
        public string localityduration { get; set; }
        public string leadCenterSupplierType { get; set; }
        public string categoryfullpath { get; set; }
        public string categoryastid { get; set; }
        /// <summary>
        /// Numeric-looking values such as this, languageid and leadtypeid stay text, so any parsing
        /// happens wherever they are read.
        /// </summary>
        public string pincode { get; set; }
        public string languageid { get; set; }
        public string leadtypeid { get; set; }
        public string categorydisplayname { get; set; }
        /// <summary>
        /// Stored as a plain string and never parsed into an address type.
        /// </summary>
        public string ipaddress { get; set; }
        public string countrycode { get; set; }
        public string emailsecret { get; set; }
        public string deviceid { get; set; }
    }
}
