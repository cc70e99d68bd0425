/*
 * Holds optional stocktake filters; StockTakeStatus is a plain nullable int, and ExLocationCode
 * filters on the field of the same name in StocktakeEntity.
 */
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Stocktake.Models
{
    /// <summary>
    /// 盘点单查询模型
    /// </summary>
    public class StocktakeQueryModel : QueryModel
    {
        public int? AreaId { get; set; }

        public string SourceOrder { get; set; }

        public string StockTakeKey { get; set; }

        public string StockTakeType { get; set; }

        public int? StockTakeStatus { get; set; }

        public string ExLocationCode { get; set; }
    }
}
