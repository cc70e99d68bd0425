/*
 * Filter model for inventory hold queries, adding the entity's lot, hold key, OnHold and Lpn
 * fields to QueryModel.
 */
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.InventoryHold.Models
{
    /// <summary>
    /// 库存冻结查询模型
    /// </summary>
    public class InventoryHoldQueryModel : QueryModel
    {
        public string InventoryLot { get; set; }

        public string InventoryHoldkey { get; set; }

        public int? OnHold { get; set; }

        public string Lpn { get; set; }
    }
}
