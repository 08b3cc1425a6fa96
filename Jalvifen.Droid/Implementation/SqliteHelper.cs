using System.IO;
using Jalvifen.Database;
using Xamarin.Forms;

[assembly: Dependency(typeof(Jalvifen.Droid.Implementation.SqliteHelper))]

namespace Jalvifen.Droid.Implementation
{
    /// <summary>
    /// The app's database is a file in its private files folder.
    /// </summary>
    public class SqliteHelper : ISqliteHelper
    {
        public string DatabasePath => Path.Combine(Android.App.Application.Context.FilesDir.Path, "Jalvifen.db3");
    }
}
