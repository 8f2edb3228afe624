/*
 * RESP_HISTORY wraps history rows. In each row crdate is typed DateTime, while dateandtime is a
 * separate plain string that nothing here derives from it.
 */
using System;
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class RESP_HISTORY
    {
        public List<RESP_HISTORY_DATA> ROW_DATA { get; set; }
    }
    public class RESP_HISTORY_DATA
    {
        public DateTime crdate { get; set; }
        public string type { get; set; }
        public string image { get; set; }
        public string dateandtime { get; set; }
    }
}
