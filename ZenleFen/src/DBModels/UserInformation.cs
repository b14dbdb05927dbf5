/*
 * SQLite table holding the app user's identifiers, name, contact details, role flags,
 * scanned-vehicle state and a password string, kept as one row through the database methods. No
 * primary key is declared.
 */
namespace ZenleFen.DBModels
{
    using SQLite;
    using System;
    using ZenleFen.Utils;

    [ExcludeFromCodeCoverage]
    [Table(nameof(UserInformation))]
    public class UserInformation
    {
        /// <summary>
        /// Only this field and userId are changed by UpdateUserInfo; the rest are written only
        /// through SaveUserInfo.
        /// </summary>
        public string transactionId { get; set; }

        public string userId { get; set; }

        public bool HasLessee { get; set; }

        public bool IsFleetManager { get; set; }

        public bool IsOthers { get; set; }

        public string uid { get; set; }


        public string roadAssistancePhoneNumber { get; set; }

        public bool IsDriver { get; set; }

        public bool IsRenter { get; set; }

        public string Rental { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PhoneNumber { get; set; }

        public string Guid { get; set; }

        public string Email { get; set; }

        public string approval_status { get; set; }

        public bool IsCustomer { get; set; }

        public bool IsRentalCustomer { get; set; }

        public bool IsVehicleScanned { get; set; }

        /// <summary>
        /// A DateTime is never null, so when no expiry was set it holds DateTime.MinValue rather
        /// than an empty value.
        /// </summary>
        public DateTime ScannedVehicleExpiry { get; set; }

        public string ScannedVehicle { get; set; }

        public string UserBusinessName { get; set; }

        public string UserInfo { get; set; }

        public bool IsExistingUser { get; set; }

        public string Password { get; set; }

    }
}
