/*
 * Holds one shipment detail row with its quantity fields, from OriginalQty through the allocation
 * and pick amounts to ShippedQty, all decimal, so fractional amounts fit and unset ones are 0m.
 */
namespace SysaTro.Module.Wms.Domain.ShipmentDetail
{
    /// <summary>
    /// 出库单明细
    /// </summary>
    public class ShipmentDetailEntity
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string ShipmentKey { get; set; }

        public EnumContainerType ContainerType { get; set; }

        public decimal OriginalQty { get; set; }

        public decimal AdjustedQty { get; set; }

        public decimal QtypreAllocated { get; set; }

        public decimal Qtyallocated { get; set; }

        public decimal QtyPicked { get; set; }

        public decimal ShippedQty { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
