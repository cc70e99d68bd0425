/*
 * Describes one stocktake order with its source order, type and status, an InventoryLocId and an
 * Lpn, plus Ex-prefixed display names and StockTakeTypeDesc.
 */
namespace SysaTro.Module.Wms.Domain.Stocktake
{
    /// <summary>
    /// 盘点单
    /// </summary>
    public class StocktakeEntity
    {
        public int Id { get; set; }

        public int WhseId { get; set; }

        public int AreaId { get; set; }

        public string SourceOrder { get; set; }

        public string StockTakeKey { get; set; }

        public string StockTakeType { get; set; }

        /// <summary>
        /// StockTakeStatus is a plain int, with no enum constraining its values.
        /// </summary>
        public int StockTakeStatus { get; set; }

        public int InventoryLocId { get; set; }

        public string Lpn { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }

        public string StockTakeTypeDesc { get; set; }

        public string ExAreaName { get; set; }

        public string ExWhsName { get; set; }

        public string ExLocationCode { get; set; }
    }
}
