namespace Jalvifen.Utils.Converters
{
    /// <summary>
    /// Only user-made lists (not the favourites list, whose name is empty) can be deleted.
    /// </summary>
    public class ContextActionsEnabledConverter : EmptyStringToBoolConverter
    {
    }
}
