/*
 * Two-value enable flag whose Description texts repeat the member names.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Domain
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum EcEnabled
    {
        [Description("禁用")]
        禁用 = 0,

        [Description("启用")]
        启用 = 1
    }
}
