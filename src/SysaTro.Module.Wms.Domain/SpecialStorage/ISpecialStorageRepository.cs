/*
 * Declares special storage lookups over the generic IRepository; unlike the SKU and shipment
 * repositories, ExistsChild here takes an int id, matching SpecialStorageEntity.Id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.SpecialStorage.Models;

namespace SysaTro.Module.Wms.Domain.SpecialStorage
{
    /// <summary>
    /// 特殊存储仓储
    /// </summary>
    public interface ISpecialStorageRepository : IRepository<SpecialStorageEntity>
    {
        Task<IList<SpecialStorageEntity>> Query(SpecialStorageQueryModel model);

        Task<IList<SpecialStorageEntity>> QuerySpecial();

        Task<bool> ExistsChild(int id);
    }
}
