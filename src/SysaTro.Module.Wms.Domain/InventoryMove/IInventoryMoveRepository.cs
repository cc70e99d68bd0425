/*
 * Extends the generic repository for inventory move rows with Query and QueryAll, both taking the
 * same InventoryMoveQueryModel filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.InventoryMove.Models;

namespace SysaTro.Module.Wms.Domain.InventoryMove
{
    /// <summary>
    /// 库存移动仓储
    /// </summary>
    public interface IInventoryMoveRepository : IRepository<InventoryMoveEntity>
    {
        Task<IList<InventoryMoveEntity>> Query(InventoryMoveQueryModel model);

        Task<IList<InventoryMoveEntity>> QueryAll(InventoryMoveQueryModel model);
    }
}
