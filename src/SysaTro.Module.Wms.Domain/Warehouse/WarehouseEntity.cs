/*
 * Plain data class for a warehouse row: an Id, code and name, an EcEnabled state and two creator
 * fields, with no logic.
 */
namespace SysaTro.Module.Wms.Domain.Warehouse
{
    /// <summary>
    /// 仓库
    /// </summary>
    public class WarehouseEntity
    {
        public int Id { get; set; }

        public string WhsCode { get; set; }

        public string WhsName { get; set; }

        public EcEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
