/*
 * Adds only a nullable ParentId to QueryModel for narrowing transfer detail searches.
 */
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.TransferDetail.Models
{
    /// <summary>
    /// 调拨单明细查询条件
    /// </summary>
    public class TransferDetailQueryModel : QueryModel
    {
        public int? ParentId { get; set; }
    }
}
