/*
 * Reads zone records through the data context, left-joining each zone to its creator account, its
 * area and that area's warehouse so that results also carry the creator name, area name and
 * warehouse name. Query returns one page and writes the total back onto the model, QueryAll
 * returns every match for export unless the match count exceeds the model's export limit, and
 * ExistsChild reports whether any location points at a zone. Both query methods therefore change
 * the model they are given, so callers read counts from it after the call.
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Zone;
using SysaTro.Module.Wms.Domain.Zone.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class ZoneRepository : RepositoryAbstract<ZoneEntity>, IZoneRepository
    {
        public ZoneRepository(IDbContext context) : base(context)
        {
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model">条件模型</param>
        public async Task<IList<ZoneEntity>> Query(ZoneQueryModel model)
        {
            // The paging object is built from the model first because both the default ordering
            // check and the later total count are read from it.
            var paging = model.Paging();
            var query = Db.Find()
                .WhereNotNull(model.Id, m => m.Id == model.Id)
                .WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId)
                .WhereNotNull(model.ZoneCode, m => m.ZoneCode.Contains(model.ZoneCode) || m.ZoneName.Contains(model.ZoneCode))
                .WhereNotNull(model.ZoneType, m => m.ZoneType == model.ZoneType)
                .WhereNotNull(model.ZoneAlias, m => m.ZoneAlias == model.ZoneAlias)
                .WhereNotNull(model.LocationCategory, m => m.LocationCategory == model.LocationCategory)
                .WhereNotNull(model.LocationSize, m => m.LocationSize == model.LocationSize)
                .WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled)
                .WhereNotNull(model.Lane, m => m.Lane == model.Lane)
                .LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id)
                .LeftJoin<AreaEntity>((t1, t2, t3) => t1.AreaId == t3.Id)
                .LeftJoin<WarehouseEntity>((t1, t2, t3, t4) => t3.WhseId == t4.Id);
            // Descending id is applied only when the caller supplied no ordering, so newest zones
            // come first by default.
            if (!paging.OrderBy.Any())
            {
                query.OrderByDescending((t1, t2, t3, t4) => t1.Id);
            }
            query.Select((t1, t2, t3, t4) => new
            {
                t1,
                Creator = t2.Name,
                t3.AreaName,
                t4.WhsName
            });
            var list = await query.PaginationAsync(paging);
            // TotalCount is only filled by PaginationAsync, so this copy must follow the await.
            model.TotalCount = paging.TotalCount;
            return list;
        }

        /// <summary>
        /// 查询全部(用于导出)
        /// </summary>
        /// <param name="model">条件模型</param>
        public async Task<IList<ZoneEntity>> QueryAll(ZoneQueryModel model)
        {
            var query = Db.Find()
                .WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId)
                .WhereNotNull(model.ZoneCode, m => m.ZoneCode.Contains(model.ZoneCode) || m.ZoneName.Contains(model.ZoneCode))
                .WhereNotNull(model.ZoneType, m => m.ZoneType == model.ZoneType)
                .WhereNotNull(model.ZoneAlias, m => m.ZoneAlias == model.ZoneAlias)
                .WhereNotNull(model.LocationCategory, m => m.LocationCategory == model.LocationCategory)
                .WhereNotNull(model.LocationSize, m => m.LocationSize == model.LocationSize)
                .WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled)
                .WhereNotNull(model.Lane, m => m.Lane == model.Lane)
                .LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id)
                .LeftJoin<AreaEntity>((t1, t2, t3) => t1.AreaId == t3.Id)
                .LeftJoin<WarehouseEntity>((t1, t2, t3, t4) => t3.WhseId == t4.Id);
            query.OrderByDescending((t1, t2, t3, t4) => t1.Id);
            query.Select((t1, t2, t3, t4) => new
            {
                t1,
                Creator = t2.Name,
                t3.AreaName,
                t4.WhsName
            });

            // The count is stored on the model before the limit property is read, so an oversized
            // export returns an empty list without loading any rows.
            model.ExportCount = await query.CountAsync();
            if (model.IsOutOfExportCountLimit)
                return new List<ZoneEntity>();

            var list = await query.ToListAsync();
            return list;
        }

        public Task<bool> ExistsChild(int id)
        {
            // The inner join keeps the zone only when some location has its ZoneId, so this is
            // true when at least one location belongs to the zone.
            return Db.Find(m => m.Id == id)
                .InnerJoin<LocationEntity>((x, y) => x.Id == y.ZoneId)
                .ExistsAsync();
        }
    }
}
