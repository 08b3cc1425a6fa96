// Stand-in for the Microsoft.AppCenter SDK (+ Analytics, Crashes): prints the services it starts
// and the errors it is given.
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) =>
            Console.WriteLine($"[appcenter] started {string.Join(", ", services.Select(s => s.Name))}");
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception) => Console.WriteLine($"[appcenter] error: {exception}");
    }
}
