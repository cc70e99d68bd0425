/*
 * Extends the generic repository for picking tasks with Query, QueryAll and PickingTaskList, all
 * three taking a PickingQueryModel, plus a child check by long id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Picking.Models;

namespace SysaTro.Module.Wms.Domain.Picking
{
    /// <summary>
    /// 拣货任务仓储
    /// </summary>
    public interface IPickingRepository : IRepository<PickingEntity>
    {
        Task<IList<PickingEntity>> Query(PickingQueryModel model);

        Task<IList<PickingEntity>> QueryAll(PickingQueryModel model);

        Task<IList<PickingEntity>> PickingTaskList(PickingQueryModel model);

        Task<bool> ExistsChild(long id);
    }
}
