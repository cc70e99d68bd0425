/*
 * Reads warehouse records: a paged list, a full list for export, and a check for areas under a
 * warehouse. Both lists match one text term against code or name, filter by enabled state, and
 * left-join accounts to carry the creator's name. Counts go back to the caller on the query model.
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Wms.Domain;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Warehouse.Models;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Lib.Data.Abstractions.SqlQueryable;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class WarehouseRepository : RepositoryAbstract<WarehouseEntity>, IWarehouseRepository
    {
        public WarehouseRepository(IDbContext context) : base(context)
        {
        }

        public async Task<IList<WarehouseEntity>> Query(WarehouseQueryModel model)
        {
            var pagination = model.Paging();
            var query = Db.Find()
                .WhereNotNull(model.WhsCode, m => m.WhsCode.Contains(model.WhsCode) || m.WhsName.Contains(model.WhsCode))
                .WhereNotNull(model.Enabled, m => m.Enabled == (EcEnabled?)model.Enabled)
                .LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            // Newest-first by Id applies only when the caller gave no sort, so explicit ordering
            // is kept.
            if(!pagination.OrderBy.Any())
                query.OrderByDescending((t1, t2) => t1.Id);
            query.Select((t1, t2) => new {t1, Creator = t2.Name});
            var list = await query.PaginationAsync(pagination);

            // The total is read from the pagination object after the paged fetch and returned
            // through the model.
            model.TotalCount = pagination.TotalCount;
            return list;
        }

        public async Task<IList<WarehouseEntity>> QueryAll(WarehouseQueryModel model)
        {
            var query = Db.Find()
                .WhereNotNull(model.WhsCode, m => m.WhsCode.Contains(model.WhsCode) || m.WhsName.Contains(model.WhsCode))
                .WhereNotNull(model.Enabled, m => m.Enabled == (EcEnabled?)model.Enabled)
                .LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id)
                .OrderByDescending((t1, t2) => t1.Id);
            query.Select((t1, t2) => new {t1, Creator = t2.Name});
            // Counting first lets an oversized export return an empty list without loading rows,
            // while ExportCount still holds the real count.
            model.ExportCount = await query.CountAsync();
            
            if (model.IsOutOfExportCountLimit) return new List<WarehouseEntity>();
        
            var list = await query.ToListAsync();
      
            return list;
        }

        public Task<bool> ExistsChild(int id)
        {
            // The inner join makes this true only if some area's WhseId equals this warehouse's
            // id.
            return Db.Find(m => m.Id == id, true)
                .InnerJoin<AreaEntity>((x, y) => x.Id == y.WhseId)
                .ExistsAsync();
        }
    }
}
