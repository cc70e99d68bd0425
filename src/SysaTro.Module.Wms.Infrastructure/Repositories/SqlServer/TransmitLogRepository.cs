/*
 * Repository that reads transmit log records for queries and exports, filtering by the fields set
 * on a TransmitLogQueryModel and attaching each record's creator name from the account table. Both
 * query methods left-join accounts on CreatedBy and write result counts back onto the model they
 * receive. For export runs, a count is taken first, and an empty list is returned when the model
 * reports the export limit is exceeded.
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Wms.Domain.TransmitLog;
using SysaTro.Module.Wms.Domain.TransmitLog.Models;
using SysaTro.Module.Cms.Domain.Account;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class TransmitLogRepository : RepositoryAbstract<TransmitLogEntity>, ITransmitLogRepository
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="context"></param>
        public TransmitLogRepository(IDbContext context) : base(context)
        {
        }

        #region 自定义方法

        /// <summary>
        /// Builds the filter chain from the model, then returns either the full export set or one
        /// page, storing the count on the model.
        /// </summary>
        public async Task<IList<TransmitLogEntity>> Query(TransmitLogQueryModel model)
        {
            //排序
            Paging paging = model.Paging();
            var query = Db.Find();
            query.WhereNotNull(model.Id, m => m.Id == model.Id);
            query.WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId);
            // Truncates StartDate to midnight so the whole start day is included.
            query.WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date);
            // Uses an exclusive bound at the midnight after EndDate, so a 15:30 EndDate still
            // matches records up to the end of that day.
            query.WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date);
            query.WhereNotNull(model.TableName, m => m.TableName == model.TableName);
            query.WhereNotNull(model.EventName, m => m.EventName.Contains(model.EventName));
            query.WhereNotNull(model.TransmitLogId, m => m.TransmitLogId == model.TransmitLogId);
            query.WhereNotNull(model.TransmitLogKey, m => m.TransmitLogKey.Contains(model.TransmitLogKey));
            query.WhereNotNull(model.TransmitFlag01, m => m.TransmitFlag01 == model.TransmitFlag01);
            query.WhereNotNull(model.TransmitFlag02, m => m.TransmitFlag02 == model.TransmitFlag02);
            query.WhereNotNull(model.TransmitFlag03, m => m.TransmitFlag03 == model.TransmitFlag03);
            // A single Udf value matches if it appears in any of Udf1, Udf2 or Udf3.
            query.WhereNotNull(model.Udf, m => m.Udf1.Contains(model.Udf) || m.Udf2.Contains(model.Udf) || m.Udf3.Contains(model.Udf));
            query.WhereNotNull(model.SyncFlag, m => m.SyncFlag == model.SyncFlag);

            // A left join keeps log rows even when no account matches CreatedBy.
            var joinQuery = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            // Newest-first by Id is applied only when the caller gave no sort order.
            if (!paging.OrderBy.Any())
            {
                joinQuery.OrderByDescending((x, y) => x.Id);
            }
            joinQuery.Select((x, y) => new
            {
                x,
                Creator = y.Name
            });
            if (model.IsExport && model.Export.Mode == ExportMode.AllExcel)
            {
                // The count runs on the unjoined filtered query, before any rows are fetched.
                model.ExportCount = await query.CountAsync();
                if (model.IsOutOfExportCountLimit)
                {
                    return new List<TransmitLogEntity>();
                }
                var results = await joinQuery.ToListAsync();
                return results;
            }
            var list = await joinQuery.PaginationAsync(paging);
            // PaginationAsync fills paging.TotalCount, so it is read only after the call.
            model.TotalCount = paging.TotalCount;
            return list;
        }

        /// <summary>
        /// Filters by TransmitLogId alone, sorts newest first and always applies the export limit
        /// check.
        /// </summary>
        public async Task<IList<TransmitLogEntity>> QueryAll(TransmitLogQueryModel model)
        {
            var query = Db.Find();
            query.WhereNotNull(model.TransmitLogId, m => m.TransmitLogId == model.TransmitLogId);
            var joinQuery = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            joinQuery.OrderByDescending((x, y) => x.Id);
            joinQuery.Select((x, y) => new
            {
                x,
                Creator = y.Name
            });
            model.ExportCount = await joinQuery.CountAsync();
            if (model.IsOutOfExportCountLimit)
            {
                return new List<TransmitLogEntity>();
            }
            var results = await joinQuery.ToListAsync();
            return results;
        }

        #endregion
    }
}
