/*
 * Extends the generic repository for receipts with list queries by ReceiptQueryModel, a lookup by
 * key string, a lookup by int status and a child check by long id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Receipt.Models;

namespace SysaTro.Module.Wms.Domain.Receipt
{
    /// <summary>
    /// 入库单仓储
    /// </summary>
    public interface IReceiptRepository : IRepository<ReceiptEntity>
    {
        Task<IList<ReceiptEntity>> Query(ReceiptQueryModel model);

        Task<IList<ReceiptEntity>> QueryAll(ReceiptQueryModel model);

        Task<IList<ReceiptEntity>> PalletizeTaskList(ReceiptQueryModel model);

        /// <summary>
        /// QueryByKey is the one synchronous member here, returning a single entity rather than a
        /// Task.
        /// </summary>
        ReceiptEntity QueryByKey(string key);

        Task<IList<ReceiptEntity>> QueryByReceiptStatus(int status);

        Task<bool> ExistsChild(long id);
    }
}
