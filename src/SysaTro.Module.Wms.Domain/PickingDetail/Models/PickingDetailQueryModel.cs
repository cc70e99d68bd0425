/*
 * Filter model for picking detail queries, adding ParentId and PickingKey to QueryModel.
 */
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.PickingDetail.Models
{
    /// <summary>
    /// 拣货任务明细查询条件
    /// </summary>
    public class PickingDetailQueryModel : QueryModel
    {
        public int? ParentId { get; set; }

        public string PickingKey { get; set; }
    }
}
