/*
 * Plain data class with four settable properties, the integers Id, ParentId and CreatedBy and the
 * string Creator, and no behavior of its own.
 */
namespace SysaTro.Module.Wms.Domain.TransferDetail
{
    /// <summary>
    /// 调拨单明细
    /// </summary>
    public class TransferDetailEntity
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
