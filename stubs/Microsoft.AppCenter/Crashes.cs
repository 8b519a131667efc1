// Stand-in for Microsoft.AppCenter (Crashes): a tracked error is written to standard error with
// its properties.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
            => Console.Error.WriteLine("[crashes] " + string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)) + ": " + exception);
    }
}
