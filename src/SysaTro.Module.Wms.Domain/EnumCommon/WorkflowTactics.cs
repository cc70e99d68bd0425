/*
 * Step tactics whose values follow a pattern: the tens digit is the WorkflowStep number, 1 for
 * inbound and 2 for outbound, and the units digit counts tactics within that step, as in 11 to 13
 * and 21 to 22.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Domain.EnumCommon
{
    /// <summary>
    /// 步骤策略
    /// </summary>
    public enum WorkflowTactics
    {
        [Description("入库策略：对接会话工作任务")]
        InboundSessionTask = 11,

        [Description("入库策略：上架指引")]
        InboundPutawayGuide = 12,

        [Description("入库策略：指定货道")]
        InboundAssignLane = 13,

        [Description("出库策略：作业订单")]
        OutboundWorkOrder = 21,

        [Description("出库策略：拣货指引")]
        OutboundPickingGuide = 22
    }
}
