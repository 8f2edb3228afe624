/*
 * Declares the sign-in HTTP API as a Refit interface: Refit builds the implementation, sending
 * each call to the path in its attribute relative to the client's base address and turning the
 * JSON reply into the return type. Every method sets a JSON content type and is awaited as a task.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using VelroMex.Signin.Models;
namespace VelroMex.Signin.Interfaces
{
    public interface ISignin
    {
        /// <summary>
        /// Login serializes the Login body to JSON and maps the reply onto a single Logindetails
        /// object.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Post("/LanlerixApi/Api/LanlerixUser/UserLogin")]
        Task<Logindetails> LanlerixLogin([Body] Login requestObject);

        /// <summary>
        /// Registration posts to the UserLoginInfo path and shares the signupdetails reply shape
        /// with the OTP calls.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Post("/LanlerixApi/Api/LanlerixUser/UserLoginInfo")]
        Task<signupdetails> Lanlerixsignup ([Body]signup requestObject);

        [Headers("Content-Type: application/json")]
        [Get("/LanlerixApi/Api/LanlerixUser/GetPasswordFromEmail?emailid={email}")]
        Task<Forgotpass> Getpassword(string email);

        /// <summary>
        /// Checks the account's lock status for this email on this device; Refit fills each {name}
        /// placeholder from the argument with the same name.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Get("/LanlerixApi/Api/LanlerixUser/NRIEmaillockingStatus?username={email}&deviceid={deviceid}&devicename={devicename}")]
        Task<Loginlock> Loginlocking(string email,string deviceid,string devicename);

        /// <summary>
        /// Sends an OTP to the given number and country code, tied to device id and email.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Get("/LanlerixApi/api/LanlerixBusiness/LoginSendOtp?mobileno={mobileno}&countrycode={countrycode}&deviceid={deviceid}&email={email}")]
        Task<signupdetails> Editphno(string mobileno, string countrycode, string deviceid, string email);
        [Headers("Content-Type: application/json")]
        [Get("/LanlerixApi/api/LanlerixBusiness/ResendOtp?mobileno={mobileno}&countrycode={countrycode}")]
        Task<signupdetails> Resendotp(string mobileno, string countrycode);
        /// <summary>
        /// Verification reuses signup, with its otp field filled.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Post("/LanlerixApi/api/LanlerixBusiness/VerifyOtp")]
        Task<signupdetails> Verifyotp(signup requestObject);
    }
}
