using System.Collections.Generic;

namespace Jalvifen.Helpers.Extensions
{
    /// <summary>
    /// Property values of a model keyed by property name.
    /// </summary>
    public class ObservableDictionary : Dictionary<string, object>
    {
    }
}
