/*
 * Holds one facility row: code, type and status, the warehouse, area, zone, lane and location it
 * sits at, a user id, loading and discharge modes, Ip, enabled state, creator, and names of its
 * zone, area and warehouse plus a station code.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.Facility
{
    /// <summary>
    /// 站点资料
    /// </summary>
    public class FacilityEntity
    {
        public int Id { get; set; }

        public string FacilityCode { get; set; }

        public string FacilityType { get; set; }

        /// <summary>
        /// FacilityStatus, LoadingMode and DischargeMode are bare ints with no enum naming their
        /// values.
        /// </summary>
        public int FacilityStatus { get; set; }

        public int WhseId { get; set; }

        public int AreaId { get; set; }

        public int ZoneId { get; set; }

        public string Lane { get; set; }

        public int LocationId { get; set; }

        public int UserId { get; set; }

        public int LoadingMode { get; set; }

        public int DischargeMode { get; set; }

        public string Ip { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }

        public string ZoneName { get; set; }

        public string AreaName { get; set; }

        public string WhsName { get; set; }

        public string StationCode { get; set; }
    }
}
