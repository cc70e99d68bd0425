/*
 * Holds optional filters for stocktake difference rows, mirroring StocktakeDifferenceEntity field
 * for field from StockTakeKey through Lottable10, plus ExLocationCode.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.StocktakeDifference.Models
{
    /// <summary>
    /// 盘点差异查询模型
    /// </summary>
    public class StocktakeDifferenceQueryModel : QueryModel
    {
        public string StockTakeKey { get; set; }

        public int? WhseId { get; set; }

        public int? AreaId { get; set; }

        public int? ZoneId { get; set; }

        public string Sku { get; set; }

        public int? LocId { get; set; }

        public string Lpn { get; set; }

        public string Ctn { get; set; }

        public string Lot { get; set; }

        public EnumEnabled? Enabled { get; set; }

        /// <summary>
        /// The lot attribute filters run from Lottable03 to Lottable10 as strings; neither this
        /// model nor the entity has a Lottable01 or Lottable02.
        /// </summary>
        public string Lottable03 { get; set; }

        public string Lottable04 { get; set; }

        public string Lottable05 { get; set; }

        public string Lottable06 { get; set; }

        public string Lottable07 { get; set; }

        public string Lottable08 { get; set; }

        public string Lottable09 { get; set; }

        public string Lottable10 { get; set; }

        public string ExLocationCode { get; set; }
    }
}
