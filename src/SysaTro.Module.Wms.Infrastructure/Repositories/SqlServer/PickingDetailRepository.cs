/*
 * Reads picking detail rows, each joined to its creator's account name, in two ways: a paged query
 * by parent id and an unpaged export query by picking key. Both write their counts back onto the
 * passed query model for the caller to read after awaiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.PickingDetail;
using SysaTro.Module.Wms.Domain.PickingDetail.Models;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class PickingDetailRepository : RepositoryAbstract<PickingDetailEntity>,
        IPickingDetailRepository
    {
        public PickingDetailRepository(IDbContext context) : base(context)
        {
        }

        public async Task<IList<PickingDetailEntity>> Query(
            PickingDetailQueryModel model)
        {
            var paging = model.Paging();
            var q = Db.Find(m => m.ParentId == model.ParentId).LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            // Descending id is only a fallback, used when the paging carries no sort order of its
            // own.
            if (!paging.OrderBy.Any())
            {
                q.OrderByDescending((x, y) => x.Id);
            }

            q.Select((x, y) => new {x, Creator = y.Name});
            var result = await q.PaginationAsync(paging);
            // TotalCount is copied from paging after PaginationAsync has run.
            model.TotalCount = paging.TotalCount;
            return result;
        }
        
        
        public async Task<IList<PickingDetailEntity>> QueryAll(
            PickingDetailQueryModel model)
        {
            var query = Db.Find(m => m.PickingKey == model.PickingKey).LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            
            query.OrderByDescending((x, y) => x.Id);
            query.Select((x, y) => new {x, Creator = y.Name});
            
            // Counting before fetching lets an export over the limit return an empty list without
            // loading any rows.
            model.ExportCount = await query.CountAsync();
            if (model.IsOutOfExportCountLimit)
                return new List<PickingDetailEntity>();

            return await query.ToListAsync();
        }
    }
}
