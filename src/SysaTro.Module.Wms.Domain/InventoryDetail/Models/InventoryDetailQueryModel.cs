/*
 * Filter model for inventory detail queries, extending QueryModel with the entity's lot, Sku, Ctn,
 * Barcode, Sn and enabled fields.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.InventoryDetail.Models
{
    /// <summary>
    /// 库存明细查询模型
    /// </summary>
    public class InventoryDetailQueryModel : QueryModel
    {
        public string InventoryLot { get; set; }

        public string Sku { get; set; }

        public string Ctn { get; set; }

        public string Barcode { get; set; }

        public string Sn { get; set; }

        public EnumEnabled? Enabled { get; set; }
    }
}
