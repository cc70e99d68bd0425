/*
 * Declares the asynchronous receipt detail lookups on top of the generic IRepository; Query and
 * QueryAll take the same filter model, while QueryDGAsync and QueryReciptDetailAsync take a plain
 * sku string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.ReceiptDetail.Models;

namespace SysaTro.Module.Wms.Domain.ReceiptDetail
{
    /// <summary>
    /// 入库单明细仓储
    /// </summary>
    public interface IReceiptDetailRepository : IRepository<ReceiptDetailEntity>
    {
        Task<IList<ReceiptDetailEntity>> Query(ReceiptDetailQueryModel model);

        Task<IList<ReceiptDetailEntity>> QueryAll(ReceiptDetailQueryModel model);

        Task<IList<PalletCombinationModel>> QueryDGAsync(string sku);

        Task<IList<ReceiptDetailEntity>> QueryReciptDetailAsync(string sku);
    }
}
