/*
 * Describes one executive row; every field is a string, including roleid, userpermissionid and
 * mobileno.
 */
namespace VelroMex.Localservices.Models
{
    public class Executive
    {
        public string loginname { get; set; }
        public string designation { get; set; }
        public string emailid { get; set; }
        public string userpermissionid { get; set; }
        public string roleid { get; set; }
        public string mobileno { get; set; }
    }
}
