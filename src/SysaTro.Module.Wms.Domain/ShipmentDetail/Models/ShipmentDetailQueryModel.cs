/*
 * Narrows shipment detail searches by a nullable ParentId, by ShipmentKey, or both, since the two
 * fields are independent.
 */
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.ShipmentDetail.Models
{
    /// <summary>
    /// 出库单明细查询条件
    /// </summary>
    public class ShipmentDetailQueryModel : QueryModel
    {
        public int? ParentId { get; set; }

        public string ShipmentKey { get; set; }
    }
}
