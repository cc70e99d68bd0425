/*
 * Filters special storage by flag text, a nullable int AllowConsolidation and a nullable
 * EnumEnabled; it has no AreaId filter, although the entity carries one.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.SpecialStorage.Models
{
    /// <summary>
    /// 特殊存储查询模型
    /// </summary>
    public class SpecialStorageQueryModel : QueryModel
    {
        public string SpecialFlag { get; set; }

        public int? AllowConsolidation { get; set; }

        public EnumEnabled? Enabled { get; set; }
    }
}
