/*
 * Holds optional zone filters on code, type, alias, location category and size, lane and enabled
 * state; ZoneName, AreaName and WhsName from ZoneEntity have no filter here.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Zone.Models
{
    /// <summary>
    /// 储区查询模型
    /// </summary>
    public class ZoneQueryModel : QueryModel
    {
        public int? Id { get; set; }

        public int? AreaId { get; set; }

        public string ZoneCode { get; set; }

        public string ZoneType { get; set; }

        public string ZoneAlias { get; set; }

        public string LocationCategory { get; set; }

        public string LocationSize { get; set; }

        public EnumEnabled? Enabled { get; set; }

        public string Lane { get; set; }
    }
}
