/*
 * Business wraps a list of Business_Details under ROW_DATA, and each row holds an adid, image,
 * title and primestatus, all as strings.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Business
    {
        public List<Business_Details> ROW_DATA { get; set; }
    }
    public class Business_Details
    {
        public string adid { get; set; }
        public string image { get; set; }
        public string title { get; set; }
        public string primestatus { get; set; }
    }
}
