// The replacement backend's endpoints for ISignin (sign-in, sign-up, SMS codes, forgot password), base Commonsettings.LoginAPI.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace VelroMex.Server
{
    static partial class Routes
    {
        /// <summary>
        /// Serves the sign-in, sign-up, code and device-registration calls from the in-memory Store
        /// held in server.Data, locking it for each request so that all handlers share one view of
        /// users, devices and codes. A code goes from LoginSendOtp or ResendOtp through NewCode,
        /// which keeps only the latest code for each country code plus number, to VerifyOtp or
        /// UserLoginInfo, whose UseCode removes it on a match, so each code works once. Failures
        /// come back as a JSON resultinformation message rather than as an HTTP error status.
        /// </summary>
        const string User = "/LanlerixApi/Api/LanlerixUser";
        const string Business = "/LanlerixApi/api/LanlerixBusiness";

        static void MapSignin(WebApplication app, BackendServer server)
        {
            // ISignin (base Commonsettings.LoginAPI)
            app.MapPost(User + "/UserLogin", (SigninRequest login) =>
            {
                var data = server.Data;
                lock (data)
                {
                    var user = data.users.FirstOrDefault(u => string.Equals(u.useremail, login.useremail, StringComparison.OrdinalIgnoreCase)
                        || (!string.IsNullOrEmpty(u.mobileno) && u.mobileno == login.useremail));
                    if (user == null)
                        return Results.Json(new { resultinformation = "This email or mobile number is not registered" });
                    if (user.password != login.password)
                        return Results.Json(new { resultinformation = "Invalid password" });
                    return Results.Json(new
                    {
                        resultinformation = "success",
                        user.useremail,
                        user.username,
                        mobileno = user.mobileno ?? "",
                        countrycode = user.countrycode ?? "",
                        user.pid,
                        user.guserid,
                        execemail = user.execemail ?? "",
                        user.mobileverified,
                    });
                }
            });

            app.MapGet(User + "/GetPasswordFromEmail", (string emailid) =>
            {
                var data = server.Data;
                lock (data)
                    return Results.Json(new { output = data.FindUser(emailid) == null ? "This email is not registered" : "Your password has been sent to " + emailid });
            });

            // LoginSendOtp sends a new code to a number, ResendOtp another one; VerifyOtp checks it and
            // keeps the number as the user's verified one.
            app.MapGet(Business + "/LoginSendOtp", (string mobileno, string countrycode, string deviceid, string email) =>
            {
                var data = server.Data;
                lock (data)
                {
                    if (string.IsNullOrEmpty(mobileno) || mobileno.Length < 10 || !mobileno.All(char.IsDigit))
                        return Results.Json(new { resultinformation = "Please enter a valid mobile number", otp = "" });
                    return Results.Json(new { resultinformation = "success", otp = data.NewCode(countrycode + mobileno) });
                }
            });

            app.MapGet(Business + "/ResendOtp", (string mobileno, string countrycode) =>
            {
                var data = server.Data;
                lock (data)
                    return Results.Json(new { resultinformation = "success", otp = data.NewCode(countrycode + mobileno) });
            });

            app.MapPost(Business + "/VerifyOtp", (SignupRequest verify) =>
            {
                var data = server.Data;
                lock (data)
                {
                    if (!data.UseCode(verify))
                        return Results.Json(new { resultinformation = "The code is not valid", otp = "" });
                    var user = data.FindUser(verify.email);
                    if (user != null)
                    {
                        user.mobileno = verify.mobileno;
                        user.countrycode = verify.countrycode;
                        user.mobileverified = "1";
                    }
                    return Results.Json(new { resultinformation = "success", otp = "" });
                }
            });

            // UserLoginInfo makes an account: the code sent to the number, then an e-mail and a number no user has yet.
            app.MapPost(User + "/UserLoginInfo", (SignupRequest signup) =>
            {
                var data = server.Data;
                lock (data)
                {
                    if (!data.UseCode(signup))
                        return Results.Json(new { resultinformation = "The code is not valid", otp = "" });
                    if (data.FindUser(signup.email) != null)
                        return Results.Json(new { resultinformation = "This email is already registered", otp = "" });
                    if (data.users.Any(u => u.mobileno == signup.mobileno))
                        return Results.Json(new { resultinformation = "This mobile number is already registered", otp = "" });
                    data.users.Add(new User { useremail = signup.email, mobileno = signup.mobileno, countrycode = signup.countrycode, mobileverified = "1" });
                    return Results.Json(new { resultinformation = "success", otp = "" });
                }
            });

            app.MapGet(User + "/NRIEmaillockingStatus", (string username, string deviceid, string devicename) =>
            {
                var data = server.Data;
                lock (data)
                {
                    if (data.FindUser(username) == null)
                        return Results.Json(new { resultinformation = "invalid user" });
                    var device = data.devices.Find(d => string.Equals(d.username, username, StringComparison.OrdinalIgnoreCase) && d.deviceid == deviceid);
                    if (device == null)
                        data.devices.Add(device = new Device { username = username, deviceid = deviceid });
                    device.devicename = devicename;
                    return Results.Json(new { resultinformation = "success" });
                }
            });
        }
    }

    public class SigninRequest
    {
        public string useremail { get; set; }
        public string password { get; set; }
        public string deviceid { get; set; }
        public string devicename { get; set; }
    }

    public class SignupRequest
    {
        public string mobileno { get; set; }
        public string countrycode { get; set; }
        public string email { get; set; }
        public string deviceid { get; set; }
        public string otp { get; set; }
    }

    public partial class Store
    {
        /// <summary>The last code sent to each number (country code + number).</summary>
        public Dictionary<string, string> codes { get; set; } = new Dictionary<string, string>();
        readonly Random random = new Random();

        /// <summary>Makes a new code for the number and "sends" it: no SMS goes out, the text is printed.</summary>
        public string NewCode(string number)
        {
            codes[number] = random.Next(1000, 10000).ToString();
            Console.WriteLine("[sms] " + number + ": your code is " + codes[number]);
            return codes[number];
        }

        /// <summary>Whether the code is the last one sent to the request's number; a right code is used up.</summary>
        public bool UseCode(SignupRequest request)
        {
            if (!codes.TryGetValue(request.countrycode + request.mobileno, out var code) || code != request.otp)
                return false;
            return codes.Remove(request.countrycode + request.mobileno);
        }
    }
}
