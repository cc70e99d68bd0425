/*
 * Reads palletize detail rows through IDbContext, left-joining each row to its creating account so
 * the creator's name comes back with the row. Query returns one page of a parent's details and
 * writes the total back to the model. QueryAll returns all matching rows for export: it stores the
 * count on the model first, and returns an empty list when the model reports that the limit is
 * exceeded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Wms.Domain.PalletizeDetail;
using SysaTro.Module.Wms.Domain.PalletizeDetail.Models;
using SysaTro.Module.Cms.Domain.Account;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class PalletizeDetailRepository : RepositoryAbstract<PalletizeDetailEntity>, IPalletizeDetailRepository
    {
        public PalletizeDetailRepository(IDbContext context) : base(context)
        {
        }

            public async Task<IList<PalletizeDetailEntity>> Query(PalletizeDetailQueryModel model)
            {
                var paging = model.Paging();
                // The left join keeps details whose CreatedBy matches no account; for those rows,
                // Creator has no value.
                var sqlquery = Db.Find(m => m.ParentId == model.ParentId)
                    .LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id)
                    ;

                // Sorting newest-first by Id is a fallback, used only when the paging request
                // carries no sort order of its own.
                if (!paging.OrderBy.Any())
                {
                    sqlquery.OrderByDescending((x, y) => x.Id);
                }

                sqlquery.Select((x, y ) => new {
                    x,
                    Creator = y.Name
                });

                var list = await sqlquery.PaginationAsync(paging);
                // PaginationAsync fills TotalCount, so it is read back only after the await.
                model.TotalCount = paging.TotalCount;
                return list;
            }

            public async Task<IList<PalletizeDetailEntity>> QueryAll(PalletizeDetailQueryModel model)
            {
                var query = Db.Find();
                query.WhereNotNull(model.PalletizeKey,m => m.PalletizeKey == model.PalletizeKey);
                query.WhereNotNull(model.ParentId,m => m.ParentId == model.ParentId);

                var sqlquery = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
                sqlquery.OrderByDescending((x, y) => x.Id);

                sqlquery.Select((x, y) => new {
                    x,
                    Creator = y.Name
                });

                // Counting before fetching lets an oversized export be refused without loading its
                // rows.
                model.ExportCount = await sqlquery.CountAsync();

                if(model.IsOutOfExportCountLimit)
                {
                    return new List<PalletizeDetailEntity>();
                }

                var list = await sqlquery.ToListAsync();
                return list;

            }
    }
}
