/*
 * Extends the generic repository for inventory detail rows with Query and QueryAll, both taking
 * the same InventoryDetailQueryModel filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.InventoryDetail.Models;

namespace SysaTro.Module.Wms.Domain.InventoryDetail
{
    /// <summary>
    /// 库存明细仓储
    /// </summary>
    public interface IInventoryDetailRepository : IRepository<InventoryDetailEntity>
    {
        Task<IList<InventoryDetailEntity>> Query(InventoryDetailQueryModel model);

        Task<IList<InventoryDetailEntity>> QueryAll(InventoryDetailQueryModel model);
    }
}
