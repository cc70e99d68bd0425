/*
 * Holds one inventory detail row: an InventoryLot string, Sku, Ctn, Barcode, Sn, enabled state,
 * creator id and creator name.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.InventoryDetail
{
    /// <summary>
    /// 库存明细
    /// </summary>
    public class InventoryDetailEntity
    {
        public int Id { get; set; }

        public string InventoryLot { get; set; }

        public string Sku { get; set; }

        public string Ctn { get; set; }

        public string Barcode { get; set; }

        public string Sn { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
