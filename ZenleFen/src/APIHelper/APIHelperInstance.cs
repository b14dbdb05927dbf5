/*
 * Hands out one shared IAPIHelper, creating an APIHelperImpl on the first read of Instance and
 * reusing it afterwards.
 */
using ZenleFen.Utils;

namespace ZenleFen.APIHelper
{
    [ExcludeFromCodeCoverage]
    public sealed class APIHelperInstance
    {
        private static IAPIHelper instance;

        private APIHelperInstance() 
        {
        }

        public static IAPIHelper Instance
        {
            get => instance ?? (instance = new APIHelperImpl());
        }
    }
}
