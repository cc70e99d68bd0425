/*
 * Reads transfer orders for lists and exports by filtering on the optional fields of a
 * TransferQueryModel and joining the creator account to fill in the creator's name. Query returns
 * one page and also joins the dictionary item that names the transfer type. QueryAll returns every
 * match at once. Both methods write their counts back onto the model they were given, so callers
 * read TotalCount or ExportCount from that same object after the await.
 */
namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using SysaTro.Lib.Data.Abstractions;
    using SysaTro.Lib.Data.Abstractions.Pagination;
    using SysaTro.Lib.Data.Core;
    using SysaTro.Lib.Data.Query;
    using SysaTro.Module.Cms.Domain.Account;
    using SysaTro.Module.Common.Domain.DictItem;
    using SysaTro.Module.Wms.Domain.Transfer;
    using SysaTro.Module.Wms.Domain.Transfer.Models;

    /// <summary>
    /// 调拨单仓储实现
    /// 实现调拨单实体仓储的数据访问方法。
    /// </summary>
    public class TransferRepository : RepositoryAbstract<TransferEntity>, ITransferRepository
    {
        /// <summary>
        /// 初始化 <see cref="TransferRepository"/> 类的新实例。
        /// </summary>
        /// <param name="context">数据库上下文。</param>
        public TransferRepository(IDbContext context)
            : base(context)
        {
        }

        /// <summary>
        /// 查询调拨单列表（分页）。
        /// </summary>
        /// <param name="model">查询参数。</param>
        /// <returns>调拨单列表。</returns>
        public async Task<IList<TransferEntity>> Query(TransferQueryModel model)
        {
            // The Paging object is taken from the model first, because PaginationAsync fills its
            // TotalCount, which is copied back onto the model afterwards.
            Paging paging = model.Paging();
            // Each model field that is set narrows the result. The EndDate bound is exclusive at
            // midnight of the following day, so an EndDate of 15:30 still includes that whole day.
            var query = this.Db.Find(true)
                .WhereNotNull(model.Id, m => m.Id == model.Id)
                .WhereNotNull(model.TransferKey, m => m.TransferKey == model.TransferKey)
                .WhereNotNull(model.TransferStatus, m => m.TransferStatus == model.TransferStatus)
                .WhereNotNull(model.TransferType, m => m.TransferType == model.TransferType)
                .WhereNotNull(model.FromAreaId, m => m.FromAreaId == model.FromAreaId)
                .WhereNotNull(model.ToAreaId, m => m.ToAreaId == model.ToAreaId)
                .WhereNotNull(model.Priority, m => m.Priority == model.Priority)
                .WhereNotNull(model.PlaceOfLoading, m => m.PlaceOfLoading == model.PlaceOfLoading)
                .WhereNotNull(model.PlaceOfDischarge, m => m.PlaceOfDischarge == model.PlaceOfDischarge)
                .WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled)
                .WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date)
                .WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date);

            // Left joins keep transfers that have no matching account or dictionary row. The
            // dictionary row is matched by its Value together with the fixed group and code, so
            // the same value in another dictionary cannot match.
            var joinQuery = query.LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id).LeftJoin<DictItemEntity>((t1, t2, t3) => t1.TransferType == t3.Value && t3.GroupCode == "Wms" && t3.DictCode == "TransferType");

            // GetValueOrDefault turns a null IsFinished into false, so null also takes the else
            // branch, where the null is passed on to WhereNotNull.
            if (model.IsFinished.GetValueOrDefault())
            {
                // In this method, Submitted counts as finished together with Finished and Closed.
                joinQuery.WhereNotNull(model.IsFinished, (t1, t2, t3) => t1.TransferStatus == EnumTransferStatus.Finished || t1.TransferStatus == EnumTransferStatus.Closed || t1.TransferStatus == EnumTransferStatus.Submitted);
            }
            else
            {
                joinQuery.WhereNotNull(model.IsFinished, (t1, t2, t3) => t1.TransferStatus == EnumTransferStatus.Created || t1.TransferStatus == EnumTransferStatus.WaitPicking || t1.TransferStatus == EnumTransferStatus.Picking || t1.TransferStatus == EnumTransferStatus.Picked);
            }

            // The newest orders, by descending Id, come first only when the caller gave no sort
            // order of its own.
            if (!paging.OrderBy.Any())
            {
                joinQuery.OrderByDescending((t1, t2, t3) => t1.Id);
            }

            // The projection carries the transfer's own columns plus the creator name and the
            // type's display name, which come back as TransferEntity items.
            joinQuery.Select((t1, t2, t3) => new
            {
                t1,
                Creator = t2.Name,
                TransferTypeDesc = t3.Name
            });

            IList<TransferEntity> list = await joinQuery.PaginationAsync(paging);

            // This must come after the await, because only then has the paging object received the
            // total.
            model.TotalCount = paging.TotalCount;
            return list;
        }

        /// <summary>
        /// 查询调拨单列表（用于导出，如果大于导出最大数就只返回空）。
        /// </summary>
        /// <param name="model">查询参数。</param>
        /// <returns>调拨单列表。</returns>
        public async Task<IList<TransferEntity>> QueryAll(TransferQueryModel model)
        {
            // These are the same filters as Query. This method has no IsFinished filter and no
            // dictionary join, so the type name is not filled here.
            var query = this.Db.Find(true)
                .WhereNotNull(model.Id, m => m.Id == model.Id)
                .WhereNotNull(model.TransferKey, m => m.TransferKey == model.TransferKey)
                .WhereNotNull(model.TransferStatus, m => m.TransferStatus == model.TransferStatus)
                .WhereNotNull(model.TransferType, m => m.TransferType == model.TransferType)
                .WhereNotNull(model.FromAreaId, m => m.FromAreaId == model.FromAreaId)
                .WhereNotNull(model.ToAreaId, m => m.ToAreaId == model.ToAreaId)
                .WhereNotNull(model.Priority, m => m.Priority == model.Priority)
                .WhereNotNull(model.PlaceOfLoading, m => m.PlaceOfLoading == model.PlaceOfLoading)
                .WhereNotNull(model.PlaceOfDischarge, m => m.PlaceOfDischarge == model.PlaceOfDischarge)
                .WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled)
                .WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date)
                .WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date);

            var joinQuery = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);

            joinQuery.OrderByDescending((x, y) => x.Id);

            joinQuery.Select((x, y) => new
            {
                x,
                Creator = y.Name,
            });

            // The count runs before any rows are loaded, and it is stored on the model even when
            // the limit is exceeded.
            model.ExportCount = await joinQuery.CountAsync();
            if (model.IsOutOfExportCountLimit)
            {
                // An empty list stands for a result that is over the limit; the result is not cut
                // short.
                return new List<TransferEntity>();
            }

            // Without paging, every matching row is loaded.
            IList<TransferEntity> list = await joinQuery.ToListAsync();
            return list;
        }
    }
}
