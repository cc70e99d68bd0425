/*
 * Describes one zone record within an area, with code, name, type, alias, location category,
 * location size and lane, plus AreaName and WhsName as display text beside AreaId.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.Zone
{
    /// <summary>
    /// 储区
    /// </summary>
    public class ZoneEntity
    {
        public int Id { get; set; }

        public int AreaId { get; set; }

        public string ZoneCode { get; set; }

        public string ZoneName { get; set; }

        public string ZoneType { get; set; }

        public string ZoneAlias { get; set; }

        public string LocationCategory { get; set; }

        public string LocationSize { get; set; }

        public string Lane { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }

        public string AreaName { get; set; }

        public string WhsName { get; set; }
    }
}
