/*
 * Extends the generic repository for inventory rows with two lookups driven by an
 * InventoryAllocateModel and one driven by an InventoryQueryModel, and declares no Query or
 * QueryAll.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Inventory.Models;

namespace SysaTro.Module.Wms.Domain.Inventory
{
    /// <summary>
    /// 库存仓储
    /// </summary>
    public interface IInventoryRepository : IRepository<InventoryEntity>
    {
        Task<IList<InventoryEntity>> SelectPageListByAllocateAsync(InventoryAllocateModel model);

        Task<IList<InventoryEntity>> FetchAllocateList(InventoryAllocateModel model);

        Task<IList<InventoryEntity>> GetInventoryAsync(InventoryQueryModel model);
    }
}
