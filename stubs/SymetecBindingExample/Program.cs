// Example: calls the push SDK binding (Com.Symetec.Android) on the JNI stand-in of stubs/Mono.Android, which
// prints each Java call ("[JNI] ...") with its JNI id and arguments; with no Java VM, what Java
// would return is null.
using System;
using Com.Symetec.Android;

class Program
{
    static void Main()
    {
        var context = new Android.App.Application();

        Console.WriteLine("Installation.Id -> " + (Installation.Id(context) ?? "null"));

        var manager = new PushSubscriptionManager();
        var channels = new[] { "news", "offers" };
        manager.Subscribe(context, channels);
        manager.Unsubscribe(context, new[] { "offers" });
        manager.SetSubscriptions(context, channels);
        manager.ListChannels(context, null);
        Console.WriteLine("channels after the calls: " + string.Join(", ", channels));

        SymetecInApp.UpdateConsentForUser(true);
        var items = SymetecInApp.GetInboxItems(context);
        Console.WriteLine("GetInboxItems -> " + (items == null ? "null" : items.Count + " items"));
    }
}
