/*
 * Filter for inventory allocation lookups; unlike the query models it does not extend QueryModel,
 * and its location, lot, QC, hold, order, Sku, Lpn, Ctn and lot attribute fields can each be left
 * unset.
 */
using SysaTro.Module.Wms.Domain.EnumCommon;

namespace SysaTro.Module.Wms.Domain.Inventory.Models
{
    /// <summary>
    /// 库存分配模型
    /// </summary>
    public class InventoryAllocateModel
    {
        public int? WhseId { get; set; }

        public int? AreaId { get; set; }

        public int? ZoneId { get; set; }

        public int? LocId { get; set; }

        public string Lot { get; set; }

        public QcFlag? QcFlag { get; set; }

        public int? HoldFlag { get; set; }

        public string SourceOrder { get; set; }

        public string Sku { get; set; }

        public string Lpn { get; set; }

        public string Ctn { get; set; }

        public string Lottable03 { get; set; }

        public string Lottable04 { get; set; }

        public string Lottable05 { get; set; }

        public string Lottable06 { get; set; }

        public string Lottable07 { get; set; }

        public string Lottable08 { get; set; }

        public string Lottable09 { get; set; }

        public string Lottable10 { get; set; }

        /// <summary>
        /// AppendAllocate and AllocateStationId are non-nullable, so they always carry a value,
        /// false and 0 when not set.
        /// </summary>
        public bool AppendAllocate { get; set; }

        public int AllocateStationId { get; set; }
    }
}
