// Stand-in for Microsoft.AppCenter, which is not served here and whose service is not rebuilt: Start only remembers what was started.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static string AppSecret { get; private set; }

        internal static List<Type> StartedServices { get; } = new List<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            foreach (var service in services)
                if (!StartedServices.Contains(service))
                    StartedServices.Add(service);
        }
    }
}
