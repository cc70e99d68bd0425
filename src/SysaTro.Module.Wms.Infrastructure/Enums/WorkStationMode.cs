/*
 * Work station modes (inbound, outbound, mixed), which Convert2TaskHouseMarks turns into lists of
 * integer marks.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Infrastructure
{
    /// <summary>
    /// 作业站模式
    /// </summary>
    public enum WorkStationMode
    {
        [Description("入库")]
        InBound = 0,
        [Description("出库")]
        OutBound = 1,
        [Description("混合")]
        Mixed = 2
    }
}
