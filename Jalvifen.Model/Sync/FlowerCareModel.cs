/*
 * Flower care text record holding a name, description, benefits, extra information and consumer
 * tips. Each value lives in BaseModel's value store and raises a notification when it changes.
 * Strings that were never set read back as null.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class FlowerCareModel : BaseModel, IModel
    {
        public int Id { get => GetValue<int>(); set => SetValue(value); }
        public string Name { get => GetValue<string>(); set => SetValue(value); }
        public string Description { get => GetValue<string>(); set => SetValue(value); }
        public string Benefits { get => GetValue<string>(); set => SetValue(value); }
        public string ExtraInformation { get => GetValue<string>(); set => SetValue(value); }
        public string ConsumerTips { get => GetValue<string>(); set => SetValue(value); }
    }
}
