/*
 * Extends the generic repository for palletize orders with Query and a child check by long id;
 * unlike most repositories here it has no QueryAll.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Palletize.Models;

namespace SysaTro.Module.Wms.Domain.Palletize
{
    /// <summary>
    /// 组盘单仓储
    /// </summary>
    public interface IPalletizeRepository : IRepository<PalletizeEntity>
    {
        Task<IList<PalletizeEntity>> Query(PalletizeQueryModel model);

        Task<bool> ExistsChild(long id);
    }
}
