/*
 * Extends the generic repository for barcode rows with two list queries, Query and QueryAll, that
 * both take the same BarcodeInfoQueryModel filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.BarcodeInfo.Models;

namespace SysaTro.Module.Wms.Domain.BarcodeInfo
{
    /// <summary>
    /// 条码信息仓储
    /// </summary>
    public interface IBarcodeInfoRepository : IRepository<BarcodeInfoEntity>
    {
        Task<IList<BarcodeInfoEntity>> Query(BarcodeInfoQueryModel model);

        Task<IList<BarcodeInfoEntity>> QueryAll(BarcodeInfoQueryModel model);
    }
}
