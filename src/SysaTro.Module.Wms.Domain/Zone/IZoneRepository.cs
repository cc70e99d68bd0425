/*
 * Repository contract for ZoneEntity: Query and QueryAll take a ZoneQueryModel and return lists,
 * and ExistsChild answers a bool for an entity id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Zone.Models;

namespace SysaTro.Module.Wms.Domain.Zone
{
    /// <summary>
    /// 储区仓储
    /// </summary>
    public interface IZoneRepository : IRepository<ZoneEntity>
    {
        Task<IList<ZoneEntity>> Query(ZoneQueryModel model);

        Task<IList<ZoneEntity>> QueryAll(ZoneQueryModel model);

        Task<bool> ExistsChild(int id);
    }
}
