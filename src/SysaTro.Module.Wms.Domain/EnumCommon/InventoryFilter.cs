/*
 * Inventory filter choice; ALL is 0, so a non-nullable field of this type left at its default
 * means ALL.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Domain.EnumCommon
{
    /// <summary>
    /// 库存筛选
    /// </summary>
    public enum InventoryFilter
    {
        [Description("全部")]
        ALL = 0,

        [Description("入库(有采购单)")]
        INBOUND = 1,

        [Description("生产订单")]
        MO = 2
    }
}
