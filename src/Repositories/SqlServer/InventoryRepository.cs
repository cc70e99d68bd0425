/*
 * Reads warehouse inventory rows through the SysaTro data layer. Each query is built by chaining
 * joins, a projection and guarded filters (plus ordering in some methods) on a query object from
 * Db.Find, then run with ToListAsync. Query, QueryAll, AllocateQuery and PreAllocateQuery differ
 * in which location, zone, warehouse, area and I18nEntity text tables they join, and in which
 * InventoryQueryModel or InventoryAllocateModel fields they filter on. MatchAllocate and
 * MatchPreAllocate narrow and sort an already loaded list in memory with LINQ and touch no
 * database. One available-quantity expression (Qty minus expected, allocated, picked, transfer,
 * pending move-in and archived quantities) recurs in Query, QueryAll and MatchAllocate, so
 * changing what counts as available means editing each copy.
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.SqlQueryable;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.Cms.Domain.Resource;
using SysaTro.Module.Common.Domain.EnumCommon;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Container;
using SysaTro.Module.Wms.Domain.EnumCommon;
using SysaTro.Module.Wms.Domain.Inventory;
using SysaTro.Module.Wms.Domain.Inventory.Models;
using SysaTro.Module.Wms.Domain.InventoryDetail;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Zone;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Module.Cms.Domain;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    /// <summary>
    /// Repository over InventoryEntity that declares no fields of its own; every query starts from
    /// the inherited Db, so the public methods can be called in any order.
    /// </summary>
    public class InventoryRepository : RepositoryAbstract<InventoryEntity>, IInventoryRepository
    {

        public InventoryRepository(IDbContext context) : base(context)
        {
        }
        /// <summary>
        /// Builds one SQL query over inventory joined to its location, zone, warehouse, area and
        /// translated names, filters it by the model, and runs it. Lambda parameters in every join,
        /// Select and WhereIf are matched to joined tables by position, not by name. The same
        /// letter can therefore stand for different tables in different calls, and adding or
        /// reordering a join shifts every later lambda.
        /// </summary>
        public async Task<IList<InventoryEntity>> Query(InventoryQueryModel model)
        {
            var qu = Db.Find();
            // Inner join, so an inventory row survives only if its location has Pid == 0 and Type
            // LocationType.ChuKuQuYu and a zone, warehouse, area and default-language text row all
            // match.
            qu.InnerJoin<I18nEntity, LocationEntity, ZoneEntity, WarehouseEntity, AreaEntity>((x, parent, y, a, b) => y.Id == parent.ZoneId && x.LocationId == parent.Id
                && x.ZoneId == y.Id && a.Id == y.WarehouseCode && x.AreaId == b.Id && parent.Pid == 0
                && parent.Type == LocationType.ChuKuQuYu && a.Language == LangTypeEnum.Default
            );
            // Left join on Lpn, so inventory without a container-location row is kept; the
            // projection then reads the container side as null.
            qu.LeftJoin<LocationEntity, ContainerLocationEntity>((x, y) => x.Lpn == y.Lpn, null, true);
            // Default-language zone name text, joined under the alias "c"; a left join, so a
            // missing translation does not drop the row.
            qu.LeftJoin<LocationEntity, I18nEntity>((x, y) => x.ZoneId == y.SourceId && y.DataBind == "Zone.Name" && y.Language == LangTypeEnum.Default, "c");
            if (!string.IsNullOrEmpty(model.Language))
            {
                // Added only when a language is requested: one left join whose conditions cover
                // the warehouse name, location type and zone name translations for that language.
                // The projection falls back to the untranslated zone or warehouse name when the
                // matching translation is null.
                qu.LeftJoin<I18nEntity>((x, y, z, t, c, d, e, y1, x1) => y1.SourceId == e.Id && t.SourceId == y.ZoneId && x1.LocationTypeEnum == x.LocationType && y1.DataBind == "Warehouse.Name"
                    && x1.DataBind == "Location.Type" && t.DataBind == "Zone.Name" && y1.Language == model.Language && x1.Language == model.Language && t.Language == model.Language
                , "c");
            }
            // Member names here match InventoryEntity properties, and LocationTypeName is read
            // back from the result below, so renaming a member changes which property the loaded
            // rows carry. Enabled is true only for Status EnabledEnum.Normal; ContainerStatus and
            // LocationTypeName become empty strings when the container side is null.
            qu.Select((x, y, z, t, c, d, e, y1) => new
            {
                x.Id,
                x.Lot,
                x.Lpn,
                x.Sku,
                AreaNumber = d.AreaNumber,
                AreaName = d.AreaName,
                WhseName = e.Name,
                WhseId = y.WarehouseCode,
                AreaId = y.AreaId,
                Ctn = x.Ctn,
                x.ZoneId,
                ZoneName = y.Name,
                x.LocationCode,
                x.LocationId,
                x.LocationType,
                x.Lottable01,
                x.Lottable02,
                x.Qty,
                x.QtyAllocated,
                x.QtyPicked,
                x.QtyExpected,
                x.QtyMoveIn,
                x.QtyMoveOut,
                x.QtyTransfer,
                x.PendingMoveIn,
                x.PendingMoveOutQty,
                x.Lottable03,
                x.Lottable04,
                x.Lottable05,
                x.Lottable06,
                x.Lottable07,
                x.Lottable08,
                x.Lottable09,
                x.Lottable10,
                x.StorageStandard,
                x.Description,
                x.ArchiveQty,
                x.ArchiveTime,
                x.TenantCode,
                x.AllocateStationId,
                x.QcFlag,
                x.HoldFlag,
                x.Cby,
                x.Cdate,
                x.LotTime,
                x.Mby,
                x.Mdate,
                Enabled = x.Status == EnabledEnum.Normal,
                ContainerStatus = c == null ? string.Empty : c.Status,
                Status = x.Status,
                x.SourceOrder,
                x.Warehouse,
                x.Area,
                x.Zone,
                x.Location,
                x.TenantName,
                x.SkuName,
                x.Uom,
                x.Received,
                x.External,
                x.OutCtn,
                x.ReceiptKey,
                x.ReceiptLineNumber,
                ZoneCametName = t == null ? y.Name : t.Value,
                LocationTypeName = c == null ? string.Empty : c.Value,
                WhseCameName = y1 == null ? e.Name : y1.Value,
            });

            // Both branches apply the same six location filters on area, warehouse and zone ids
            // and names; they differ only in how many joined tables the zone-name lambda declares.
            if (!string.IsNullOrEmpty(model.Language))
            {
                // Each WhereIf pairs a filter with a guard that checks whether the model field is
                // set, so an unset id or empty name adds no condition.
                qu.WhereIf(model.AreaId.HasValue, (x, y) => y.AreaId == model.AreaId);
                qu.WhereIf(!string.IsNullOrEmpty(model.Area), (x, y, z, t, c, d) => d.AreaNumber == model.Area);
                qu.WhereIf(model.WhseId.HasValue, (x, y) => y.WarehouseCode == model.WhseId);
                qu.WhereIf(!string.IsNullOrEmpty(model.Whse), (x, y, z, t, c, d, e) => e.Name == model.Whse);
                qu.WhereIf(model.ZoneId.HasValue, (x, y) => y.Id == model.ZoneId);
                qu.WhereIf(!string.IsNullOrEmpty(model.Zone), (x, y, z, t, c) => y.Name == model.Zone);
            }
            else
            {
                qu.WhereIf(model.AreaId.HasValue, (x, y) => y.AreaId == model.AreaId);
                qu.WhereIf(!string.IsNullOrEmpty(model.Area), (x, y, z, t, c, d) => d.AreaNumber == model.Area);
                qu.WhereIf(model.WhseId.HasValue, (x, y) => y.WarehouseCode == model.WhseId);
                qu.WhereIf(!string.IsNullOrEmpty(model.Whse), (x, y, z, t, c, d, e) => e.Name == model.Whse);
                qu.WhereIf(model.ZoneId.HasValue, (x, y) => y.Id == model.ZoneId);
                qu.WhereIf(!string.IsNullOrEmpty(model.Zone), (x, y, z, t) => y.Name == model.Zone);
            }
            // A lot matches either the stored Lot or ExLotNum, and below a SKU matches either Sku
            // or ExSku, so an external code finds the same row as the internal one.
            qu.WhereIf(!string.IsNullOrEmpty(model.Lot), (x, y, z, t) => x.Lot == model.Lot || x.ExLotNum == model.Lot);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lpn), (x, y, z, t) => x.Lpn == model.Lpn);
            qu.WhereIf(!string.IsNullOrEmpty(model.Sku), (x, y, z, t) => x.Sku == model.Sku || x.ExSku == model.Sku);
            qu.WhereIf(model.AllocateStationId.HasValue, (x, y, z) => x.AllocateStationId == model.AllocateStationId);
            // The model carries these two lottables as strings; Convert.ToDateTime turns them into
            // dates, and a string it cannot parse throws FormatException when the expression is
            // evaluated.
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable01), (x, y, z) => x.Lottable01 == Convert.ToDateTime(model.Lottable01));
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable02), (x, y, z) => x.Lottable02 == Convert.ToDateTime(model.Lottable02));
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable03), (x, y, z) => x.Lottable03 == model.Lottable03);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable04), (x, y, z) => x.Lottable04 == model.Lottable04);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable05), (x, y, z) => x.Lottable05 == model.Lottable05);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable06), (x, y, z) => x.Lottable06 == model.Lottable06);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable07), (x, y, z) => x.Lottable07 == model.Lottable07);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable08), (x, y, z) => x.Lottable08 == model.Lottable08);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable09), (x, y, z) => x.Lottable09 == model.Lottable09);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable10), (x, y, z) => x.Lottable10 == model.Lottable10);
            // Strictly greater than. With Qty 100, QtyExpected 10, QtyAllocated 20, QtyPicked 5,
            // QtyTransfer 0, PendingMoveIn 5 and ArchiveQty 0, available is 60, so QtyAvailable 60
            // drops the row and 59 keeps it.
            qu.WhereIf(model.QtyAvailable > 0, (x, y, z) => x.Qty - x.QtyExpected - x.QtyAllocated - x.QtyPicked - x.QtyTransfer - x.PendingMoveIn - x.ArchiveQty > model.QtyAvailable);
            // Guarded by != 0 rather than > 0, so a negative minimum also adds a condition; the
            // comparison is inclusive, so the row above passes with a minimum of 60.
            qu.WhereIf(model.QtyAvailableMin != 0, (x, y, z) => x.Qty - x.QtyExpected - x.QtyAllocated - x.QtyPicked - x.QtyTransfer - x.PendingMoveIn - x.ArchiveQty >= model.QtyAvailableMin);
            // With a null list, ?.Count yields null and null > 0 is false, so a missing list and
            // an empty list both skip the flag filter.
            qu.WhereIf(model.QcFlagList?.Count > 0, t => model.QcFlagList.Contains(t.QcFlag));
            qu.WhereIf(model.HoldFlagList?.Count > 0, t => model.HoldFlagList.Contains(t.HoldFlag));
            var result = await qu.ToListAsync();

            // Runs in memory after the query: a LocationTypeName equal to the string "0" is
            // replaced by null; any other value, including an empty string, is kept.
            foreach (var item in result)
            {
                item.LocationTypeName = item.LocationTypeName == "0" ? null : item.LocationTypeName;
            }
            return result;
        }
        /// <summary>
        /// Broader inventory search without the location-type restriction of Query. It returns
        /// NormalAvailable per row, can match warehouse, area and zone by translated name, and
        /// orders by warehouse first.
        /// </summary>
        public async Task<IList<InventoryEntity>> QueryAll(InventoryQueryModel model)
        {
            var qu = Db.Find();
            // Unit-of-measure text for model.Language; UnitName below falls back to an empty
            // string when no translation row matches.
            qu.LeftJoin<InventoryEntity, I18nEntity>((t, y) => t.UomId == y.SourceId && y.DataBind == "SkuConfigTypeEnum.Uom" && y.Language == model.Language);
            if (!string.IsNullOrEmpty(model.Language))
            {
                // Area, zone and warehouse translations are joined only when a language is given.
                // The name filters after the projection depend on this: with a language they
                // compare these translated values, without one they use the inventory row's own
                // columns.
                qu.LeftJoin<InventoryEntity, I18nEntity>((t, y, c) => t.AreaId == c.SourceId && c.DataBind == "Area.AreaName" && c.Language == model.Language);
                qu.LeftJoin<InventoryEntity, I18nEntity>((t, y, c, v) => t.ZoneId == v.SourceId && v.DataBind == "Zone.Name" && v.Language == model.Language);
                qu.LeftJoin<InventoryEntity, I18nEntity>((t, y, c, v, b) => t.WhseId == b.SourceId && b.DataBind == "Warehouse.Name" && b.Language == model.Language);
            }
            // WhseName, AreaName and ZoneName come from the columns stored on the inventory row,
            // not from the translations joined above; the translations serve only for filtering.
            // IsAdjust carries ArchiveTime, and NormalAvailable is the same available-quantity
            // expression used as a filter in Query.
            qu.Select((t, e, c, v, b) =>
            new
            {
                IsAdjust = t.ArchiveTime,
                UnitName = e == null ? string.Empty : e.Value,
                WhseName = t.Whse,
                AreaName = t.Area,
                ZoneName = t.Zone,
                NormalAvailable = t.Qty - t.QtyExpected - t.QtyAllocated - t.QtyPicked - t.QtyTransfer - t.PendingMoveIn - t.ArchiveQty,
                t.Id,
                t.Lot,
                t.Lpn,
                t.Sku,
                t.AreaId,
                t.Ctn,
                t.ZoneId,
                t.LocationCode,
                t.LocationId,
                t.LocationType,
                t.Lottable01,
                t.Lottable02,
                t.Qty,
                t.QtyAllocated,
                t.QtyPicked,
                t.QtyExpected,
                t.QtyMoveIn,
                t.QtyMoveOut,
                t.QtyTransfer,
                t.PendingMoveIn,
                t.PendingMoveOutQty,
                t.Lottable03,
                t.Lottable04,
                t.Lottable05,
                t.Lottable06,
                t.Lottable07,
                t.Lottable08,
                t.Lottable09,
                t.Lottable10,
                t.StorageStandard,
                t.Description,
                t.ArchiveQty,
                t.ArchiveTime,
                t.TenantCode,
                t.AllocateStationId,
                t.QcFlag,
                t.HoldFlag,
                t.SourceOrder,
                t.IsLock,
                t.Cby,
                t.Cdate,
                t.LotTime,
                t.Mby,
                t.Mdate,
                t.Whse,
                t.Area,
                t.Zone,
                t.Location,
                t.TenantName,
                t.SkuName,
                t.Uom,
                t.Received,
                t.External,
                t.OutCtn,
                t.ReceiptKey,
                t.ReceiptLineNumber,
                t.Remark,
                t.WhseId,
            });
            // With a language, the Whse, Area and Zone texts must equal the translated Value of
            // the joined rows; for example, Whse "A" keeps only rows whose warehouse translation
            // in that language is "A". Without one, they must equal the untranslated Whse, Area
            // and Zone columns.
            if (!string.IsNullOrEmpty(model.Language))
            {
                qu.WhereIf(!string.IsNullOrEmpty(model.Whse), (x, y, z, t, c) => c.Value == model.Whse);
                qu.WhereIf(!string.IsNullOrEmpty(model.Area), (x, y, z) => z.Value == model.Area);
                qu.WhereIf(!string.IsNullOrEmpty(model.Zone), (x, y, z, t) => t.Value == model.Zone);
            }
            else
            {
                qu.WhereIf(!string.IsNullOrEmpty(model.Whse), (x, y) => x.Whse == model.Whse);
                qu.WhereIf(!string.IsNullOrEmpty(model.Area), (x, y) => x.Area == model.Area);
                qu.WhereIf(!string.IsNullOrEmpty(model.Zone), (x, y) => x.Zone == model.Zone);
            }
            // Id-based filters apply in both cases and combine with the name filters, so a row
            // must satisfy every field that is set.
            qu.WhereIf(model.WhseId.HasValue, (x) => x.WhseId == model.WhseId);
            qu.WhereIf(model.AreaId.HasValue, (x) => x.AreaId == model.AreaId);
            qu.WhereIf(model.ZoneId.HasValue, (x) => x.ZoneId == model.ZoneId);
            qu.WhereIf(model.LocationId.HasValue, (x) => x.LocationId == model.LocationId);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lot), (x) => x.Lot == model.Lot);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lpn), (x) => x.Lpn == model.Lpn);
            qu.WhereIf(!string.IsNullOrEmpty(model.Sku), (x) => x.Sku == model.Sku);
            qu.WhereIf(!string.IsNullOrEmpty(model.Ctn), (x) => x.Ctn == model.Ctn);
            qu.WhereIf(!string.IsNullOrEmpty(model.SourceOrder), (x) => x.SourceOrder == model.SourceOrder);
            qu.WhereIf(!string.IsNullOrEmpty(model.External), (x) => x.External == model.External);
            qu.WhereIf(!string.IsNullOrEmpty(model.OutCtn), (x) => x.OutCtn == model.OutCtn);
            qu.WhereIf(!string.IsNullOrEmpty(model.ReceiptKey), (x) => x.ReceiptKey == model.ReceiptKey);
            qu.WhereIf(!string.IsNullOrEmpty(model.ReceiptLineNumber), (x) => x.ReceiptLineNumber == model.ReceiptLineNumber);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable01), (x) => x.Lottable01 == Convert.ToDateTime(model.Lottable01));
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable02), (x) => x.Lottable02 == Convert.ToDateTime(model.Lottable02));
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable03), (x) => x.Lottable03 == model.Lottable03);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable04), (x) => x.Lottable04 == model.Lottable04);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable05), (x) => x.Lottable05 == model.Lottable05);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable06), (x) => x.Lottable06 == model.Lottable06);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable07), (x) => x.Lottable07 == model.Lottable07);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable08), (x) => x.Lottable08 == model.Lottable08);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable09), (x) => x.Lottable09 == model.Lottable09);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable10), (x) => x.Lottable10 == model.Lottable10);
            qu.WhereIf(model.AllocateStationId.HasValue, (x) => x.AllocateStationId == model.AllocateStationId);
            qu.WhereIf(model.QcFlag.HasValue, (x) => x.QcFlag == model.QcFlag);
            // QcFlag and QcFlagList are separate guards; if both are set, a row must equal the
            // single flag and also appear in the list, and HoldFlag below works the same way.
            qu.WhereIf(model.QcFlagList?.Any() == true, (x) => model.QcFlagList.Contains(x.QcFlag));
            qu.WhereIf(model.HoldFlag.HasValue, (x) => x.HoldFlag == model.HoldFlag);
            qu.WhereIf(model.HoldFlagList?.Any() == true, (x) => model.HoldFlagList.Contains(x.HoldFlag));
            // Keeps a row when the seven listed quantities sum to anything but zero; a row with
            // all seven at 0 is dropped, while PendingMoveIn and ArchiveQty take no part in this
            // test.
            qu.WhereIf(model.WithoutZero == true, t => new decimal[] { t.Qty, t.QtyAllocated, t.QtyExpected, t.QtyMoveIn, t.QtyMoveOut, t.QtyPicked, t.QtyTransfer }.Sum() != 0);
            // Becomes 0 when a warehouse name filter is given and 1 otherwise; it is passed to
            // DynamicField as the middle sort key.
            long sort = !string.IsNullOrEmpty(model.Whse) ? 0 : 1;
            {
                // The block scopes the builder. Rows sort by WhseId, then by the dynamic key, then
                // by Id, so rows equal on the first two keys still come back in a fixed order.
                var orderby = new OrderBy<InventoryEntity>();
                orderby.Field(x => x.WhseId, SortDirection.Ascending);
                orderby.DynamicField((x, ut) => ut, sort, SortDirection.Ascending);
                orderby.Field(x => x.Id, SortDirection.Ascending);
                qu.OrderByBuilder(orderby);
            }
            return await qu.ToListAsync();
        }
        /// <summary>
        /// Synchronous lookup that returns the first inventory row whose Lot equals the
        /// InventoryLot of a detail row matching lot. Because the Where tests the joined detail
        /// column, inventory with no detail row cannot match even though the join is a left join.
        /// </summary>
        public InventoryEntity QueryByLot(string lot)
        {
            return Db.Find().LeftJoin<InventoryEntity, InventoryDetailEntity>((x, y) => x.Lot == y.InventoryLot).Where((x, y) => y.InventoryLot == lot).Select((x, y) => new { x }).First();
        }
        /// <summary>
        /// Loads allocation candidates: inventory at storage locations (LocationType.CunChuQuYu)
        /// with its location, zone, warehouse, area, container and translated names, filtered by
        /// the allocation model and ordered by caller sort fields, then LocationId and Id.
        /// </summary>
        public async Task<IList<InventoryEntity>> AllocateQuery(InventoryAllocateModel model)
        {
            var qu = Db.Find(true);

            #region Join
            // UomName in the projection reads this join's Value; it is a left join, so a missing
            // unit translation does not drop the row.
            qu.LeftJoin<InventoryEntity, I18nEntity>((x, y) => x.UomId == y.SourceId && y.DataBind == "SkuConfigTypeEnum.Uom" && y.Language == model.Language);
            // Four join layouts are chosen by whether ProductType is null and whether a zone name
            // is given. Each layout is an inner join, so inventory whose location, zone, warehouse
            // or area rows do not match is removed before any Where runs.
            if (model.ProductType == null)
            {
                if (!string.IsNullOrEmpty(model.Zone))
                {
                    qu.InnerJoin<LocationEntity, ZoneEntity, WarehouseEntity, AreaEntity>((x, y, a, b) => x.ZoneId == y.Id && y.WarehouseCode == a.Id && x.AreaId == b.Id);
                    qu.LeftJoin<I18nEntity, I18nEntity>((x, y, a, z, c) => c.LocationTypeEnum == x.Type && z.SourceId == x.ZoneId && a.Id == y.Id && y.Language == model.Language && z.DataBind == "Zone.Name" && y.DataBind == "Location.Type" && a.Language == model.Language);
                }
                else
                {
                    // Only in this layout are zone and warehouse joined a second time before the
                    // location join, which adds one more table to every later positional lambda in
                    // this case.
                    qu.InnerJoin<ZoneEntity, WarehouseEntity>((x, y, z) => x.ZoneId == y.Id && y.WarehouseCode == z.Id);
                    qu.InnerJoin<LocationEntity, ZoneEntity, WarehouseEntity, AreaEntity>((x, y, z, a, b) => x.LocationId == a.Id && a.ZoneId == y.Id && y.WarehouseCode == z.Id && x.AreaId == b.Id);
                    qu.LeftJoin<I18nEntity, I18nEntity>((x, y, z, a, j, c) => c.LocationTypeEnum == j.Type && z.SourceId == x.ZoneId && a.Id == y.Id && y.Language == model.Language && z.DataBind == "Zone.Name" && y.DataBind == "Location.Type" && a.Language == model.Language);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(model.Zone))
                {
                    // ProductType is part of the inner join condition, so locations of any other
                    // product type remove their inventory from the result.
                    qu.InnerJoin<LocationEntity, ZoneEntity, WarehouseEntity, AreaEntity>((x, y, a, b) => x.ZoneId == y.Id && y.WarehouseCode == a.Id && x.AreaId == b.Id && x.ProductType == model.ProductType);
                    qu.LeftJoin<I18nEntity, I18nEntity>((x, y, a, z, c) => c.LocationTypeEnum == x.Type && z.SourceId == x.ZoneId && a.Id == y.Id && y.Language == model.Language && z.DataBind == "Zone.Name" && y.DataBind == "Location.Type" && a.Language == model.Language);
                }
                else
                {
                    qu.InnerJoin<LocationEntity, ZoneEntity, WarehouseEntity, AreaEntity>((x, y, a, b) => x.ZoneId == y.Id && y.WarehouseCode == a.Id && x.AreaId == b.Id && x.ProductType == model.ProductType);
                    qu.LeftJoin<I18nEntity, I18nEntity>((x, y, a, z, c) => c.LocationTypeEnum == x.Type && z.SourceId == x.ZoneId && a.Id == y.Id && y.Language == model.Language && z.DataBind == "Zone.Name" && y.DataBind == "Location.Type" && a.Language == model.Language);
                }
            }
            // Joined in every layout: the location must have Type LocationType.CunChuQuYu and
            // share the inventory row's area, which keeps only stock held in that kind of
            // location.
            qu.InnerJoin<InventoryEntity, LocationEntity, AreaEntity, ZoneEntity, WarehouseEntity>((x, y, a, b, z, c) => x.LocationId == y.Id && y.Type == LocationType.CunChuQuYu && x.AreaId == a.Id && y.AreaId == a.Id && y.ZoneId == b.Id);
            // Left join on Lpn; ContainerStatus and LocationTypeName below fall back to empty
            // strings when this side is null.
            qu.LeftJoin<LocationEntity, ContainerLocationEntity>((x, z) => x.Lpn == z.Lpn, null, true);

            #endregion
            #region Select
            // LocationNumber and the Length, Width and Height dimensions come from joined tables
            // rather than the inventory row; the other members copy inventory columns whose names
            // match InventoryEntity properties.
            qu.Select((x, parent, a, b, z, g, c, y) => new
            {
                UomName = y.Value,
                ZoneCametName = c.Value,
                LocationNumber = parent.Number,
                x.Lot,
                x.Lpn,
                x.Sku,
                x.AreaId,
                x.Ctn,
                x.ZoneId,
                x.LocationCode,
                x.LocationId,
                x.LocationType,
                x.Lottable01,
                x.Lottable02,
                x.Qty,
                x.QtyAllocated,
                x.QtyPicked,
                x.QtyExpected,
                x.QtyMoveIn,
                x.QtyMoveOut,
                x.QtyTransfer,
                x.Lottable03,
                x.Lottable04,
                x.Lottable05,
                x.Lottable06,
                x.Lottable07,
                x.Lottable08,
                x.Lottable09,
                x.Lottable10,
                x.StorageStandard,
                x.Description,
                x.ArchiveQty,
                x.ArchiveTime,
                x.TenantCode,
                x.AllocateStationId,
                x.QcFlag,
                x.HoldFlag,
                x.Cby,
                x.Cdate,
                x.LotTime,
                x.Mby,
                x.Mdate,
                x.PendingMoveIn,
                x.SkuName,
                x.LocationHandlingTypes,
                x.ContainerHandlingTypes,
                x.ContainerLimitedFlag,
                x.Warehouse,
                x.Area,
                x.Zone,
                x.Location,
                Enabled = x.Status == EnabledEnum.Normal,
                ContainerStatus = g == null ? string.Empty : g.Status,
                x.SourceOrder,
                Length = a.Length,
                Width = a.Width,
                Height = a.Height,
                x.Weight,
                x.Uom,
                x.Received,
                x.External,
                x.OutCtn,
                x.TenantName,
                x.ReceiptKey,
                x.ReceiptLineNumber,
                x.PendingMoveOutQty,
                x.UomId,
                x.CaseCnt,
                x.SkuType,
                x.SkuGroup,
                x.SkuWeight,
                x.SkuHeight,
                x.SkuWidth,
                x.SkuLength,
                x.SkuEnableLot,
                x.Pieces,
                x.Layers,
                x.WhseName,
                x.WhseId,
                LocationTypeName = g == null ? string.Empty : g.Value,
                x.AreaName,
                x.ZoneName
            });
            #endregion
            #region Where

            qu.WhereIf(model.AreaId.HasValue, (x) => x.AreaId == model.AreaId);
            // Area, warehouse and zone names are compared against joined tables, so the lambda
            // positions used here depend on the join layout chosen above.
            qu.WhereIf(!string.IsNullOrEmpty(model.Area), (x, y, a, b, z, g, c) => c.Name == model.Area);
            qu.WhereIf(model.WhseId.HasValue, (x, y, a, b, z) => z.Id == model.WhseId);
            qu.WhereIf(!string.IsNullOrEmpty(model.Whse), (x, y, a, b, z) => z.Name == model.Whse);
            qu.WhereIf(model.ZoneId.HasValue, (x, y, a) => a.Id == model.ZoneId);
            qu.WhereIf(!string.IsNullOrEmpty(model.Zone), (x, y) => y.Name == model.Zone);
            qu.WhereIf(model.QcFlag.HasValue, (x) => x.QcFlag == model.QcFlag);
            qu.WhereIf(model.HoldFlag.HasValue, (x) => x.HoldFlag == model.HoldFlag);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lot), (x) => x.Lot == model.Lot);
            qu.WhereIf(!string.IsNullOrEmpty(model.SourceOrder), (x) => x.SourceOrder == model.SourceOrder);
            qu.WhereIf(!string.IsNullOrEmpty(model.Sku), (x) => x.Sku == model.Sku);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lpn), (x) => x.Lpn == model.Lpn);
            qu.WhereIf(!string.IsNullOrEmpty(model.Ctn), (x) => x.Ctn == model.Ctn);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable03), (x) => x.Lottable03 == model.Lottable03);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable04), (x) => x.Lottable04 == model.Lottable04);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable05), (x) => x.Lottable05 == model.Lottable05);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable06), (x) => x.Lottable06 == model.Lottable06);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable07), (x) => x.Lottable07 == model.Lottable07);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable08), (x) => x.Lottable08 == model.Lottable08);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable09), (x) => x.Lottable09 == model.Lottable09);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable10), (x) => x.Lottable10 == model.Lottable10);
            qu.WhereIf(!string.IsNullOrEmpty(model.External), (x) => x.External == model.External);
            qu.WhereIf(!string.IsNullOrEmpty(model.OutCtn), (x) => x.OutCtn == model.OutCtn);
            qu.WhereIf(model.AllocateStationId.HasValue, (x) => x.AllocateStationId == model.AllocateStationId);

            // When IsAllocate is true, rows with any expected quantity are dropped, and Qty minus
            // allocated and archived must stay above zero. For example, Qty 50, QtyAllocated 30
            // and ArchiveQty 20 leave 0, so the row is excluded. False or null adds no condition.
            if (model.IsAllocate.HasValue)
            {
                qu.WhereIf(model.IsAllocate == true, t => t.QtyExpected == 0 && t.Qty - t.QtyAllocated - t.ArchiveQty > 0);
            }

            #endregion
            #region OrderBy
            // Caller sort entries are applied in list order, each resolved by property name
            // through reflection on the row type; Type.GetProperty returns null when no public
            // property has that name.
            qu.DynamicOrderBy((x, join, joinNext, order) => {

                if (model.Sort != null && model.Sort.Count > 0)
                {
                    foreach (var item in model.Sort)
                    {
                        order.DynamicField((row, joinRow, joinNextRow) => row.GetType().GetProperty(item.FieldName), default, item.Direction);
                    }
                }

                // LocationId then Id always follow any caller fields, so rows with equal caller
                // keys come back grouped by location in a fixed order.
                order.Field(f => x.LocationId);
                order.Field(f => x.Id);
            });
            #endregion

            return await qu.ToListAsync();
        }
        /// <summary>
        /// Lighter query than AllocateQuery: only the unit-name translation is joined, there is no
        /// location-type or quantity condition, and the model fields become plain equality filters
        /// on inventory columns.
        /// </summary>
        public async Task<IList<InventoryEntity>> PreAllocateQuery(InventoryAllocateModel model)
        {
            var qu = Db.Find();
            // Left join, so rows without a unit translation are kept with a null UomName.
            qu.LeftJoin<InventoryEntity, I18nEntity>((x, y) => x.UomId == y.SourceId && y.DataBind == "SkuConfigTypeEnum.Uom" && y.Language == model.Language);
            // These filters are added before Select, unlike in the other methods; each one is
            // guarded by whether its model field is set.
            qu.WhereIf(model.AllocateStationId.HasValue, (x) => x.AllocateStationId == model.AllocateStationId);
            qu.WhereIf(model.WhseId.HasValue, (x) => x.WhseId == model.WhseId);
            qu.WhereIf(model.AreaId.HasValue, (x) => x.AreaId == model.AreaId);
            qu.WhereIf(model.ZoneId.HasValue, (x) => x.ZoneId == model.ZoneId);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lot), (x) => x.Lot == model.Lot);
            qu.WhereIf(!string.IsNullOrEmpty(model.SourceOrder), (x) => x.SourceOrder == model.SourceOrder);
            qu.WhereIf(!string.IsNullOrEmpty(model.Sku), (x) => x.Sku == model.Sku);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lpn), (x) => x.Lpn == model.Lpn);
            qu.WhereIf(model.QcFlag.HasValue, (x) => x.QcFlag == model.QcFlag);
            qu.WhereIf(model.HoldFlag.HasValue, (x) => x.HoldFlag == model.HoldFlag);
            qu.WhereIf(!string.IsNullOrEmpty(model.Ctn), (x) => x.Ctn == model.Ctn);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable03), (x) => x.Lottable03 == model.Lottable03);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable04), (x) => x.Lottable04 == model.Lottable04);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable05), (x) => x.Lottable05 == model.Lottable05);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable06), (x) => x.Lottable06 == model.Lottable06);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable07), (x) => x.Lottable07 == model.Lottable07);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable08), (x) => x.Lottable08 == model.Lottable08);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable09), (x) => x.Lottable09 == model.Lottable09);
            qu.WhereIf(!string.IsNullOrEmpty(model.Lottable10), (x) => x.Lottable10 == model.Lottable10);
            qu.WhereIf(!string.IsNullOrEmpty(model.External), (x) => x.External == model.External);
            qu.WhereIf(!string.IsNullOrEmpty(model.OutCtn), (x) => x.OutCtn == model.OutCtn);
            qu.Select((x, y) => new
            {
                UomName = y.Value,
                x.Lot,
                x.Lpn,
                x.Sku,
                x.Pieces,
                x.Layers,
                x.AreaId,
                x.Ctn,
                x.ZoneId,
                x.LocationCode,
                x.LocationId,
                x.LocationType,
                x.Lottable01,
                x.Lottable02,
                x.Qty,
                x.QtyAllocated,
                x.QtyPicked,
                x.QtyExpected,
                x.QtyMoveIn,
                x.QtyMoveOut,
                x.QtyTransfer,
                x.Lottable03,
                x.Lottable04,
                x.Lottable05,
                x.Lottable06,
                x.Lottable07,
                x.Lottable08,
                x.Lottable09,
                x.Lottable10,
                x.StorageStandard,
                x.Description,
                x.ArchiveQty,
                x.ArchiveTime,
                x.TenantCode,
                x.AllocateStationId,
                x.QcFlag,
                x.HoldFlag,
                x.Cby,
                x.Cdate,
                x.LotTime,
                x.Mby,
                x.Mdate,
                x.WhseId,
                x.PendingMoveIn,
                x.SkuName,
                x.SourceOrder,
                x.Whse,
                x.Area,
                x.Zone,
                x.Location,
                x.UomId,
                x.CaseCnt,
                x.SkuType,
                x.SkuGroup,
                x.SkuWeight,
                x.SkuHeight,
                x.SkuWidth,
                x.SkuLength,
                x.SkuEnableLot,
                x.External,
                x.OutCtn
            });
            return await qu.ToListAsync();
        }
        /// <summary>
        /// Narrows an already loaded list in memory with the same model fields the database queries
        /// use, keeps only rows with positive available quantity, and orders them by Lottable01,
        /// then Lottable02.
        /// </summary>
        public List<InventoryEntity> MatchAllocate(List<InventoryEntity> allInventorylist, InventoryAllocateModel model)
        {
            // The Where calls below are deferred, so nothing is evaluated until ToList at the end.
            // If allInventorylist is null, the first Where throws ArgumentNullException.
            var result = allInventorylist.AsEnumerable();

            if (model.WhseId != null)
                result = result.Where(m => m.WhseId == model.WhseId);
            if (model.AreaId != null)
                result = result.Where(m => m.AreaId == model.AreaId);
            if (model.ZoneId != null)
                result = result.Where(m => m.ZoneId == model.ZoneId);
            // QcFlag.All counts as no QC filter, so rows of every QC flag pass.
            if (model.QcFlag != null && model.QcFlag != QcFlag.All)
                result = result.Where(m => m.QcFlag == model.QcFlag);
            if (model.HoldFlag != null)
                result = result.Where(m => m.HoldFlag == model.HoldFlag);
            if (!string.IsNullOrEmpty(model.Lot))
                result = result.Where(m => m.Lot == model.Lot);
            if (!string.IsNullOrEmpty(model.SourceOrder))
                result = result.Where(m => m.SourceOrder == model.SourceOrder);
            if (!string.IsNullOrEmpty(model.Sku))
                result = result.Where(m => m.Sku == model.Sku);
            if (!string.IsNullOrEmpty(model.Lpn))
                result = result.Where(m => m.Lpn == model.Lpn);
            if (!string.IsNullOrEmpty(model.Ctn))
                result = result.Where(m => m.Ctn == model.Ctn);
            if (!string.IsNullOrEmpty(model.Lottable03))
                result = result.Where(m => m.Lottable03 == model.Lottable03);
            if (!string.IsNullOrEmpty(model.Lottable04))
                result = result.Where(m => m.Lottable04 == model.Lottable04);
            if (!string.IsNullOrEmpty(model.Lottable05))
                result = result.Where(m => m.Lottable05 == model.Lottable05);
            if (!string.IsNullOrEmpty(model.Lottable06))
                result = result.Where(m => m.Lottable06 == model.Lottable06);
            if (!string.IsNullOrEmpty(model.Lottable07))
                result = result.Where(m => m.Lottable07 == model.Lottable07);
            if (!string.IsNullOrEmpty(model.Lottable08))
                result = result.Where(m => m.Lottable08 == model.Lottable08);
            if (!string.IsNullOrEmpty(model.Lottable09))
                result = result.Where(m => m.Lottable09 == model.Lottable09);
            if (!string.IsNullOrEmpty(model.Lottable10))
                result = result.Where(m => m.Lottable10 == model.Lottable10);

            // Always applied: with Qty 10, QtyExpected 2, QtyAllocated 3, QtyPicked 1, QtyTransfer
            // 0, PendingMoveIn 4 and ArchiveQty 0, available is 0, so the row is dropped.
            result = result.Where(t => t.Qty - t.QtyExpected - t.QtyAllocated - t.QtyPicked - t.QtyTransfer - t.PendingMoveIn - t.ArchiveQty > 0);

            // LINQ OrderBy is stable, so rows with equal Lottable01 and Lottable02 keep their
            // order from the input list.
            return result.OrderBy(t => t.Lottable01).ThenBy(t => t.Lottable02).ToList();
        }
        /// <summary>
        /// Picks rows already tied to the model's allocate station that still have an expected
        /// quantity, ordered like MatchAllocate. Without a positive station id it returns an empty
        /// list.
        /// </summary>
        public List<InventoryEntity> MatchPreAllocate(List<InventoryEntity> allInventorylist, InventoryAllocateModel model)
        {
            // A null AllocateStationId makes the lifted comparison false, so null, zero and
            // negative ids all take the empty branch, and the input list is never read there.
            if (model.AllocateStationId > 0)
            {
                var result = allInventorylist.AsEnumerable();

                result = result.Where(m => m.AllocateStationId == model.AllocateStationId);

                // Only QtyExpected > 0 is tested; the available-quantity rule used in
                // MatchAllocate does not apply here.
                result = result.Where(t => t.QtyExpected > 0);

                return result.OrderBy(t => t.Lottable01).ThenBy(t => t.Lottable02).ToList();

            }
            else
            {
                // A new empty list rather than null, so callers can enumerate or count the result
                // without a null check.
                return new List<InventoryEntity>();
            }
        }
    }
}
