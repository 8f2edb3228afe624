/*
 * Wraps leaftag rows, each holding tag and isapproved strings; this leaftag type has no contentid
 * field.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Listofleaftags
    {
        public List<leaftag> ROW_DATA { get; set; }
    }
    public class leaftag
    {
        public string tag { get; set; }
        public string isapproved { get; set; }
    }
}
