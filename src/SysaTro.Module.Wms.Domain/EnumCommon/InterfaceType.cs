/*
 * Two interface kinds numbered 1 and 2, so a default value of 0 matches neither.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Domain.EnumCommon
{
    /// <summary>
    /// 接口类型
    /// </summary>
    public enum InterfaceType
    {
        [Description("内部接口")]
        Internal = 1,

        [Description("外部接口")]
        External = 2
    }
}
