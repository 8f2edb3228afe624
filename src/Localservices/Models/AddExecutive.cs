/*
 * Carries the details for adding one executive, all as strings; several role ids travel together
 * in the single Roleids string.
 */
namespace VelroMex.Localservices.Models
{
    public class AddExecutive
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Bizemailid { get; set; }
        public string Designation { get; set; }
        public string Roleids { get; set; }
        public string Mobileno { get; set; }
    }
}
