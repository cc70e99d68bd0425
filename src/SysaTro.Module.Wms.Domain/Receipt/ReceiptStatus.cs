/*
 * Lists the receipt states with explicit numbers 0 to 5, so reordering the members keeps each
 * name's underlying int.
 */
namespace SysaTro.Module.Wms.Domain.Receipt
{
    /// <summary>
    /// 入库单状态
    /// </summary>
    public enum ReceiptStatus
    {
        Unreceived = 0,
        Received = 1,
        Received_Discrepancies = 2,
        Finished = 3,
        Closed = 4,
        Canceled = 5
    }
}
