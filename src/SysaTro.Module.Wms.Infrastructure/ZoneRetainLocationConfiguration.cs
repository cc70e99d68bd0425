/*
 * Plain settable data pairing warehouse, area and zone ids with a retained location quantity.
 */
namespace SysaTro.Module.Wms.Infrastructure
{
    public class ZoneRetainLocationConfiguration
    {
        public int WhseId { get; set; }
        public int AreaId { get; set; }
        public int ZoneId { get; set; }
        public int RetainLocationQty { get; set; }
    }
}
