/*
 * Plain data classes for the JSON sent and received through ISignin, some of them wrappers that
 * hold result rows in a list. All values, including flags such as mobileverified and primestatus,
 * are strings, so callers compare text rather than booleans.
 */
using System.Collections.Generic;

namespace VelroMex.Signin.Models
{
    /// <summary>
    /// Body for LanlerixLogin: the credentials plus the device id and name.
    /// </summary>
    public class Login
    {
        public string useremail { get; set; }
        public string password { get; set; }
        public string deviceid { get; set; }
        public string devicename { get; set; }
    }
    public class Primedetails
    {
        public string primestatus { get; set; }
        public string adid { get; set; }
        public string title { get; set; }
        public string email { get; set; }
    }
    /// <summary>
    /// Wraps a list of Primedetails rows under the ROW_DATA property.
    /// </summary>
    public class Prime
    {
        public List<Primedetails> ROW_DATA { get; set; }
    }
    /// <summary>
    /// Wraps a list of Logindetails rows under the ROW_PRC_CHECKIN_MOBILE_LOGIN property.
    /// </summary>
    public class Loginsucess
    {
        public List<Logindetails> ROW_PRC_CHECKIN_MOBILE_LOGIN { get; set; }

    }
    public class Forgotpass
    {
        public string output { get; set; }
    }
    public class Loginlock
    {
        public string resultinformation { get; set; }
    }
    public class signupsucess
    {
        public List< signupdetails> ROW_PRC_ADD_USER_INFO { get; set; }
    }
    /// <summary>
    /// Login reply: resultinformation holds the server's result text, and the rest holds profile,
    /// contact and verification fields.
    /// </summary>
    public class Logindetails
    {
        public string resultinformation { get; set; }
        public string useremail { get; set; }
        public string username { get; set; }
        public string mobileno { get; set; }
        public string countrycode { get; set; }
        public string pid { get; set; }
        public string guserid { get; set; }
        public string execemail { get; set; }
        public string mobileverified { get; set; }
    }
    /// <summary>
    /// Body for registration and OTP verification; otp is only needed when verifying.
    /// </summary>
    public class signup
    {
        public string mobileno { get; set; }
        public string countrycode { get; set; }
        public string email { get; set; }
        public string deviceid { get; set; }
        public string otp { get; set; }
    }
    /// <summary>
    /// Reply shape shared by the signup, OTP send, resend and verify calls.
    /// </summary>
    public class signupdetails
    {
        public string resultinformation { get; set; }
        public string otp { get; set; }
    }
}
