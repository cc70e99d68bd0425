/*
 * Shipment order states numbered 0 to 4 in sequence, with 0 the default.
 */
namespace SysaTro.Module.Wms.Domain
{
    /// <summary>
    /// 出库单状态
    /// </summary>
    public enum EnumShipmentStatus
    {
        新建 = 0,
        已确认 = 1,
        已完成 = 2,
        已取消 = 3,
        异常关闭 = 4
    }
}
