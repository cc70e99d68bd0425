/*
 * Query model that adds a WhsCode text and a nullable EnumEnabled, null when unset, to the paging
 * and sorting members of QueryModel.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Warehouse.Models
{
    /// <summary>
    /// 仓库查询模型
    /// </summary>
    public class WarehouseQueryModel : QueryModel
    {
        public string WhsCode { get; set; }

        public EnumEnabled? Enabled { get; set; }
    }
}
