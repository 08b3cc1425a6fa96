// Stand-in for the Android host process: it loads the app's Android head (the DroidApp assembly), starts its
// [Application] class (ctor(IntPtr, JniHandleOwnership), OnCreate), then its [Activity] (OnCreate, OnStart,
// OnResume) on a main loop, and runs until standard input closes; then the activity pauses and stops. An app
// that ships an AndroidManifest.xml (embedded resource) is first installed as the package it declares.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;

var name = Assembly.GetEntryAssembly().GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "DroidApp").Value;
var assembly = Assembly.Load(name);
var types = assembly.GetTypes();
var applicationType = types.FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute)));
var activityType = types.First(t => t.IsDefined(typeof(ActivityAttribute)));
if (assembly.GetManifestResourceStream("AndroidManifest.xml") is System.IO.Stream stream)
{
    var manifest = XDocument.Load(stream).Root;
    XNamespace android = "http://schemas.android.com/apk/res/android";
    PackageManager.Install((string)manifest.Attribute("package"), (string)manifest.Attribute(android + "versionName"),
        (long)manifest.Attribute(android + "versionCode"), activityType);
}

var loop = new MainLoop();
Activity activity = null;
loop.Post(_ =>
{
    if (applicationType != null)
        ((Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer)).OnCreate();
    activity = (Activity)Activator.CreateInstance(activityType);
    Lifecycle("OnCreate", (Bundle)null);
    Lifecycle("OnStart");
    Lifecycle("OnResume");
}, null);
new Thread(() =>
{
    while (Console.ReadLine() != null) { }
    loop.Post(_ =>
    {
        Lifecycle("OnPause");
        Lifecycle("OnStop");
        loop.Quit();
    }, null);
}) { IsBackground = true }.Start();
loop.Run();

// Android calls the lifecycle methods, which are protected, on the main thread.
void Lifecycle(string method, params object[] args) =>
    typeof(Activity).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
        .Invoke(activity, BindingFlags.DoNotWrapExceptions, null, args, null);
