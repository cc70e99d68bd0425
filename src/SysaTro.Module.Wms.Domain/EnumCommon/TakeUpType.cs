/*
 * How a storage location is taken up, 0 to 3; WholeBin is 0, so a new LocationEntity starts as
 * WholeBin.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Domain.EnumCommon
{
    /// <summary>
    /// 储位占用类型
    /// </summary>
    public enum TakeUpType
    {
        [Description("整储位")]
        WholeBin = 0,

        [Description("整巷道")]
        WholeLane = 1,

        [Description("单个")]
        Single = 2,

        [Description("追加")]
        Appending = 3
    }
}
