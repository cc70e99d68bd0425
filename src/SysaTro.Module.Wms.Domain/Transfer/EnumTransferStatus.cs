/*
 * Gives each transfer state an explicit number from 0 to 6, so moving members around keeps their
 * underlying ints.
 */
namespace SysaTro.Module.Wms.Domain.Transfer
{
    /// <summary>
    /// 调拨单状态
    /// </summary>
    public enum EnumTransferStatus
    {
        Created = 0,
        WaitPicking = 1,
        Picking = 2,
        Picked = 3,
        Submitted = 4,
        Finished = 5,
        Closed = 6
    }
}
