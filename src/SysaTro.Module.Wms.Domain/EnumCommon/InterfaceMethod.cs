/*
 * Four HTTP verbs numbered from 1, so a default value of 0 matches no member; each Description
 * holds the verb in capitals.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Domain.EnumCommon
{
    /// <summary>
    /// 接口调用方式
    /// </summary>
    public enum InterfaceMethod
    {
        [Description("GET")]
        Get = 1,

        [Description("POST")]
        Post = 2,

        [Description("PUT")]
        Put = 3,

        [Description("DELETE")]
        Delete = 4
    }
}
