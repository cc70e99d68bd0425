/*
 * Filter model for inventory queries, extending QueryModel with nullable or string counterparts of
 * many InventoryEntity columns plus a few fields of its own.
 */
using System;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Wms.Domain.EnumCommon;

namespace SysaTro.Module.Wms.Domain.Inventory.Models
{
    /// <summary>
    /// 库存查询模型
    /// </summary>
    public class InventoryQueryModel : QueryModel
    {
        public int? Id { get; set; }

        public int? WhseId { get; set; }

        public int? AreaId { get; set; }

        public int? ZoneId { get; set; }

        public int? LocId { get; set; }

        public string StorerKey { get; set; }

        public string Sku { get; set; }

        public string SkuName { get; set; }

        public QcFlag? QcFlag { get; set; }

        public int? HoldFlag { get; set; }

        public string Lpn { get; set; }

        public string Ctn { get; set; }

        public string SourceOrder { get; set; }

        public string Lot { get; set; }

        public string ReceiptLot { get; set; }

        public string Po { get; set; }

        public string Mo { get; set; }

        /// <summary>
        /// StartPalletizeDate and EndPalletizeDate have no matching entity column; the entity's
        /// only date is Lottable02, and no field here holds a Lottable02 value.
        /// </summary>
        public DateTime? StartPalletizeDate { get; set; }

        public DateTime? EndPalletizeDate { get; set; }

        public string Lottable03 { get; set; }

        public string Lottable04 { get; set; }

        public string Lottable05 { get; set; }

        public string Lottable06 { get; set; }

        public string Lottable07 { get; set; }

        public string Lottable08 { get; set; }

        public string Lottable09 { get; set; }

        public string Lottable10 { get; set; }

        public string Udf01 { get; set; }

        public string Udf02 { get; set; }

        public string Udf03 { get; set; }

        public string Exlane { get; set; }

        public string LocationType { get; set; }

        public string ExLocationCode { get; set; }

        /// <summary>
        /// A nullable bool, so it has three states, unset, true or false; the entity stores no
        /// available quantity of its own.
        /// </summary>
        public bool? AvailableQtyMorethanZero { get; set; }

        /// <summary>
        /// Nullable even though the enum's ALL is 0, so unset and ALL stay two different values.
        /// </summary>
        public InventoryFilter? InventoryFilter { get; set; }
    }
}
