/*
 * Adds two AreaQueryModel-driven list queries and a child check by int id to the generic
 * repository for areas.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Area.Models;

namespace SysaTro.Module.Wms.Domain.Area
{
    /// <summary>
    /// 库区仓储
    /// </summary>
    public interface IAreaRepository : IRepository<AreaEntity>
    {
        /// <summary>
        /// The host reads model.TotalCount after awaiting this.
        /// </summary>
        Task<IList<AreaEntity>> Query(AreaQueryModel model);

        Task<IList<AreaEntity>> QueryAll(AreaQueryModel model);

        Task<bool> ExistsChild(int id);
    }
}
