/*
 * Holds the fields of a lead-response request as nine public string properties. It has no
 * behaviour and checks nothing, and every value is null until set.
 */
namespace VelroMex.Localservices.Models
{
    public class POST_LocalMyServiceLeads_Respond
    {
        public string mobile { get; set; }
        public string role { get; set; }
        public string userguid { get; set; }
        public string sellerid { get; set; }
        public string bid { get; set; }
        public string leadtypeid { get; set; }
        public string srno { get; set; }
        /// <summary>
        /// Like every member here this is a string, so a contact number keeps any leading zeros or
        /// plus sign exactly as supplied.
        /// </summary>
        public string respondercontactno { get; set; }
        public string respondername { get; set; }
    }
}
