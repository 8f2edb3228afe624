/*
 * Wraps the Executive rows in a single ROW_DATA list.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Executivelist
    {
        public List<Executive> ROW_DATA { get; set; }
    }
}
