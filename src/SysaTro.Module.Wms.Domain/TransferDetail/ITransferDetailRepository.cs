/*
 * Repository contract for TransferDetailEntity: it extends IRepository with two asynchronous list
 * lookups, Query and QueryAll, each driven by a TransferDetailQueryModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.TransferDetail.Models;

namespace SysaTro.Module.Wms.Domain.TransferDetail
{
    /// <summary>
    /// 调拨单明细仓储
    /// </summary>
    public interface ITransferDetailRepository : IRepository<TransferDetailEntity>
    {
        Task<IList<TransferDetailEntity>> Query(TransferDetailQueryModel model);

        Task<IList<TransferDetailEntity>> QueryAll(TransferDetailQueryModel model);
    }
}
