/*
 * Filter model for palletize detail queries, adding ParentId and PalletizeKey to QueryModel.
 */
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.PalletizeDetail.Models
{
    /// <summary>
    /// 组盘单明细查询条件
    /// </summary>
    public class PalletizeDetailQueryModel : QueryModel
    {
        public int? ParentId { get; set; }

        public string PalletizeKey { get; set; }
    }
}
