/*
 * Quality-check states 0 to 4; the same enum types InventoryEntity.QcFlag and the inventory filter
 * models, and its 0 value is All.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Domain.EnumCommon
{
    /// <summary>
    /// 质检标识
    /// </summary>
    public enum QcFlag
    {
        [Description("全部")]
        All = 0,

        [Description("待检")]
        Pending = 1,

        [Description("合格")]
        Qualified = 2,

        [Description("不合格")]
        Unqualified = 3,

        [Description("关闭")]
        Close = 4
    }
}
