namespace ZenleFen.Utils.Interfaces
{
    /// <summary>
    /// Provides methods to show action sheet message.
    /// </summary>
    public interface IEditVehicleByScanningActionSheet
    {
        /// <summary>
        /// Shows the action sheet message.
        /// </summary>
        void ShowMessage();
    }
}
