/*
 * Extends the generic repository for picking detail rows with Query and QueryAll, both taking the
 * same PickingDetailQueryModel filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.PickingDetail.Models;

namespace SysaTro.Module.Wms.Domain.PickingDetail
{
    /// <summary>
    /// 拣货任务明细仓储
    /// </summary>
    public interface IPickingDetailRepository : IRepository<PickingDetailEntity>
    {
        Task<IList<PickingDetailEntity>> Query(PickingDetailQueryModel model);

        Task<IList<PickingDetailEntity>> QueryAll(PickingDetailQueryModel model);
    }
}
