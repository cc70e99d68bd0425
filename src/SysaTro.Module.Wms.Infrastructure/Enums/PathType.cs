/*
 * Path kinds (transfer, inbound, outbound), whose Description texts GetDescription returns for
 * display.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Infrastructure
{
    /// <summary>
    /// 路径类型
    /// </summary>
    public enum PathType
    {
        [Description("调拨")]
        Transfer= 0,
        [Description("入库")]
        InBound= 1,
        [Description("出库")]
        OutBound= 2

    }
}
