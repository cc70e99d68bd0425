/*
 * Reads warehouse receipts from SQL Server for listing, export, palletizing and lookup. Most
 * queries start from Db.Find(true) and add filters from a ReceiptQueryModel through WhereNotNull.
 * Several queries left-join the creator account, the area and the ReceiptType dictionary item,
 * then project their names next to the receipt columns. Query and PalletizeTaskList write the row
 * count back into the model's TotalCount. QueryAll writes the count into ExportCount instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Wms.Domain.Receipt;
using System.Linq.Expressions;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.ReceiptDetail;
using SysaTro.Module.Wms.Domain.Receipt.Models;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Module.Common.Domain.DictItem;
using SysaTro.Module.Wms.Domain.LogisticsTask;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    /// <summary>
    /// Gets its database context through the base class; each method builds its query from the Db
    /// it exposes.
    /// </summary>
    public class ReceiptRepository : RepositoryAbstract<ReceiptEntity>, IReceiptRepository
    {
        public ReceiptRepository(IDbContext context) : base(context)
        {
        }

        #region 基础方法

        /// <summary>
        /// Returns either one page or the whole filtered list, depending on model.IsPaging.
        /// </summary>
        public async Task<IList<ReceiptEntity>> Query(ReceiptQueryModel model)
        {
            var paging = model.Paging();
            // Left joins keep a receipt even when its creator, area or dictionary row is missing.
            // The dictionary join matches only items in group "Wms" with dict code "ReceiptType"
            // whose Value equals the receipt type.
            var query = Db.Find(true)
                          .WhereNotNull(model.Id, m => m.Id == model.Id)
                          .WhereNotNull(model.ReceiptKey, m => m.ReceiptKey == model.ReceiptKey)
                          .WhereNotNull(model.ExternReceiptKey, m => m.ExternReceiptKey.Contains(model.ExternReceiptKey))
                          .WhereNotNull(model.ReceiptType, m => m.ReceiptType == model.ReceiptType)
                          .WhereNotNull(model.ReceiptStatus, m => m.ReceiptStatus == model.ReceiptStatus)
                          .WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled)
                          .WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId)
                          .WhereNotNull(model.StorerKey, m => m.StorerKey == model.StorerKey)
                          .WhereNotNull(model.SupplierCode, m => m.SupplierCode == model.SupplierCode)
                          .WhereNotNull(model.PlaceOfLoading, m => m.PlaceOfLoading == model.PlaceOfLoading)
                          .WhereNotNull(model.QcType, m => m.QcType == model.QcType)
                          .WhereNotNull(model.Mo, m => m.Mo == model.Mo)
                          .WhereNotNull(model.Po, m => m.Po == model.Po)
                          .WhereNotNull(model.Executer, m => m.Executer == model.Executer)
                          .WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date)
                          .WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date)
                          .LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id)
                          .LeftJoin<AreaEntity>((t1, t2, t3) => t1.AreaId == t3.Id)
                          .LeftJoin<DictItemEntity>((t1, t2, t3, t4) => t1.ReceiptType == t4.Value && t4.GroupCode == "Wms" && t4.DictCode == "ReceiptType")
                          ;
            // When IsFinished is true, the filter keeps Finished, Closed and Canceled receipts.
            // When it is false or null, the else branch runs and passes model.IsFinished to
            // WhereNotNull, with the filter for Unreceived, Received and Received_Discrepancies.
            if (model.IsFinished == true)
            {
                query.WhereNotNull(model.IsFinished, (t1, t2, t3, t4) => t1.ReceiptStatus == ReceiptStatus.Finished || t1.ReceiptStatus == ReceiptStatus.Closed || t1.ReceiptStatus == ReceiptStatus.Canceled);
            }
            else
            {
                query.WhereNotNull(model.IsFinished, (t1, t2, t3, t4) => t1.ReceiptStatus == ReceiptStatus.Unreceived || t1.ReceiptStatus == ReceiptStatus.Received || t1.ReceiptStatus == ReceiptStatus.Received_Discrepancies);
            }
            // When HideSystem is true, receipts whose MakerName is "System" are dropped.
            if (model.HideSystem == true)
            {
                query.WhereNotNull(model.HideSystem, (t1, t2, t3, t4) => t1.MakerName != "System");
            }
            // When the caller gives no sort order, the newest Id comes first.
            if (!paging.OrderBy.Any())
            {
                query.OrderByDescending((t1, t2, t3, t4) => t1.Id);
            }
            // Flattens the joined account name, area name and dictionary name into Creator,
            // AreaName and ReceiptTypeDesc on each returned receipt.
            query.Select((t1, t2, t3, t4) => new
            {
                t1,
                Creator = t2.Name,
                AreaName = t3.AreaName,
                ReceiptTypeDesc = t4.Name,
            });
            // For the date range, StartDate is truncated to midnight and the bound is inclusive.
            // EndDate becomes midnight of the following day and the bound is exclusive. So an
            // EndDate at 15:30 still admits records from the rest of that day.
            var data = model.IsPaging ? await query.PaginationAsync(paging) : await query.ToListAsync();
            // A paged query takes its total from the pager. Otherwise the total equals the number
            // of rows returned.
            model.TotalCount = model.IsPaging ? paging.TotalCount : data.Count;
            return data;
        }

        /// <summary>
        /// Export query that honours only ReceiptKey among the model filters and always sorts by Id
        /// descending.
        /// </summary>
        public async Task<IList<ReceiptEntity>> QueryAll(ReceiptQueryModel model)
        {
            var query = Db.Find(true)
                          .WhereNotNull(model.ReceiptKey, m => m.ReceiptKey == model.ReceiptKey)
                          .LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id)
                          .LeftJoin<AreaEntity>((t1, t2, t3) => t1.AreaId == t3.Id)
                          .LeftJoin<DictItemEntity>((t1, t2, t3, t4) => t1.ReceiptType == t4.Value && t4.GroupCode == "Wms" && t4.DictCode == "ReceiptType");
            query.OrderByDescending((t1, t2, t3, t4) => t1.Id);
            query.Select((t1, t2, t3, t4) => new
            {
                t1,
                Creator = t2.Name,
                AreaName = t3.AreaName,
                ReceiptTypeDesc = t4.Name,
            });
            // The count runs before any rows are fetched. When the model reports the export limit
            // is exceeded, an empty list comes back instead of the data.
            model.ExportCount = await query.CountAsync();
            if (model.IsOutOfExportCountLimit)
            {
                return new List<ReceiptEntity>();
            }
            return await query.ToListAsync();
        }

        /// <summary>
        /// 托盘化任务
        /// </summary>
        public async Task<IList<ReceiptEntity>> PalletizeTaskList(ReceiptQueryModel model)
        {
            // The paging is fixed to page 1 with 1000 rows. When more rows match, TotalCount can
            // be larger than the number of rows returned.
            var paging = new Paging(1, 1000);
            // Only receipts with a status lower than Finished are kept. Joining receipt details
            // yields one row per detail line.
            var query = Db.Find(true)
                           .WhereNotNull(model.ReceiptKey, m => m.ReceiptKey == model.ReceiptKey).WhereNotNull(model.Po, m => m.Po == model.Po).WhereNotNull(model.ExternReceiptKey, m => m.ExternReceiptKey.Contains(model.ExternReceiptKey))
                           .Where(m => m.ReceiptStatus < ReceiptStatus.Finished)
                           .LeftJoin<ReceiptDetailEntity>((t1, t2) => t1.ReceiptKey == t2.ReceiptKey)
                           .LeftJoin<AreaEntity>((t1, t2, t3) => t1.AreaId == t3.Id);
            if (!paging.OrderBy.Any())
            {
                query.OrderByDescending((t1, t2, t3) => t1.Id);
            }
            // The Ctn and Sku filters act on the detail table, with Sku matched by substring. The
            // detail's Id, StorerKey, Remarks and Enabled are projected under separate names next
            // to the receipt columns.
            query.WhereNotNull(model.Ctn, (t1, t2, t3) => t2.Ctn == model.Ctn)
                 .WhereNotNull(model.Sku, (t1, t2, t3) => t2.Sku.Contains(model.Sku))
                 .Select((t1, t2, t3) => new
                 {
                     t2,
                     t3,
                     t1,
                     DetailId = t2.Id,
                     DetaliStorerKey = t2.StorerKey,
                     DetailRemarks = t2.Remarks,
                     DetailEnabled = t2.Enabled,
                     AreaName = t3.AreaName
                 });
            var data = await query.PaginationAsync(paging);
            model.TotalCount = paging.TotalCount;
            return data;
        }
        #endregion


        #region 特定Repository方法
        public ReceiptEntity QueryByKey(string key)
        {
            // The detail join can produce several rows per receipt, and First returns only the
            // first of them.
            return Db.Find(true).LeftJoin<ReceiptDetailEntity>((t1, t2) => t1.ReceiptKey == t2.ReceiptKey).WhereNotNull(key, (t1, t2) => t1.ReceiptKey == key).Select((t1, t2) => new { t2, t1 }).First();
        }

        /// <summary>
        /// 根据入库仓单状态获取仓单
        /// </summary>
        public async Task<IList<ReceiptEntity>> QueryByReceiptStatus(int status)
        {
            // The enum status is cast to int so it can be compared with the integer argument.
            var query = Db.Find(d => (int)d.ReceiptStatus == status, true);
            var data = await query.ToListAsync();
            return data;
        }

        /// <summary>
        /// 是否存在子单
        /// </summary>
        public Task<bool> ExistsChild(long id)
        {
            // Returns true when the receipt with this id has a logistics task whose SourceOrder
            // equals its ReceiptKey and whose status is Unfinished, Waiting_For_Execution or
            // Executing.
            return Db.Find(m => m.Id == id, true)
                .InnerJoin<LogisticsTaskEntity>((x, y) => x.ReceiptKey == y.SourceOrder
                && (y.LogisticsStatus == LogisticsTaskStatus.Unfinished || y.LogisticsStatus == LogisticsTaskStatus.Waiting_For_Execution
                || y.LogisticsStatus == LogisticsTaskStatus.Executing))
                .ExistsAsync();
        }
        #endregion
    }
}
