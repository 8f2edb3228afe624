/*
 * PRIME_ADS wraps PRIME_ADS_DATA rows. Each row has the same adid, title and primestatus strings
 * as Business_Details, without the image.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class PRIME_ADS
    {
        public List<PRIME_ADS_DATA> ROW_DATA { get; set; }
    }
    public class PRIME_ADS_DATA
    {
        public string adid { get; set; }
        public string title { get; set; }
        public string primestatus { get; set; }
    }
}
