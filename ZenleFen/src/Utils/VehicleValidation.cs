using System;
using ZenleFen.DBModels;

namespace ZenleFen.Utils
{
    /// <summary>
    /// One link of the chain that decides whether the driver is asked to scan a vehicle. A link
    /// that does not allow the scan hands the decision to its successor; the end of the chain
    /// refuses it.
    /// </summary>
    public abstract class VehicleValidation
    {
        protected VehicleValidation Successor { get; private set; }

        public void SetSuccessor(VehicleValidation successor)
        {
            Successor = successor;
        }

        public abstract bool Execute(UserInformation user, bool multipleScan);

        protected bool ExecuteSuccessor(UserInformation user, bool multipleScan)
        {
            return Successor != null && Successor.Execute(user, multipleScan);
        }

        /// <summary>
        /// A driver who drives for himself: no other role, no lessee or customer account and no
        /// shared accounts.
        /// </summary>
        protected static bool IsOwnDriver(UserInformation user)
        {
            return user.IsDriver && !user.IsOthers && !user.IsCustomer && !user.IsFleetManager && !user.IsRenter && !user.HasLessee && !App.HasSharedAccounts;
        }
    }

    /// <summary>
    /// Allows the scan for a driver who has no scanned vehicle, or whose scan has expired.
    /// </summary>
    public class VehicleValidationScanOnce : VehicleValidation
    {
        public override bool Execute(UserInformation user, bool multipleScan)
        {
            if (IsOwnDriver(user) && !user.IsVehicleScanned && user.ScannedVehicleExpiry < DateTime.Now)
                return true;
            return ExecuteSuccessor(user, multipleScan);
        }
    }

    /// <summary>
    /// Allows a further scan (the partner tractor or trailer, or a changed vehicle) when the
    /// caller asks for multiple scans.
    /// </summary>
    public class VehicleValidationMultipleScan : VehicleValidation
    {
        public override bool Execute(UserInformation user, bool multipleScan)
        {
            if (multipleScan && IsOwnDriver(user))
                return true;
            return ExecuteSuccessor(user, multipleScan);
        }
    }
}
