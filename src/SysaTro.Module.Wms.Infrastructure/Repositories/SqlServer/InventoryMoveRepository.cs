/*
 * Reads inventory move records left-joined to the account that created each one, carrying the
 * creator's name. Query returns one page and writes the total back to the model, while QueryAll
 * counts the whole set first and loads it only when the model's export limit allows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.InventoryMove;
using SysaTro.Module.Wms.Domain.InventoryMove.Models;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class InventoryMoveRepository : RepositoryAbstract<InventoryMoveEntity>, IInventoryMoveRepository
    {
        public InventoryMoveRepository(IDbContext context) : base(context)
        {
        }

        public async Task<IList<InventoryMoveEntity>> Query(InventoryMoveQueryModel model)
        {
            var paging = model.Paging();
            var query = Db.Find();
            var queryable = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);

            // Newest-first by Id is only a fallback, so it never overrides an ordering the caller
            // supplied.
            if (!paging.OrderBy.Any())
            {
                queryable.OrderByDescending((b, c) => b.Id);
            }

            queryable.Select((x, y) => new
                    {x, Creator = y.Name});

            var entities = await queryable.PaginationAsync(paging);

            // The total is read from the paging object after PaginationAsync runs and copied onto
            // the model for the caller.
            model.TotalCount = paging.TotalCount;

            return entities;
        }

        public async Task<IList<InventoryMoveEntity>> QueryAll(InventoryMoveQueryModel model)
        {
            var query = Db.Find();
            var queryable = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);

            queryable.OrderByDescending((b, c) => b.Id);

            queryable.Select((x, y) => new
                    {x, Creator = y.Name});

            // Counting before loading lets an oversized export return an empty list instead of
            // loading every row.
            model.ExportCount = await queryable.CountAsync();

            if (model.IsOutOfExportCountLimit)
            {
                return new List<InventoryMoveEntity>();
            }

            var entities = await queryable.ToListAsync();

            return entities;
        }

    }
}
