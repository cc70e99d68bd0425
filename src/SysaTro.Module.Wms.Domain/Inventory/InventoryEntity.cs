/*
 * Holds one inventory row: warehouse, area, zone and location ids, storer, Sku and lot fields,
 * QcFlag and HoldFlag, order references, Lpn and Ctn, lot attributes, Udf fields, decimal
 * quantities, an allocating station id, and Ex-prefixed location, zone, area and warehouse
 * details.
 */
using System;
using SysaTro.Module.Wms.Domain.EnumCommon;

namespace SysaTro.Module.Wms.Domain.Inventory
{
    /// <summary>
    /// 库存
    /// </summary>
    public class InventoryEntity
    {
        public int Id { get; set; }

        public int WhseId { get; set; }

        public int AreaId { get; set; }

        public int ZoneId { get; set; }

        public int LocId { get; set; }

        public string StorerKey { get; set; }

        public string Sku { get; set; }

        public string SkuName { get; set; }

        public string Lot { get; set; }

        public string ReceiptLot { get; set; }

        /// <summary>
        /// A new entity holds QcFlag.All, the enum's 0 value.
        /// </summary>
        public QcFlag QcFlag { get; set; }

        /// <summary>
        /// HoldFlag is a bare int with no enum naming its values.
        /// </summary>
        public int HoldFlag { get; set; }

        public string SourceOrder { get; set; }

        public string Po { get; set; }

        public string Mo { get; set; }

        public string Lpn { get; set; }

        public string Ctn { get; set; }

        /// <summary>
        /// Lottable02 is the only date among the lot attributes and may be null; Lottable03 to
        /// Lottable10 are strings, and there is no Lottable01.
        /// </summary>
        public DateTime? Lottable02 { get; set; }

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

        /// <summary>
        /// All seven quantity fields are decimal, so fractional amounts are stored exactly rather
        /// than rounded as binary floating point would.
        /// </summary>
        public decimal Qty { get; set; }

        public decimal QtyExpected { get; set; }

        public decimal QtyAllocated { get; set; }

        public decimal QtyPicked { get; set; }

        public decimal QtyTransfer { get; set; }

        public decimal PendingMoveIn { get; set; }

        public decimal ArchiveQty { get; set; }

        public int AllocateStationId { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }

        public string ExLocationCategory { get; set; }

        /// <summary>
        /// An int, like LocationEntity.InsideOrOutside.
        /// </summary>
        public int ExInsideOrOutside { get; set; }

        public string Exlane { get; set; }

        public string ExLocationCode { get; set; }

        public string LocationType { get; set; }

        public string ExZoneName { get; set; }

        public string ExAreaName { get; set; }

        public string ExWhsName { get; set; }
    }
}
