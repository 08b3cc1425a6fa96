using System;
using System.Reflection;
using Jalvifen.Database;
using Jalvifen.Droid.Implementation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Jalvifen.Tests
{
    /// <summary>
    /// Gives the repositories the Droid part's database file (a file in the app's files folder)
    /// under the test run's temp home.
    /// </summary>
    public class DatabaseFixture
    {
        /// <summary>DependencyService.Get asks the platform for the assemblies to scan; with no platform started this one has none.</summary>
        public class NoPlatform : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) => Array.Empty<Assembly>();
        }

        public DatabaseFixture()
        {
            BackendFixture.UseTempHome();
            if (Android.App.Application.Context == null)
                new Android.App.Application();
            try { _ = Device.PlatformServices; }
            catch (InvalidOperationException) { Device.PlatformServices = DispatchProxy.Create<IPlatformServices, NoPlatform>(); }
            DependencyService.RegisterSingleton<ISqliteHelper>(new SqliteHelper());
        }
    }

    // One static connection: the database tests run alone, after the collections that run in parallel.
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection { }
}
