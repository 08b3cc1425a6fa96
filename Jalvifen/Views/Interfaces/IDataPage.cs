namespace Jalvifen.Views.Interfaces
{
    /// <summary>
    /// A tab page that loads its data when its tab shows.
    /// </summary>
    public interface IDataPage
    {
        void OnTabAppeared();
    }
}
