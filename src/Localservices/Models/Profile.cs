/*
 * Profile wraps Profile_DATA rows under ROW_DATA; each row holds email, mobile number, street,
 * contact name and a profile image URL, all as strings.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Profile
    {
        public List<Profile_DATA> ROW_DATA { get; set; }
    }
    public class Profile_DATA
    {
        public string email { get; set; }
        public string mobileno { get; set; }
        public string streetname { get; set; }
        public string profileimgurl { get; set; }
        public string contactname { get; set; }
    }
}
