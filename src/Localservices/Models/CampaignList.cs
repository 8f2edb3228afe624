/*
 * Wraps the Campaign rows in a single ROW_DATA list.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Campaignlist
    {
        public List<Campaign> ROW_DATA { get; set; }
    }
}
