/*
 * Filter model for area queries, extending QueryModel with code, type and enabled state.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Area.Models
{
    /// <summary>
    /// 库区查询模型
    /// </summary>
    public class AreaQueryModel : QueryModel
    {
        public string AreaCode { get; set; }

        public string AreaType { get; set; }

        /// <summary>
        /// Nullable, unlike the entity's Enabled, so a model can leave it unset.
        /// </summary>
        public EnumEnabled? Enabled { get; set; }
    }
}
