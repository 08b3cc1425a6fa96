/*
 * Pairs a ProductModel with an untyped view model, raising PropertyChanged when either one
 * changes.
 */
namespace Jalvifen.Model.Sync
{
    public class ExtendedProductModel : BaseModel
    {
        public ProductModel ProductModel { get => GetValue<ProductModel>(); set => SetValue(value); }
        public object ViewModel { get => GetValue<object>(); set => SetValue(value); }
    }
}
