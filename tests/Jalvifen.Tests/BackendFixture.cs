using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Jalvifen.Tests
{
    /// <summary>
    /// Starts the backend stand-in on a free port and gives the app a home folder of its own;
    /// tests that use the backend or the stored settings share it.
    /// </summary>
    public sealed class BackendFixture : IDisposable
    {
        readonly WebApplication _server;

        public BackendFixture()
        {
            UseTempHome();
            _server = JalvifenServer.Server.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("JALVIFEN_ENDPOINT", _server.Urls.First());
        }

        static readonly Lazy<string> Home = new Lazy<string>(() =>
        {
            var home = Path.Combine(Path.GetTempPath(), "jalvifen-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, ".local", "share"));
            return home;
        });

        /// <summary>One temp home folder for the whole test run (settings, the app's files and database).</summary>
        public static string UseTempHome() => Home.Value;

        /// <summary>The backend's catalogue (seed.json's tables); lock it to change rows.</summary>
        public System.Text.Json.Nodes.JsonObject Catalogue => (System.Text.Json.Nodes.JsonObject)_server.Services.GetService(typeof(System.Text.Json.Nodes.JsonObject));

        /// <summary>Points the app at a closed local port, as if the backend were gone, until disposed.</summary>
        public static IDisposable Offline()
        {
            var endpoint = Environment.GetEnvironmentVariable("JALVIFEN_ENDPOINT");
            Environment.SetEnvironmentVariable("JALVIFEN_ENDPOINT", "http://127.0.0.1:1");
            return new Undo(() => Environment.SetEnvironmentVariable("JALVIFEN_ENDPOINT", endpoint));
        }

        public void Dispose() => _server.StopAsync().Wait();
    }

    /// <summary>Runs its action once, when disposed.</summary>
    sealed class Undo : IDisposable
    {
        Action _undo;
        public Undo(Action undo) => _undo = undo;
        public void Dispose() { _undo?.Invoke(); _undo = null; }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<BackendFixture> { }
}
