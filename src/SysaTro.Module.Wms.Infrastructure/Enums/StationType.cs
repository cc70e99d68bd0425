/*
 * Kinds of place a path can be given by: station, station group or storage location, with values
 * 0, 1 and 2.
 */
using System.ComponentModel;

namespace SysaTro.Module.Wms.Infrastructure
{
    /// <summary>
    /// 站点类型,提供路径时使用
    /// </summary>
    public enum StationType
    {
        [Description("站点")]
        Station = 0,
        [Description("站点组")]
        StationGroup
        ,
        [Description("储位")]
        Location
    }
}
