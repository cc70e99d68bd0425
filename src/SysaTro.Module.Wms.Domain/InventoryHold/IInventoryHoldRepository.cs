/*
 * Extends the generic repository for inventory hold rows with Query and QueryAll, both taking the
 * same InventoryHoldQueryModel filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.InventoryHold.Models;

namespace SysaTro.Module.Wms.Domain.InventoryHold
{
    /// <summary>
    /// 库存冻结仓储
    /// </summary>
    public interface IInventoryHoldRepository : IRepository<InventoryHoldEntity>
    {
        Task<IList<InventoryHoldEntity>> Query(InventoryHoldQueryModel model);

        Task<IList<InventoryHoldEntity>> QueryAll(InventoryHoldQueryModel model);
    }
}
