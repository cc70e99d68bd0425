/*
 * Holds one storage location row: zone, code, type, category, lane, an InsideOrOutside int, its
 * take-up type, a special flag, a station code and an Lpn.
 */
using SysaTro.Module.Wms.Domain.EnumCommon;

namespace SysaTro.Module.Wms.Domain.Location
{
    /// <summary>
    /// 储位
    /// </summary>
    public class LocationEntity
    {
        public int Id { get; set; }

        public int ZoneId { get; set; }

        public string LocationCode { get; set; }

        public string LocationType { get; set; }

        public string LocationCategory { get; set; }

        public string Lane { get; set; }

        public int InsideOrOutside { get; set; }

        /// <summary>
        /// A new location starts as WholeBin, the enum's 0 value.
        /// </summary>
        public TakeUpType TakeUpType { get; set; }

        public string SpecialFlag { get; set; }

        public string StationCode { get; set; }

        public string Lpn { get; set; }
    }
}
