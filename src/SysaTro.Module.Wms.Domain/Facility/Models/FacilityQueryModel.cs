/*
 * Filter model for facility queries; each field is a nullable or string counterpart of a
 * FacilityEntity column, so any of them can be left unset.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Facility.Models
{
    /// <summary>
    /// 站点资料查询模型
    /// </summary>
    public class FacilityQueryModel : QueryModel
    {
        public int? Id { get; set; }

        public string FacilityCode { get; set; }

        public string FacilityType { get; set; }

        public int? FacilityStatus { get; set; }

        /// <summary>
        /// This model has no WhseId field of its own; area and zone are its coarsest location
        /// filters.
        /// </summary>
        public int? AreaId { get; set; }

        public int? ZoneId { get; set; }

        public string Lane { get; set; }

        public int? LocationId { get; set; }

        public int? UserId { get; set; }

        public int? LoadingMode { get; set; }

        public int? DischargeMode { get; set; }

        public string Ip { get; set; }

        public EnumEnabled? Enabled { get; set; }

        public string StationCode { get; set; }
    }
}
