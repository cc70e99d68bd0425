/*
 * Returns one page of inventory records that match a query model, along with the names of the
 * linked worker, location, zone, area and warehouse. Inventory rows are left-joined to accounts
 * and to a location chain (location, zone, area, warehouse), then narrowed by each filter the
 * model fills in. The total match count and the checked page index are written back onto the model
 * before the page is read, so the caller gets both the rows and the paging state from one call.
 */
using SysaTro.Lib.Data.Abstractions.SqlQueryable;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Inventory;
using SysaTro.Module.Wms.Domain.Inventory.Models;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Zone;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class InventoryRepository : RepositoryAbstract<InventoryEntity>, IInventoryRepository
    {
        /// <summary>
        /// 分页查询
        /// </summary>
        public async Task<IList<InventoryEntity>> Query(InventoryQueryModel model)
        {
            // Db.Find() starts from the inventory table, and its rows are the i parameter in every
            // lambda below.
            var query = Db.Find();
            // Left joins keep an inventory row even when its worker or any link in the location
            // chain is missing, and those name columns are then null. Zone, area and warehouse are
            // reached only through the location, not from the inventory row itself.
            var sqlQuery = query
                .LeftJoin<AccountEntity>((i, a) => i.WorkerId == a.RefId)
                .LeftJoin<LocationEntity>((i, a, l) => i.LocationId == l.RefId)
                .LeftJoin<ZoneEntity>((i, a, l, z) => l.ZoneId == z.RefId)
                .LeftJoin<AreaEntity>((i, a, l, z, ar) => z.AreaId == ar.RefId)
                .LeftJoin<WarehouseEntity>((i, a, l, z, ar, w) => ar.WarehouseId == w.RefId);

            // Both branches keep only rows whose IsDeleted equals the model flag: true returns
            // deleted records and false returns live ones.
            if (model.IsDeletedStatus)
            {
                sqlQuery.Where((i, a, l, z, ar, w) => true == i.IsDeleted);
            }
            else
            {
                sqlQuery.Where((i, a, l, z, ar, w) => i.IsDeleted == model.IsDeletedStatus);
            }
            // A null or empty id list adds no filter, so it means "any" rather than "none".
            if (model.InventoryIds != null && model.InventoryIds.Count > 0)
            {
                sqlQuery.Where((i, a, l, z, ar, w) => model.InventoryIds.Contains(i.RefId));
            }
            if (!string.IsNullOrEmpty(model.InventoryNo))
            {
                // Name and number filters match a trimmed substring. A value made only of spaces
                // passes the IsNullOrEmpty check and trims to an empty search term.
                sqlQuery.Where((i, a, l, z, ar, w) => i.InventoryNo.Contains(model.InventoryNo.Trim()));
            }
            if (model.WorkerIds != null && model.WorkerIds.Count > 0)
            {
                sqlQuery.Where((i, a, l, z, ar, w) => model.WorkerIds.Contains(i.WorkerId));
            }
            if (model.LocationIds != null && model.LocationIds.Count > 0)
            {
                sqlQuery.Where((i, a, l, z, ar, w) => model.LocationIds.Contains(i.LocationId));
            }
            if (model.ZoneIds != null && model.ZoneIds.Count > 0)
            {
                // Zone filtering reads ZoneId from the joined location, so an inventory row with
                // no matching location is dropped when zone ids are given. The area and warehouse
                // filters below follow the chain in the same way.
                sqlQuery.Where((i, a, l, z, ar, w) => model.ZoneIds.Contains(l.ZoneId));
            }
            if (model.AreaIds != null && model.AreaIds.Count > 0)
            {
                sqlQuery.Where((i, a, l, z, ar, w) => model.AreaIds.Contains(z.AreaId));
            }
            if (model.WarehouseIds != null && model.WarehouseIds.Count > 0)
            {
                sqlQuery.Where((i, a, l, z, ar, w) => model.WarehouseIds.Contains(ar.WarehouseId));
            }
            // Filtering on a joined name drops rows where that join found nothing, since the name
            // is then null.
            if (!string.IsNullOrEmpty(model.WorkerName))
            {
                sqlQuery.Where((i, a, l, z, ar, w) => a.Name.Contains(model.WorkerName.Trim()));
            }
            if (!string.IsNullOrEmpty(model.LocationNo))
            {
                sqlQuery.Where((i, a, l, z, ar, w) => l.LocationNo.Contains(model.LocationNo.Trim()));
            }
            if (!string.IsNullOrEmpty(model.ZoneName))
            {
                sqlQuery.Where((i, a, l, z, ar, w) => z.ZoneName.Contains(model.ZoneName.Trim()));
            }
            if (!string.IsNullOrEmpty(model.AreaName))
            {
                sqlQuery.Where((i, a, l, z, ar, w) => ar.AreaName.Contains(model.AreaName.Trim()));
            }
            if (!string.IsNullOrEmpty(model.WarehouseName))
            {
                sqlQuery.Where((i, a, l, z, ar, w) => w.WarehouseName.Contains(model.WarehouseName.Trim()));
            }

            // The count runs on the filtered query before paging, so ResultCount is the total of
            // all matches, not of this page.
            model.ResultCount = await sqlQuery.CountAsync();
            // CheckPageIndex gets the requested page, the total and the page size, and its result
            // replaces PageIndex before the page query below.
            model.PageIndex = model.CheckPageIndex(model.PageIndex, model.ResultCount, model.PageSize);

            // Rows are ordered by Id descending, so higher Ids come first. Limit then takes
            // PageSize rows after skipping model.Skip.
            return await sqlQuery
                .Select((i, a, l, z, ar, w) => new InventoryEntity
                {
                    Id = i.Id,
                    InventoryNo = i.InventoryNo,
                    WorkerId = i.WorkerId,
                    LocationId = i.LocationId,
                    Qty = i.Qty,

                    WorkerName = a.Name,
                    LocationNo = l.LocationNo,
                    ZoneName = z.ZoneName,
                    AreaName = ar.AreaName,
                    WarehouseName = w.WarehouseName,

                    CreateBy = i.CreateBy,
                    CreateTime = i.CreateTime,
                    UpdateBy = i.UpdateBy,
                    UpdateTime = i.UpdateTime,
                    IsDeleted = i.IsDeleted,

                })
                .OrderByDescending((i, a, l, z, ar, w) => i.Id)
                .Limit(model.Skip, model.PageSize)
                .ToListAsync();
        }
    }
}
