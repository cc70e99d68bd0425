/*
 * Extends the generic repository for palletize detail rows with Query and QueryAll, both taking
 * the same PalletizeDetailQueryModel filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.PalletizeDetail.Models;

namespace SysaTro.Module.Wms.Domain.PalletizeDetail
{
    /// <summary>
    /// 组盘单明细仓储
    /// </summary>
    public interface IPalletizeDetailRepository : IRepository<PalletizeDetailEntity>
    {
        Task<IList<PalletizeDetailEntity>> Query(PalletizeDetailQueryModel model);

        Task<IList<PalletizeDetailEntity>> QueryAll(PalletizeDetailQueryModel model);
    }
}
