/*
 * Holds plain data classes for the JSON exchanged with the login, profile, registration, lessee
 * and rental validation, and vehicle-group calls. Request shapes such as Logincredentials,
 * UpdateUserProfile and UserRegistrationRequest are written out; response shapes such as
 * LoginResponse, GetUserProfile and UserRegistration are filled from replies. Many responses nest
 * the shared Result, which carries Entitlements and ReadUserProfile, so changing those types
 * changes every reply that uses them. The only logic is in the ShouldSerialize methods. Json.NET
 * calls a method named ShouldSerialize followed by a property's exact name to decide whether to
 * write that property. These methods affect writing only, so reading a reply still fills every
 * matching property.
 */
using System;
using System.Collections.Generic;
using Plugin.Connectivity;
using ZenleFen.Utils;

namespace ZenleFen.ServiceModels
{
    [ExcludeFromCodeCoverage]
    public class EmailValidation
    {
        public string version { get; set; }
        public string status { get; set; }
        /// <summary>
        /// A list here, so the JSON value must be an array. LogoutResponse,
        /// LesseeValidationResponse and others declare statusCode as a string, which accepts only a
        /// scalar, so the type cannot be copied between classes.
        /// </summary>
        public List<string> statusCode { get; set; }
        public string statusDescription { get; set; }
        public List<string> messages { get; set; }
        public Result result { get; set; }

    }
    [ExcludeFromCodeCoverage]
    public class EmailValidationFailureResponse
    {
        /// <summary>
        /// Same fields as EmailValidation but PascalCase. Json.NET falls back to case-insensitive
        /// matching when reading, but writes the names exactly as declared.
        /// </summary>
        public string Version { get; set; }
        public string Status { get; set; }
        public List<string> StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public List<string> Messages { get; set; }
        public Result Result { get; set; }

    }
    [ExcludeFromCodeCoverage]
    public class LesseeList
    {
        public List<string> accounts { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class LoginInfo
    {
        public string status { get; set; }
        public string statusCode { get; set; }
        public string statusDescription { get; set; }
        public string transactionId { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class LoginUserProfile
    {
        /// <summary>
        /// Sent inside Logincredentials.UserProfile. Every member is a string, including expires
        /// and returnProfile, so they are written as JSON strings.
        /// </summary>
        public string password { get; set; }
        public string application { get; set; }
        public string expires { get; set; }
        public string returnProfile { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class LogoutResponse
    {
        public string Status { get; set; }
        public string StatusCode { get; set; }
        public string StatusDescription { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class LogoutRequest
    {
        public string transactionId { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class RentalValidateResponse
    {
        public string status { get; set; }
        public string statusCode { get; set; }
        public string statusDescription { get; set; }
        public string transactionId { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class UserRegistration
    {
        public string version { get; set; }
        public List<string> messages { get; set; }
        public string status { get; set; }
        public List<string> statusCode { get; set; }
        public string statusDescription { get; set; }
        public string transactionId { get; set; }
        public Entitlements entitlements { get; set; }
        /// <summary>
        /// Unlike LoginResponse, which carries entitlements and profile inside result, this reply
        /// carries them at top level.
        /// </summary>
        public ReadUserProfile UserProfile { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class UserRegistrationFailureResponse
    {
        public string status { get; set; }
        public List<string> statusCode { get; set; }
        public string statusDescription { get; set; }
        public List<string> messages { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class ValidateRental
    {
        public string account { get; set; }
        public string email { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class CreateUser : UserProfile
    {
        /// <summary>
        /// Adds these two fields to the members inherited from UserProfile. The resulting object is
        /// what UserRegistrationRequest.UserProfile sends.
        /// </summary>
        public string employeeNumber { get; set; }
        public string forcePasswordReset { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class EmailValidationSuccessResponse
    {
        public string Version { get; set; }
        public string Status { get; set; }
        public List<string> StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public Result Result { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class Entitlements
    {
        public string MobileFleetApp { get; set; }
        public bool HasRentalAccount { get; set; }
        public List<string> lessee { get; set; }
        public List<string> FIS_Rental { get; set; }
        public List<string> Mobile_Fleet_Role { get; set; }
        public List<string> Lessee_LE { get; set; }
        public List<string> Lessee_NL { get; set; }
        public List<string> Lessee_NR { get; set; }
        public string Rental { get; set; }
        public List<string> RG_FIS_Account { get; set; }

        /// <summary>
        /// Omits Lessee_LE when it is null; an empty list is still written as []. The other list
        /// checks below work the same way.
        /// </summary>
        public bool ShouldSerializeLessee_LE()
        {
            return Lessee_LE != null;
        }
        public bool ShouldSerializeLessee_NL()
        {
            return Lessee_NL != null;
        }
        public bool ShouldSerializeLessee_NR()
        {
            return Lessee_NR != null;
        }
        public bool ShouldSerializeRG_FIS_Account()
        {
            return RG_FIS_Account != null;
        }
        /// <summary>
        /// FIS_Rental is written only when HasRentalAccount is true. For example, HasRentalAccount
        /// false with FIS_Rental ["A"] leaves FIS_Rental out of the JSON entirely.
        /// </summary>
        public bool ShouldSerializeFIS_Rental()
        {
            return HasRentalAccount;
        }
        /// <summary>
        /// Rental is never written, but it is still filled when a reply containing it is read.
        /// </summary>
        public bool ShouldSerializeRental()
        {
            return false;
        }
        /// <summary>
        /// HasRentalAccount is never written, although it still gates FIS_Rental above. It is read
        /// from replies, and code may also set it locally.
        /// </summary>
        public bool ShouldSerializeHasRentalAccount()
        {
            return false;
        }
    }
    /// <summary>
    /// Request-side twin of Entitlements, used by UserRegistrationRequest. It has no Rental or
    /// HasRentalAccount, so FIS_Rental is written whenever it is set. lessee, Mobile_Fleet_Role and
    /// mobileFleetApp have no ShouldSerialize method, so they follow the serializer's null
    /// handling.
    /// </summary>
    public class RequestEntitlements
    {
        /// <summary>
        /// Written as mobileFleetApp, whereas Entitlements, used by UpdateUserProfile, writes
        /// MobileFleetApp.
        /// </summary>
        public string mobileFleetApp { get; set; }
        public List<string> lessee { get; set; }
        public List<string> FIS_Rental { get; set; }
        public List<string> Mobile_Fleet_Role { get; set; }
        public List<string> Lessee_LE { get; set; }
        public List<string> Lessee_NL { get; set; }
        public List<string> Lessee_NR { get; set; }
        public List<string> RG_FIS_Account { get; set; }

        public bool ShouldSerializeLessee_LE()
        {
            return Lessee_LE != null;
        }
        public bool ShouldSerializeLessee_NL()
        {
            return Lessee_NL != null;
        }
        public bool ShouldSerializeLessee_NR()
        {
            return Lessee_NR != null;
        }
        public bool ShouldSerializeRG_FIS_Account()
        {
            return RG_FIS_Account != null;
        }
    }
    [ExcludeFromCodeCoverage]
    public class GetUserProfile
    {
        public string Status { get; set; }
        public List<string> StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public string TransactionId { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Result is shared with EmailValidation, LoginResponse, LesseeValidationResponse,
        /// UserRegistrationSuccessResponse and HttpResponseMessageVersion1, so a field added to it
        /// appears in all of their replies.
        /// </summary>
        public Result Result { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class LesseeValidationResponse
    {
        public string status { get; set; }
        public string statusCode { get; set; }
        public string statusDescription { get; set; }
        public Result result { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class Logincredentials
    {
        public LoginUserProfile UserProfile { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class LoginTransactionId
    {
        public string transactionId { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class LoginResponse
    {
        public string version { get; set; }
        public string status { get; set; }
        public List<string> statusCode { get; set; }
        public string statusDescription { get; set; }
        public string transactionId { get; set; }
        public string pdwExpire { get; set; }
        public string isCustomer { get; set; }
        public Result result { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class Result
    {
        public Entitlements entitlements { get; set; }
        public ReadUserProfile UserProfile { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class UpdateUserProfile
    {
        public UserProfile UserProfile { get; set; }
        /// <summary>
        /// Uses the response-side Entitlements, so its ShouldSerialize rules apply when updating a
        /// profile: Rental and HasRentalAccount are dropped, and FIS_Rental is sent only with a
        /// rental account.
        /// </summary>
        public Entitlements Entitlements { get; set; }
        public string transactionId { get; set; }
    }
    [ExcludeFromCodeCoverage]
    public class UserRegistrationRequest 
    {
        public string autoLogin { get; set; }
        public CreateUser UserProfile { get; set; }
        public RequestEntitlements Entitlements { get; set; }
        public string expires { get; set; }
        /// <summary>
        /// The name must match the expires property exactly, including case, for Json.NET to use
        /// it. A null or empty expires leaves the key out; for example, expires = "" sends no
        /// expires field at all.
        /// </summary>
        public bool ShouldSerializeexpires()
        {
            return !string.IsNullOrEmpty(expires);
        }
    }
    [ExcludeFromCodeCoverage]
    public class UserRegistrationSuccessResponse
    {
        public string version { get; set; }
        public string status { get; set; }
        public List<string> statusCode { get; set; }
        public string statusDescription { get; set; }
        public string transactionId { get; set; }
        public string isCustomer { get; set; }
        public Result result { get; set; }
    }

    /// <summary>
    /// The three nested classes mirror the JSON {"data":{"createGroup":{"id":…,"name":…}}}. Data is
    /// also the type CreateVehicleGroup returns in the schedule service.
    /// </summary>
    public class CreateGroupResponse
    {
        public Data data { get; set; }
    }

    public class Data
    {
        public CreateGroup createGroup { get; set; }
    }

    public class CreateGroup
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Uses a list statusCode and no result, while HttpResponseMessageVersion1 below uses a string
    /// statusCode and carries a result. Each reply has to be read into the class whose statusCode
    /// shape matches it.
    /// </summary>
    public class HttpResponseMessageVersion2
    {
        public string version { get; set; }
        public string status { get; set; }
        public List<string> statusCode { get; set; }
        public string statusDescription { get; set; }
        public string transactionId { get; set; }

    }

    public class HttpResponseMessageVersion1
    {
        public string status { get; set; }
        public string statusCode { get; set; }
        public string statusDescription { get; set; }
        public string transactionId { get; set; }
        public Result result { get; set; }
    }
}
