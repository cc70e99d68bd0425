/*
 * Finds inventory rows that still have stock free to allocate, filtered by the fields of an
 * InventoryAllocateModel. One method builds the query in order: filters on the inventory table,
 * joins to location, zone, area and warehouse, then a location rule, sort order and projection,
 * before running it once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;


using SysaTro.Lib.Data.Abstractions.SqlQueryable;


using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Inventory;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Zone;
using SysaTro.Module.Wms.Domain.Inventory.Models;
using SysaTro.Module.Wms.Domain.EnumCommon;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public partial class InventoryRepository : RepositoryAbstract<InventoryEntity>, IInventoryRepository
    {
		#region

		public async Task<IList<InventoryEntity>> SelectPageListByAllocateAsync(InventoryAllocateModel model)
        {
            var select = this.Db.Find(forUpdate: true);
            // Besides the optional matches, a row must have free stock. For example, Qty 10 with
            // QtyAllocated 4 and QtyPicked 3 leaves 3 and is kept, while QtyAllocated 7 leaves 0
            // and drops out.
            select
				.WhereNotNull(model.WhseId, m => m.WhseId == model.WhseId)
				.WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId)
				.WhereNotNull(model.ZoneId, m => m.ZoneId == model.ZoneId)
				.WhereNotNull(model.LocId, m => m.LocId == model.LocId)
				.WhereNotNull(model.Lot, m => m.Lot == model.Lot);

            // QcFlag.All skips the QC filter. A null QcFlag is compared as the enum's default
            // value.
            if (model.QcFlag.GetValueOrDefault() != QcFlag.All)
            {
                select.WhereNotNull(model.QcFlag, m => m.QcFlag == model.QcFlag);
            }

            select
				.WhereNotNull(model.HoldFlag, m => m.HoldFlag == model.HoldFlag)
				.WhereNotNull(model.SourceOrder, m => m.SourceOrder == model.SourceOrder)
				.WhereNotNull(model.Sku, m => m.Sku == model.Sku)
				.WhereNotNull(model.Lpn, m => m.Lpn == model.Lpn)
				.WhereNotNull(model.Ctn, m => m.Ctn == model.Ctn)
				.WhereNotNull(model.Lottable03, m => m.Lottable03 == model.Lottable03)
				.WhereNotNull(model.Lottable04, m => m.Lottable04 == model.Lottable04)
				.WhereNotNull(model.Lottable05, m => m.Lottable05 == model.Lottable05)
				.WhereNotNull(model.Lottable06, m => m.Lottable06 == model.Lottable06)
				.WhereNotNull(model.Lottable07, m => m.Lottable07 == model.Lottable07)
				.WhereNotNull(model.Lottable08, m => m.Lottable08 == model.Lottable08)
				.WhereNotNull(model.Lottable09, m => m.Lottable09 == model.Lottable09)
				.WhereNotNull(model.Lottable10, m => m.Lottable10 == model.Lottable10)
				.Where(t => t.Qty - t.QtyExpected - t.QtyAllocated - t.QtyPicked - t.QtyTransfer - t.PendingMoveIn - t.ArchiveQty > 0);

            // The join order fixes the lambda parameters used below: t1 inventory, t2 location, t3
            // zone, t4 area, t5 warehouse. Left joins keep rows whose referenced record is absent.
            var joinSelect = select
				.LeftJoin<LocationEntity>((t1, t2) => t1.LocId == t2.Id, isNullEnable: true)
				.LeftJoin<ZoneEntity>((t1, t2, t3) => t1.ZoneId == t3.Id, isNullEnable: true)
				.LeftJoin<AreaEntity>((t1, t2, t3, t4) => t1.AreaId == t4.Id, isNullEnable: true)
				.LeftJoin<WarehouseEntity>((t1, t2, t3, t4, t5) => t1.WhseId == t5.Id, isNullEnable: true);

            // The first condition, WholeBin or WholeLane, goes with AppendAllocate; the second
            // allows WholeBin locations only.
            joinSelect
				.WhereIf(model.AppendAllocate, (t1, t2, t3, t4, t5) => t2.TakeUpType == TakeUpType.WholeBin || t2.TakeUpType == TakeUpType.WholeLane, (t1, t2, t3, t4, t5) => t2.TakeUpType == TakeUpType.WholeBin);

            // Sorts by InsideOrOutside descending first. Lottable02 ascending orders rows that tie
            // on it.
            joinSelect
				.OrderByDescending((t1, t2, t3, t4, t5) => new { InsideOrOutside = t2.InsideOrOutside })
				.OrderBy((t1, t2, t3, t4, t5) => new { Lottable02 = t1.Lottable02 });

            // Projects the inventory row with display fields from the joined tables. Those fields
            // can be null when a left join finds no match.
            joinSelect
				.Select((t1, t2, t3, t4, t5) => new { t1 = t1, ExLocationCategory = t2.LocationCategory, ExInsideOrOutside = t2.InsideOrOutside, Exlane = t2.Lane, ExLocationCode = t2.LocationCode, ExZoneName = t3.ZoneName, ExAreaName = t4.AreaName, ExWhsName = t5.WhsName });

            var list = await joinSelect.ToListAsync();

            return list;
        }

		#endregion
    }
}
