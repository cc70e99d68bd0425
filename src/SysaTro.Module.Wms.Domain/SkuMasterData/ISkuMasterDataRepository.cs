/*
 * Declares SKU master data lookups over the generic IRepository; Query and QueryAll share one
 * filter model, QuerySpecial takes no arguments, and ExistsChild takes a long id while the
 * entity's Id is an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.SkuMasterData.Models;

namespace SysaTro.Module.Wms.Domain.SkuMasterData
{
    /// <summary>
    /// SKU主数据仓储
    /// </summary>
    public interface ISkuMasterDataRepository : IRepository<SkuMasterDataEntity>
    {
        Task<IList<SkuMasterDataEntity>> Query(SkuMasterDataQueryModel model);

        Task<IList<SkuMasterDataEntity>> QueryAll(SkuMasterDataQueryModel model);

        Task<IList<SkuMasterDataEntity>> QuerySpecial();

        Task<bool> ExistsChild(long id);
    }
}
