namespace ZenleFen.Views
{
    /// <summary>
    /// Describes the status of the vehicle job's workflow
    /// </summary>
    internal enum WorkFlowStatus
    {
        /// <summary>
        /// Members are numbered implicitly from zero, so reordering changes stored values.
        /// </summary>
        VehicleDroppedOff,
        InspectingShop,
        WorkInProgress,
        ReadyForPickup,
    }
}
