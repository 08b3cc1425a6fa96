namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Describes shared method signature for Sync Models
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// Every synced table model exposes an integer Id.
        /// </summary>
        int Id { get; set; }
    }
}
