/*
 * A row that acts when tapped; MenuItem runs its action in Navigate.
 */
namespace Jalvifen.Utils
{
    public interface ITypedMenuItem
    {
        void Navigate();
    }
}
