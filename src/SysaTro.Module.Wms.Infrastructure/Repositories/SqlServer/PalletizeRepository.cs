/*
 * Reads palletize records through the shared repository base: a filtered, paged listing that
 * carries each creator's account name, and a check for linked logistics tasks. Query adds one
 * filter per non-null model field, then paginates and passes the total count back through the
 * model.
 */
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.LogisticsTask;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using System.Collections.Generic;
using SysaTro.Module.Wms.Domain.Palletize;
using SysaTro.Module.Wms.Domain.Palletize.Models;
using SysaTro.Lib.Data.Query;
using System;
using System.Linq;
using SysaTro.Lib.Data.Abstractions.SqlQueryable;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer {

    public class PalletizeRepository : RepositoryAbstract<PalletizeEntity>, IPalletizeRepository
    {
        public PalletizeRepository(IDbContext context) : base(context)
        {
        }

        public async Task<IList<PalletizeEntity>> Query(PalletizeQueryModel model) {
            // Paging is taken from the model up front, because PaginationAsync fills its
            // TotalCount, which is copied back at the end.
            var paging = model.Paging();
            var query = Db.Find(true);

            query.WhereNotNull(model.Id, m => m.Id == model.Id);
            query.WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date);
            // The end bound is exclusive at the next midnight, so an EndDate at 15:00 still admits
            // every record from that whole day.
            query.WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date);
            query.WhereNotNull(model.ReceiptKey, m => m.ReceiptKey == model.ReceiptKey);
            query.WhereNotNull(model.PalletizeKey, m => m.PalletizeKey == model.PalletizeKey);
            query.WhereNotNull(model.Lpn, m => m.Lpn == model.Lpn);
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);
            query.WhereNotNull(model.ParentId, m => m.ParentId == model.ParentId);
            query.WhereNotNull(model.QuestFlag, m => m.QuestFlag == model.QuestFlag);
            query.WhereNotNull(model.StorageFlag, m => m.StorageFlag == model.StorageFlag);
            query.WhereNotNull(model.CrossFlag, m => m.CrossFlag == model.CrossFlag);
            query.WhereNotNull(model.Lottable03, m => m.Lottable03 == model.Lottable03);
            query.WhereNotNull(model.Lottable04, m => m.Lottable04 == model.Lottable04);
            query.WhereNotNull(model.Executer, m => m.Executer == model.Executer);

            // A left join keeps records whose creator has no matching account; their Creator is
            // then null.
            var result = query.LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id);

            // Newest ids come first only when the caller supplied no ordering of its own.
            if (!paging.OrderBy.Any()) {
                result.OrderByDescending((t1, t2) => t1.Id);
            }

            result.Select((t1, t2) => new {
                t1,
                Creator = t2.Name
            });

            var list = await result.PaginationAsync(paging);

            // Callers read the unpaged total from the model after awaiting, since only the current
            // page is returned.
            model.TotalCount = paging.TotalCount;
            return list;
        }



        /// <summary>
        /// True when this record's ReceiptKey matches the source order of at least one logistics
        /// task in any of the three listed statuses; an unknown id yields no rows.
        /// </summary>
        public Task<bool> ExistsChild(long id) {

            return Db.Find(m => m.Id == id, true)
                .InnerJoin<LogisticsTaskEntity>((x, y) => x.ReceiptKey == y.SourceOrder &&
                  (y.LogisticsStatus == LogisticsTaskStatus.上架待执行 || y.LogisticsStatus == LogisticsTaskStatus.组盘待提交 || y.LogisticsStatus == LogisticsTaskStatus.跨仓终点上架)
                 , null, true)
                .ExistsAsync();

        }
    }
}
