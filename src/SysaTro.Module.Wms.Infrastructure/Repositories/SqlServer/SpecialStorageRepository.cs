/*
 * Reads special storage records from the database for listing and for dependency checks. Query
 * builds a filtered, joined, paged listing and reports the total row count back through the
 * request model. QuerySpecial returns every record unpaged, and ExistsChild tells whether a
 * record's special flag is used by any location.
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.SpecialStorage;
using SysaTro.Module.Wms.Domain.SpecialStorage.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class SpecialStorageRepository : RepositoryAbstract<SpecialStorageEntity>, ISpecialStorageRepository
    {
        public SpecialStorageRepository(IDbContext context) : base(context)
        {
        }

        public async Task<IList<SpecialStorageEntity>> Query(SpecialStorageQueryModel model)
        {
            // The paging object is filled with the total count by PaginationAsync, which is then
            // copied back onto the model.
            var paging = model.Paging();

            var query = Db.Find(true);
            query.WhereNotNull(model.SpecialFlag, m => m.SpecialFlag == model.SpecialFlag);
            query.WhereNotNull(model.AllowConsolidation, m => m.AllowConsolidation == model.AllowConsolidation);
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);
            // Left joins keep records that have no matching creator account or area.
            var joinQuery = query.LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id).LeftJoin<AreaEntity>((t1, t2, t3) => t1.AreaId == t3.Id);
            // With no caller-supplied sort, records come newest first by Id.
            if (!paging.OrderBy.Any())
            {
                joinQuery.OrderByDescending((t1, t2, t3) => t1.Id);
            }
            // The projection adds the creator's name and area name alongside the record's own
            // columns.
            joinQuery.Select((t1, t2, t3) => new { t1, Creator = t2.Name, t3.AreaName });
            var result = await joinQuery.PaginationAsync(paging);
            model.TotalCount = paging.TotalCount;
            return result;
        }

        public Task<IList<SpecialStorageEntity>> QuerySpecial()
        {
            var query = Db.Find(true);
            return query.ToListAsync();
        }

        public Task<bool> ExistsChild(int id)
        {
            var query = Db.Find(m => m.Id == id, true);
            // Matching is by SpecialFlag, so a location counts as a child whenever it shares the
            // record's flag.
            return query.InnerJoin<LocationEntity>((x, y) => x.SpecialFlag == y.SpecialFlag).ExistsAsync();
        }
    }
}
