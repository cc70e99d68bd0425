/*
 * Reads storage areas for listing and export and checks whether an area still has zones under it.
 * The paged and full queries apply the same three filters from the query model. Both left-join the
 * creator's account and the warehouse, so an area with no matching account or warehouse is still
 * returned, and both project the creator name and warehouse name beside the area's own columns.
 * Results and counts are written back onto the model passed in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Area.Models;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Zone;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    /// <summary>
    /// 库区仓储实现
    /// </summary>
    public class AreaRepository : RepositoryAbstract<AreaEntity>, IAreaRepository
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AreaRepository"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public AreaRepository(IDbContext context) : base(context)
        {
        }

        /// <inheritdoc />
        public async Task<IList<AreaEntity>> Query(AreaQueryModel model)
        {
            var paging = model.Paging();
            var query = Db.Find(true);
            // The single AreaCode value is matched as a substring against either the code or the
            // name, so one search box covers both fields.
            query.WhereNotNull(model.AreaCode, m => m.AreaCode.Contains(model.AreaCode) || m.AreaName.Contains(model.AreaCode));
            query.WhereNotNull(model.AreaType, m => m.AreaType == model.AreaType);
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);

            var joinQuery = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id)
                .LeftJoin<WarehouseEntity>((t1, t2, t3) => t1.WhseId == t3.Id);
            // The newest-first order by Id is added only when the paging request carries no
            // ordering of its own.
            if (!paging.OrderBy.Any())
            {
                joinQuery.OrderByDescending((t1, t2, t3) => t1.Id);
            }

            joinQuery.Select((t1, t2, t3) => new
            {
                t1,
                Creator = t2.Name,
                WhsName = t3.WhsName,
            });
            var list = await joinQuery.PaginationAsync(paging);
            // The total is read from the paging object, which gets it from PaginationAsync, so
            // this copy must come after the await.
            model.TotalCount = paging.TotalCount;
            return list;
        }

        /// <inheritdoc />
        public async Task<IList<AreaEntity>> QueryAll(AreaQueryModel model)
        {
            var query = Db.Find(true);
            query.WhereNotNull(model.AreaCode, m => m.AreaCode.Contains(model.AreaCode) || m.AreaName.Contains(model.AreaCode));
            query.WhereNotNull(model.AreaType, m => m.AreaType == model.AreaType);
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);

            var joinQuery = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id)
                .LeftJoin<WarehouseEntity>((t1, t2, t3) => t1.WhseId == t3.Id);
            joinQuery.OrderByDescending((t1, t2, t3) => t1.Id);

            joinQuery.Select((t1, t2, t3) => new
            {
                t1,
                Creator = t2.Name,
                WhsName = t3.WhsName,
            });

            // The count query runs first so that an export over the limit returns an empty list
            // without loading any rows; callers read ExportCount to learn why.
            model.ExportCount = await joinQuery.CountAsync();
            if (model.IsOutOfExportCountLimit) return new List<AreaEntity>();
            var list = await joinQuery.ToListAsync();

            return list;
        }

        /// <inheritdoc />
        public Task<bool> ExistsChild(int id)
        {
            // True when at least one zone's AreaId refers to this area.
            return Db.Find(m => m.Id == id, true).InnerJoin<ZoneEntity>((x, y) => x.Id == y.AreaId, default, true).ExistsAsync();
        }
    }
}
