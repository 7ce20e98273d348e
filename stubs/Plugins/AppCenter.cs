// Stand-in for Microsoft.AppCenter.Crashes and Microsoft.AppCenter.Analytics: errors go to the error log.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public partial class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Console.Error.WriteLine($"[AppCenter.Crashes] {exception}");
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public partial class Analytics
    {
    }
}
