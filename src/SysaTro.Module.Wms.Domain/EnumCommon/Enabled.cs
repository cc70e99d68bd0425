/*
 * Enable flag with No as 0 and Yes as 1, each carrying a Description text.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Domain.EnumCommon
{
    /// <summary>
    /// 是否启用
    /// </summary>
    public enum Enabled
    {
        [Description("禁用")]
        No = 0,

        [Description("启用")]
        Yes = 1
    }
}
