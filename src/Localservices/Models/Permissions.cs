/*
 * Pairs a roleid with its comments text, both as strings.
 */
namespace VelroMex.Localservices.Models
{
    public class Permissions
    {
        public string roleid { get; set; }
        public string comments { get; set; }
    }
}
