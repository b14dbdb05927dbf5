/*
 * Exposes a shared, replaceable IDataAcquisitionService; reads create a
 * DefaultDataAcquisitionService when none is set.
 */
using ZenleFen.Utils;

namespace ZenleFen.Common
{
	[ExcludeFromCodeCoverage]
	public class DataAcquisitionService
	{
        private static IDataAcquisitionService _instance;

public static IDataAcquisitionService Instance
        {
            get => _instance ?? (_instance = new DefaultDataAcquisitionService());
            // Setting null makes the next read build a new default.
            set => _instance = value;
        }
        public DataAcquisitionService()
        {
           
		}
	}
}
