/*
 * Repository contract for WarehouseEntity: two list lookups driven by a WarehouseQueryModel, and
 * ExistsChild, which takes an entity id and asynchronously answers with a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Warehouse.Models;

namespace SysaTro.Module.Wms.Domain.Warehouse
{
    /// <summary>
    /// 仓库仓储
    /// </summary>
    public interface IWarehouseRepository : IRepository<WarehouseEntity>
    {
        Task<IList<WarehouseEntity>> Query(WarehouseQueryModel model);

        Task<IList<WarehouseEntity>> QueryAll(WarehouseQueryModel model);

        Task<bool> ExistsChild(int id);
    }
}
