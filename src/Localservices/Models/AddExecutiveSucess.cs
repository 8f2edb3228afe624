/*
 * Wraps a single string, resultinformation, and carries no other data.
 */
namespace VelroMex.Localservices.Models
{
    public class AddExecutivesucess
    {
        public string resultinformation { get; set; }
    }
}
