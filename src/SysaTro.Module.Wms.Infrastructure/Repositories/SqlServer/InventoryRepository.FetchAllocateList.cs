/*
 * Loads the inventory rows assigned to one allocation station that still have a positive expected
 * quantity. Each row is joined to its location, zone, area and warehouse. Rows are filtered by the
 * location's take-up type and returned with descriptive fields from the joined tables.
 */
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;

using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.EnumCommon;
using SysaTro.Module.Wms.Domain.Inventory;
using SysaTro.Module.Wms.Domain.Inventory.Models;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Zone;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    /// <inheritdoc cref="IInventoryRepository" />
    public partial class InventoryRepository : RepositoryAbstract<InventoryEntity>, IInventoryRepository
    {
        /// <inheritdoc />
        public async Task<IList<InventoryEntity>> FetchAllocateList(InventoryAllocateModel model)
        {
            // A station id of zero or below skips the database query entirely.
            if (model.AllocateStationId > 0)
            {
                var query = Db.Find();
                query.Where(m => m.AllocateStationId == model.AllocateStationId);
                // Rows with no positive expected quantity are left out.
                query.Where(t => t.QtyExpected > 0);
                // Left joins keep each inventory row even when a related location, zone, area or
                // warehouse record does not match.
                var joinQuery = query.LeftJoin<LocationEntity>((t1, t2) => t1.LocId == t2.Id)
                       .LeftJoin<ZoneEntity>((t1, t2, t3) => t1.ZoneId == t3.Id)
                       .LeftJoin<AreaEntity>((t1, t2, t3, t4) => t1.AreaId == t4.Id)
                       .LeftJoin<WarehouseEntity>((t1, t2, t3, t4, t5) => t1.WhseId == t5.Id);
                // AppendAllocate chooses between two take-up-type filters on the joined location;
                // the first also admits Appending locations.
                joinQuery.WhereIf(model.AppendAllocate,
                       (t1, t2, t3, t4, t5) => t2.TakeUpType == TakeUpType.Single || t2.TakeUpType == TakeUpType.Appending,
                       (t1, t2, t3, t4, t5) => t2.TakeUpType == TakeUpType.Single);
                // The sort keys are InsideOrOutside descending, then Lottable02 ascending.
                joinQuery.OrderByDescending((t1, t2, t3, t4, t5) => new { t2.InsideOrOutside })
                       .OrderBy((t1, t2, t3, t4, t5) => new { t1.Lottable02 });
                // Names, codes, lane and category from the joined tables are carried alongside the
                // inventory row under Ex-prefixed names.
                joinQuery.Select((t1, t2, t3, t4, t5) => new
                {
                    t1,
                    ExLocationCategory = t2.LocationCategory,
                    ExInsideOrOutside = t2.InsideOrOutside,
                    Exlane = t2.Lane,
                    ExLocationCode = t2.LocationCode,
                    ExZoneName = t3.ZoneName,
                    ExAreaName = t4.AreaName,
                    ExWhsName = t5.WhsName
                });
                var lists = await joinQuery.ToListAsync();
                return lists;
            }
            // Callers get an empty list, not null, when no station is given.
            return new List<InventoryEntity>();
        }
    }
}
