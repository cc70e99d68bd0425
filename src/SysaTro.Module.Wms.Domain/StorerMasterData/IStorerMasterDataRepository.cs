/*
 * Repository contract for StorerMasterDataEntity: IRepository plus one Query that takes a
 * StorerMasterDataQueryModel and asynchronously returns a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.StorerMasterData.Models;

namespace SysaTro.Module.Wms.Domain.StorerMasterData
{
    /// <summary>
    /// 货主主数据仓储
    /// </summary>
    public interface IStorerMasterDataRepository : IRepository<StorerMasterDataEntity>
    {
        Task<IList<StorerMasterDataEntity>> Query(StorerMasterDataQueryModel model);
    }
}
