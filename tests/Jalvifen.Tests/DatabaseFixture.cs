using System;
using System.IO;
using System.Reflection;
using Jalvifen.Database;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvifen.Tests
{
    /// <summary>
    /// Gives the repositories a fresh temp database file per test run, as the Droid part's
    /// ISqliteHelper gives the app's file.
    /// </summary>
    public class DatabaseFixture : ISqliteHelper
    {
        static readonly string TempPath = Path.Combine(Path.GetTempPath(), $"jalvifen-{Guid.NewGuid():N}.db3");

        public string DatabasePath => TempPath;

        /// <summary>DependencyService.Get asks the platform for the assemblies to scan; with no platform started this one has none.</summary>
        public class NoPlatform : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) => Array.Empty<Assembly>();
        }

        static DatabaseFixture() => AppDomain.CurrentDomain.ProcessExit += (s, e) => File.Delete(TempPath);

        public DatabaseFixture()
        {
            try { _ = Device.PlatformServices; }
            catch (InvalidOperationException) { Device.PlatformServices = DispatchProxy.Create<IPlatformServices, NoPlatform>(); }
            DependencyService.RegisterSingleton<ISqliteHelper>(this);
        }
    }
}
