/*
 * Describes one homepage entry stored in SQLite: its type id, header, position, optional links to
 * a company, a product and images, and up to four story blocks. All values sit in BaseModel's
 * value store, keyed by property name.
 */
using System;
using SQLite;

namespace Jalvifen.Model.Sync
{
    public class HomepageItemModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id { get => GetValue<int>(); set => SetValue(value); }
        public int HomepageItemTypeId { get => GetValue<int>(); set => SetValue(value); }
        public string HeaderTitle { get => GetValue<string>(); set => SetValue(value); }
        /// <summary>
        /// A plain int, so an entry whose position was never set reads 0.
        /// </summary>
        public int SequenceNumber { get => GetValue<int>(); set => SetValue(value); }
        /// <summary>
        /// Nullable ids read back as null until assigned, so null, not 0, marks a missing company
        /// or product.
        /// </summary>
        public int? CompanyId { get => GetValue<int?>(); set => SetValue(value); }
        public int? ProductId { get => GetValue<int?>(); set => SetValue(value); }
        /// <summary>
        /// Story slots 1 to 4 each repeat the same trio of title, text and optional asset id. A
        /// slot that was never filled reads null for all three.
        /// </summary>
        public string StoryTitle1 { get => GetValue<string>(); set => SetValue(value); }
        public string Story1 { get => GetValue<string>(); set => SetValue(value); }
        public int? StoryAssetId1 { get => GetValue<int?>(); set => SetValue(value); }
        public string StoryTitle2 { get => GetValue<string>(); set => SetValue(value); }
        public string Story2 { get => GetValue<string>(); set => SetValue(value); }
        public int? StoryAssetId2 { get => GetValue<int?>(); set => SetValue(value); }
        public string StoryTitle3 { get => GetValue<string>(); set => SetValue(value); }
        public string Story3 { get => GetValue<string>(); set => SetValue(value); }
        public int? StoryAssetId3 { get => GetValue<int?>(); set => SetValue(value); }
        public string StoryTitle4 { get => GetValue<string>(); set => SetValue(value); }
        public string Story4 { get => GetValue<string>(); set => SetValue(value); }
        public int? StoryAssetId4 { get => GetValue<int?>(); set => SetValue(value); }
        /// <summary>
        /// Holds separate asset ids for the horizontal and vertical images; either one may be null.
        /// </summary>
        public int? HorizontalAssetId { get => GetValue<int?>(); set => SetValue(value); }
        public int? VerticalAssetId { get => GetValue<int?>(); set => SetValue(value); }
        /// <summary>
        /// Nullable, so PublishedOn reads null until a time is assigned.
        /// </summary>
        public DateTime? PublishedOn { get => GetValue<DateTime?>(); set => SetValue(value); }
    }
}
