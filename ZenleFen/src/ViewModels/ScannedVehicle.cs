/*
 * Holds the outcome of a vehicle scan: the scanned text, a cancel flag and a permission flag. Each
 * property is stored and returned exactly as set, with no change notification raised.
 */
namespace ZenleFen.ViewModels
{
    public class ScannedVehicle : ObservableBase
    {
        bool _isCanceled = false;
        string _vehicle;
        bool _hasPermission;
        public string vehicle
        {
            get { return _vehicle; }
            set 
            { 
                _vehicle=value;
            }
        }       
        public bool IsCanceled
        {
            get { return _isCanceled; }
            set { this._isCanceled = value;}
        }
        public bool HasPermission
        {
            get { return _hasPermission; }
            set { this._hasPermission = value; }
        }    
    }
}
