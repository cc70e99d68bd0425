/*
 * Repository contract for TransmitLogEntity: it extends IRepository with two asynchronous list
 * lookups, Query and QueryAll, each taking a TransmitLogQueryModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.TransmitLog.Models;

namespace SysaTro.Module.Wms.Domain.TransmitLog
{
    /// <summary>
    /// 传出日志仓储
    /// </summary>
    public interface ITransmitLogRepository : IRepository<TransmitLogEntity>
    {
        Task<IList<TransmitLogEntity>> Query(TransmitLogQueryModel model);

        Task<IList<TransmitLogEntity>> QueryAll(TransmitLogQueryModel model);
    }
}
