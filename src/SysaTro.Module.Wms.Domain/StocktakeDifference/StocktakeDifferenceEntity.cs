/*
 * Describes one stocktake difference row keyed by StockTakeKey and placed by WhseId, AreaId,
 * ZoneId and LocId. It is identified by Sku, Lpn, Ctn and Lot, carries eight Lottable strings, and
 * ends with Ex-prefixed display text.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.StocktakeDifference
{
    /// <summary>
    /// 盘点差异
    /// </summary>
    public class StocktakeDifferenceEntity
    {
        public int Id { get; set; }

        public string StockTakeKey { get; set; }

        public int WhseId { get; set; }

        public int AreaId { get; set; }

        public int ZoneId { get; set; }

        public int LocId { get; set; }

        public string Sku { get; set; }

        public string Lpn { get; set; }

        public string Ctn { get; set; }

        public string Lot { get; set; }

        public EnumEnabled Enabled { get; set; }

        public string Lottable03 { get; set; }

        public string Lottable04 { get; set; }

        public string Lottable05 { get; set; }

        public string Lottable06 { get; set; }

        public string Lottable07 { get; set; }

        public string Lottable08 { get; set; }

        public string Lottable09 { get; set; }

        public string Lottable10 { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }

        /// <summary>
        /// Apart from ExLocationCode, none of the Ex-prefixed fields has a matching filter in
        /// StocktakeDifferenceQueryModel.
        /// </summary>
        public string Exlane { get; set; }

        public string ExLocationCode { get; set; }

        public string ExZoneName { get; set; }

        public string ExAreaName { get; set; }

        public string ExWhsName { get; set; }
    }
}
