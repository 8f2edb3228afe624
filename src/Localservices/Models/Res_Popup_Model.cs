/*
 * Res_Popup_Model wraps Res_Popup_Details rows. Each row carries adid, image, adidandtitle and
 * adtitle as independent strings.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Res_Popup_Model
    {
        public List<Res_Popup_Details> ROW_DATA { get; set; }
    }
    public class Res_Popup_Details
    {
        public string adid { get; set; }
        public string image { get; set; }
        public string adidandtitle { get; set; }
        public string adtitle { get; set; }
    }
}
