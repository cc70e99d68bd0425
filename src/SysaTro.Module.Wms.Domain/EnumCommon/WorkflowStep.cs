/*
 * Four workflow steps numbered 1 to 4; Inbound and Outbound match the tens digit of the
 * WorkflowTactics values.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Domain.EnumCommon
{
    /// <summary>
    /// 流程步骤
    /// </summary>
    public enum WorkflowStep
    {
        [Description("入库")]
        Inbound = 1,

        [Description("出库")]
        Outbound = 2,

        [Description("盘点")]
        Stocktake = 3,

        [Description("移库")]
        Move = 4
    }
}
