/*
 * Adds only a nullable ParentId to QueryModel, the field that each ReceiptDetailEntity carries.
 */
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.ReceiptDetail.Models
{
    /// <summary>
    /// 入库单明细查询条件
    /// </summary>
    public class ReceiptDetailQueryModel : QueryModel
    {
        public int? ParentId { get; set; }
    }
}
