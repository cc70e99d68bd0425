/*
 * Repository contract for TransferEntity: it extends IRepository with Query and QueryAll, both
 * taking a TransferQueryModel and asynchronously returning a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Transfer.Models;

namespace SysaTro.Module.Wms.Domain.Transfer
{
    /// <summary>
    /// 调拨单仓储
    /// </summary>
    public interface ITransferRepository : IRepository<TransferEntity>
    {
        Task<IList<TransferEntity>> Query(TransferQueryModel model);

        Task<IList<TransferEntity>> QueryAll(TransferQueryModel model);
    }
}
