/*
 * Builds and runs one filtered inventory query and returns the resulting rows. Optional criteria
 * from the query model are applied to inventory rows, then the row is left-joined to its creator
 * account, location, zone, area and warehouse so names and location fields can be filtered on and
 * returned alongside it. The result is either a full list capped by an export limit, a single
 * page, or all matching rows. As side effects it writes ExportCount or TotalCount back onto the
 * model for the caller to read.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Module.Wms.Domain;
using System;
using SysaTro.Lib.Data.Query;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Module.Cms.Domain;
using SysaTro.Module.Cms.Domain.Account;
using System.Data;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.SqlQueryable;
using SysaTro.Module.Wms.Domain.Inventory;
using SysaTro.Module.Wms.Domain.Inventory.Models;
using SysaTro.Module.Wms.Domain.EnumCommon;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.Zone;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Warehouse;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public partial class InventoryRepository : RepositoryAbstract<InventoryEntity>, IInventoryRepository
    {
        public async Task<IList<InventoryEntity>> GetInventoryAsync(InventoryQueryModel model)
        {
            var paging = model.Paging();
            var findQuery = Db.Find(true);
            findQuery.WhereNotNull(model.Id, m => m.Id == model.Id);
            findQuery.WhereNotNull(model.WhseId, m => m.WhseId == model.WhseId);
            findQuery.WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId);
            findQuery.WhereNotNull(model.ZoneId, m => m.ZoneId == model.ZoneId);
            findQuery.WhereNotNull(model.LocId, m => m.LocId == model.LocId);
            findQuery.WhereNotNull(model.StorerKey, m => m.StorerKey == model.StorerKey);
            findQuery.WhereNotNull(model.Sku, m => m.Sku.Contains(model.Sku));
            findQuery.WhereNotNull(model.SkuName, m => m.SkuName.Contains(model.SkuName));
            // When QcFlag equals Close, no QC filter is added at all, so rows with any QC flag are
            // returned.
            if (model.QcFlag != QcFlag.Close)
            {
                findQuery.WhereNotNull(model.QcFlag, m => m.QcFlag == model.QcFlag);
            }
            findQuery.WhereNotNull(model.HoldFlag, m => m.HoldFlag == model.HoldFlag);
            findQuery.WhereNotNull(model.Lpn, m => m.Lpn.Contains(model.Lpn));
            findQuery.WhereNotNull(model.Ctn, m => m.Ctn == model.Ctn);
            findQuery.WhereNotNull(model.SourceOrder, m => m.SourceOrder == model.SourceOrder);
            findQuery.WhereNotNull(model.Lot, m => m.Lot == model.Lot);
            findQuery.WhereNotNull(model.ReceiptLot, m => m.ReceiptLot == model.ReceiptLot);
            findQuery.WhereNotNull(model.Po, m => m.Po == model.Po);
            findQuery.WhereNotNull(model.Mo, m => m.Mo == model.Mo);
            // Start is cut to midnight and used inclusively, so the whole start day matches
            // whatever time the caller sent.
            findQuery.WhereNotNull(model.StartPalletizeDate, m => m.Lottable02 >= model.StartPalletizeDate.Value.Date);
            // The end bound is exclusive at midnight after the end date, so an end value of 15:30
            // on some day still includes rows from that day's evening.
            findQuery.WhereNotNull(model.EndPalletizeDate, m => m.Lottable02 < model.EndPalletizeDate.Value.AddDays(1).Date);
            findQuery.WhereNotNull(model.Lottable03, m => m.Lottable03 == model.Lottable03);
            findQuery.WhereNotNull(model.Lottable04, m => m.Lottable04 == model.Lottable04);
            findQuery.WhereNotNull(model.Lottable05, m => m.Lottable05 == model.Lottable05);
            findQuery.WhereNotNull(model.Lottable06, m => m.Lottable06 == model.Lottable06);
            findQuery.WhereNotNull(model.Lottable07, m => m.Lottable07 == model.Lottable07);
            findQuery.WhereNotNull(model.Lottable08, m => m.Lottable08 == model.Lottable08);
            findQuery.WhereNotNull(model.Lottable09, m => m.Lottable09 == model.Lottable09);
            findQuery.WhereNotNull(model.Lottable10, m => m.Lottable10 == model.Lottable10);
            findQuery.WhereNotNull(model.Udf01, m => m.Udf01 == model.Udf01);
            findQuery.WhereNotNull(model.Udf02, m => m.Udf02 == model.Udf02);
            findQuery.WhereNotNull(model.Udf03, m => m.Udf03 == model.Udf03);

            // Left joins keep inventory rows that lack a matching account, location, zone, area or
            // warehouse; their joined columns come back null. Join order fixes the lambda
            // positions: t2 account, t3 location, t4 zone, t5 area, t6 warehouse.
            var query = findQuery
                .LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id)
                .LeftJoin<LocationEntity>((t1, t2, t3) => t1.LocId == t3.Id)
                .LeftJoin<ZoneEntity>((t1, t2, t3, t4) => t1.ZoneId == t4.Id)
                .LeftJoin<AreaEntity>((t1, t2, t3, t4, t5) => t1.AreaId == t5.Id)
                .LeftJoin<WarehouseEntity>((t1, t2, t3, t4, t5,t6) => t1.WhseId == t6.Id);
            // These filters target the joined location (t3), so they can only be added after the
            // joins exist.
            query.WhereNotNull(model.Exlane, (t1, t2, t3, t4, t5,t6) => t3.Lane == model.Exlane);
            query.WhereNotNull(model.LocationType, (t1, t2, t3, t4, t5,t6) => t3.LocationType == model.LocationType);
            query.WhereNotNull(model.ExLocationCode, (t1, t2, t3, t4, t5,t6) => t3.LocationCode == model.ExLocationCode);
            // Applied only when the flag is explicitly true; null or false adds nothing.
            if (model.AvailableQtyMorethanZero == true)
            {
                // Available quantity is Qty minus all reserved or pending amounts: Qty 10,
                // expected 0, allocated 3, picked 2, others 0 gives 5, so the row stays.
                query.WhereNotNull(model.AvailableQtyMorethanZero, (t1, t2, t3, t4, t5,t6) => (t1.Qty - t1.QtyExpected - t1.QtyAllocated - t1.QtyPicked - t1.QtyTransfer-t1.PendingMoveIn-t1.ArchiveQty) > 0);
            }
            // INBOUND keeps only rows with a non-empty Po; any other filter value adds nothing
            // here.
            if (model.InventoryFilter == InventoryFilter.INBOUND)
            {
                query.Where((t1, t2, t3, t4, t5, t6) => t1.Po != "");
            }
            if (model.InventoryFilter == InventoryFilter.MO)
            {
                query.Where((t1, t2, t3, t4, t5, t6) => t1.Mo != "");
            }
            // Newest Id first is the fallback order, used only when the paging request specifies
            // none.
            if (!paging.OrderBy.Any())
            {
                query.OrderByDescending((t1, t2, t3, t4, t5, t6) => t1.Id);
            }
            // Flattens the inventory row together with display names and location fields from the
            // joined tables into the returned rows.
            query.Select((t1, t2, t3,t4,t5,t6) => new
            {
                t1,
                Creator = t2.Name,
                ExLocationCategory = t3.LocationCategory,
                ExInsideOrOutside = t3.InsideOrOutside,
                Exlane = t3.Lane,
                ExLocationCode = t3.LocationCode,
                t3.LocationType,
                ExZoneName = t4.ZoneName,
                ExAreaName = t5.AreaName,
                ExWhsName = t6.WhsName
            });

            // Client-side export skips paging and TotalCount, counting first so an oversized
            // export returns an empty list instead of loading every row.
            if (model.IsExport && model.Export.Mode == ExportMode.Client)
            {
                model.ExportCount = await query.CountAsync();
                if (model.IsOutOfExportCountLimit)
                {
                    return new List<InventoryEntity>();
                }
                var data = await query.ToListAsync();
                return data;
            }

            IList<InventoryEntity> list;
            if (model.IsPaging)
            {
                list = await query.PaginationAsync(paging);
            }
            else
            {
                list = await query.ToListAsync();
            }
            // With paging, TotalCount comes from the paged query's total; otherwise it is just the
            // number of rows returned.
            model.TotalCount = model.IsPaging ? paging.TotalCount : list.Count;
            return list;
        }
    }
}
