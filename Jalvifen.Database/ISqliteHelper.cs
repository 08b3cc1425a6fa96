/*
 * Lets callers obtain the file path of the SQLite database.
 */
namespace Jalvifen.Database
{
    public interface ISqliteHelper
    {
        string DatabasePath { get; }
    }
}
