/*
 * Keyword row with an Id primary key and a name, raising change notifications through BaseModel.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class KeywordModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public string Name
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
    }
}
