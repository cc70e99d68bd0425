/*
 * Builds SQL queries over facility records for a paged search and for a bulk export. Query filters
 * facilities, left-joins the creator account, zone, area, warehouse and location to add display
 * names and station code, then paginates. QueryAll filters a smaller set of fields, counts the
 * matches first and loads every row only when the model allows that count. Both methods write
 * counts back onto the model passed in, so callers read TotalCount or ExportCount from it after
 * awaiting.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Wms.Domain.Facility;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Zone;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Location;
using System.Linq;
using SysaTro.Module.Wms.Domain.Facility.Models;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Abstractions.SqlQueryable;
using System.Linq.Expressions;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    /// <summary>
    ///     <para>
    ///         站点资料 表数据库访问抽象（FacilityEntity）。
    ///     </para>
    /// </summary>
    public class FacilityRepository : RepositoryAbstract<FacilityEntity>, IFacilityRepository
    {
        /// <summary>
        ///     <para>
        ///         使用 <see cref="N:FacilityRepository" /> 构造 站点资料 表数据库访问实例。
        ///     </para>
        /// </summary>
        /// <param name="context">数据访问上下文实例。</param>
        public FacilityRepository(IDbContext context)
            : base(context)
        {
        }

        /// <summary>
        ///     <para>
        ///         条件查询站点资料。
        ///     </para>
        /// </summary>
        /// <param name="model">站点资料查询数据。</param>
        /// <returns>实体集合，或 null。</returns>
        public async Task<IList<FacilityEntity>> Query(FacilityQueryModel model)
        {
            // The paging object is read twice: its ordering is checked before the default sort is
            // applied, and its TotalCount is filled by the pagination call.
            var paging = model.Paging();
            INetSqlQueryable<FacilityEntity> query = Db.Find(true);
            // These filters work on the facility table only; the station code filter waits until
            // after the joins because that column lives on the location table.
            query.WhereNotNull(model.Id, m => m.Id == model.Id);
            query.WhereNotNull(model.FacilityType, m => m.FacilityType == model.FacilityType);
            query.WhereNotNull(model.FacilityCode, m => m.FacilityCode == model.FacilityCode);
            query.WhereNotNull(model.FacilityStatus, m => m.FacilityStatus == model.FacilityStatus);
            query.WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId);
            query.WhereNotNull(model.ZoneId, m => m.ZoneId == model.ZoneId);
            query.WhereNotNull(model.Lane, m => m.Lane == model.Lane);
            query.WhereNotNull(model.UserId, m => m.UserId == model.UserId);
            query.WhereNotNull(model.LoadingMode, m => m.LoadingMode == model.LoadingMode);
            query.WhereNotNull(model.DischargeMode, m => m.DischargeMode == model.DischargeMode);
            query.WhereNotNull(model.Ip, m => m.Ip == model.Ip);
            query.WhereNotNull(model.LocationId, m => m.LocationId == model.LocationId);
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);

            // Join order sets lambda parameter positions: t2 is account, t3 zone, t4 area, t5
            // warehouse, t6 location. Later lambdas depend on these positions, so reordering joins
            // changes what each parameter means.
            var joinQuery = query
                .LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id)
                .LeftJoin<ZoneEntity>((t1, t2, t3) => t1.ZoneId == t3.Id)
                .LeftJoin<AreaEntity>((t1, t2, t3, t4) => t1.AreaId == t4.Id)
                .LeftJoin<WarehouseEntity>((t1, t2, t3, t4, t5) => t1.WhseId == t5.Id)
                .LeftJoin<LocationEntity>((t1, t2, t3, t4, t5, t6) => t1.LocationId == t6.Id);

            // Needs t6, so it can only be added once the location join exists.
            joinQuery.WhereNotNull(model.StationCode, (t1, t2, t3, t4, t5, t6) => t6.StationCode == model.StationCode);

            // Newest id first is the default only when the caller supplied no ordering, so a
            // requested sort is never overridden.
            if (!paging.OrderBy.Any())
            {
                joinQuery.OrderByDescending((t1, t2, t3, t4, t5, t6) => t1.Id);
            }

            // Keeps the whole facility row and adds zone, area, warehouse names, station code and
            // the creator account's Name.
            joinQuery.Select((t1, t2, t3, t4, t5, t6) => new
            {
                t1,
                ZoneName = t3.ZoneName,
                AreaName = t4.AreaName,
                WhsName = t5.WhsName,
                StationCode = t6.StationCode,
                Creator = t2.Name
            });

            IList<FacilityEntity> list = await joinQuery.PaginationAsync(paging);

            // Copies the total match count across all pages back to the model, since the returned
            // list holds one page only.
            model.TotalCount = paging.TotalCount;

            return list;
        }

        /// <summary>
        ///     <para>
        ///         导出站点资料。
        ///     </para>
        /// </summary>
        /// <param name="model">站点资料查询数据。</param>
        /// <returns>实体集合，或 null。</returns>
        public async Task<IList<FacilityEntity>> QueryAll(FacilityQueryModel model)
        {
            // No joins here, so the exported rows carry no zone, area, warehouse, station or
            // creator values, and the station code filter is not applied.
            INetSqlQueryable<FacilityEntity> query = Db.Find(true);
            query.WhereNotNull(model.AreaId, t => t.AreaId == model.AreaId);
            query.WhereNotNull(model.Lane, t => t.Lane == model.Lane);
            query.WhereNotNull(model.FacilityType, t => t.FacilityType == model.FacilityType);
            query.WhereNotNull(model.LocationId, t => t.LocationId == model.LocationId);
            query.WhereNotNull(model.Enabled, t => t.Enabled == model.Enabled);

            query.OrderByDescending(t1 => t1.Id);
            query.Select(t1 => new { t1 });

            IList<FacilityEntity> list = new List<FacilityEntity>();
            // The count is taken before any rows load; when the model reports the limit exceeded,
            // an empty list returns and ExportCount tells the caller why.
            model.ExportCount = await query.CountAsync();

            if (model.IsOutOfExportCountLimit)
            {
                return list;
            }
            // Loads all matching rows without paging.
            list = await query.ToListAsync();

            return list;
        }
    }
}
