/*
 * Holds one role as three strings: contentid, rolename and checkimg.
 */
namespace VelroMex.Localservices.Models
{
    public class Roles
    {
        public string contentid { get; set; }
        public string rolename { get; set; }
        public string checkimg { get; set; }
    }
}
