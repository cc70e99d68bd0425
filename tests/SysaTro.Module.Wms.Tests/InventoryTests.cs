/*
 * Checks the warehouse stock repositories and the query models that drive them, one fact at a
 * time, each test against a freshly built Wms. Most tests add a few entities through Wms.Add,
 * resolve a repository with Wms.Get, then assert on what the query returns and on the counts it
 * writes back into the model. The Stock helper builds one shared inventory fixture of five rows in
 * four locations. Each row carries exactly one distinguishing mark, so every filter or allocation
 * rule picks out a known subset of lots. The creator account is named "admin", so a resolved
 * Creator reads "admin".
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Common.Domain.DictItem;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.EnumCommon;
using SysaTro.Module.Wms.Domain.Inventory;
using SysaTro.Module.Wms.Domain.Inventory.Models;
using SysaTro.Module.Wms.Domain.InventoryDetail;
using SysaTro.Module.Wms.Domain.InventoryDetail.Models;
using SysaTro.Module.Wms.Domain.InventoryHold;
using SysaTro.Module.Wms.Domain.InventoryHold.Models;
using SysaTro.Module.Wms.Domain.InventoryMove;
using SysaTro.Module.Wms.Domain.InventoryMove.Models;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.Stocktake;
using SysaTro.Module.Wms.Domain.Stocktake.Models;
using SysaTro.Module.Wms.Domain.StocktakeDifference;
using SysaTro.Module.Wms.Domain.StocktakeDifference.Models;
using SysaTro.Module.Wms.Domain.TransmitLog;
using SysaTro.Module.Wms.Domain.TransmitLog.Models;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Zone;
using Xunit;

namespace SysaTro.Module.Wms.Tests
{
    public class InventoryTests
    {
        /// <summary>Stock in four locations of one zone, one per take-up type.</summary>
        private static async Task<(Wms Wms, InventoryEntity[] Stock)> Stock()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var warehouse = await wms.Add(new WarehouseEntity { WhsName = "Main" });
            var area = await wms.Add(new AreaEntity { AreaName = "Rack" });
            var zone = await wms.Add(new ZoneEntity { ZoneName = "Dry" });
            var bin = await wms.Add(new LocationEntity { LocationCode = "BIN", TakeUpType = TakeUpType.WholeBin, InsideOrOutside = 1 });
            var lane = await wms.Add(new LocationEntity { LocationCode = "LANE", TakeUpType = TakeUpType.WholeLane, InsideOrOutside = 2, Lane = "7" });
            var single = await wms.Add(new LocationEntity { LocationCode = "SINGLE", TakeUpType = TakeUpType.Single });
            var append = await wms.Add(new LocationEntity { LocationCode = "APPEND", TakeUpType = TakeUpType.Appending });
            // Builds a qualified row of SKU-1 at the given location, tied to the one zone, area
            // and warehouse, owned by admin and bound to station 5 with QtyExpected 1; the rows
            // differ only in the tweaks below.
            InventoryEntity At(LocationEntity location, string lot, decimal qty) => new InventoryEntity
            {
                LocId = location.Id, ZoneId = zone.Id, AreaId = area.Id, WhseId = warehouse.Id, Lot = lot, Sku = "SKU-1", Qty = qty,
                Po = "", Mo = "", QcFlag = QcFlag.Qualified, CreatedBy = admin.Id, AllocateStationId = 5, QtyExpected = 1,
            };
            var stock = new[]
            {
                At(bin, "B", 10), At(lane, "L1", 4), At(lane, "L2", 9), At(single, "S", 8), At(append, "A", 8),
            };
            // Each tweak gives one row the mark a test looks for. B has Po and the later
            // Lottable02, L1 has Mo and the earlier Lottable02, L2 has 8 of its 9 allocated, S
            // expects nothing, and A is pending QC.
            stock[0].Lottable02 = new DateTime(2026, 12, 1);
            stock[0].Po = "PO-1";
            stock[1].Lottable02 = new DateTime(2026, 11, 1);
            stock[1].Mo = "MO-1";
            stock[2].QtyAllocated = 8;
            stock[3].QtyExpected = 0;
            stock[4].QcFlag = QcFlag.Pending;
            // The rows are stored only after the tweaks, so the stored values include them.
            foreach (var row in stock)
                await wms.Add(row);
            return (wms, stock);
        }

        [Fact]
        public async Task Inventory_GetInventoryFiltersAvailableStockAndNamesItsPlace()
        {
            var (wms, stock) = await Stock();
            var repository = wms.Get<IInventoryRepository>();

            // With PageSize 2, the first page holds only two of the matching rows, while
            // TotalCount still reports every match.
            var model = new InventoryQueryModel { AvailableQtyMorethanZero = true, PageSize = 2 };
            var page = await repository.GetInventoryAsync(model);
            // A and S were added last, and they head the page, so the expected order puts later
            // rows first.
            Assert.Equal(new[] { "A", "S" }, page.Select(i => i.Lot));
            // Four of the five rows count as available here; the remaining row is left out by the
            // available-quantity rule.
            Assert.Equal(4, model.TotalCount);

            // INBOUND picks only the row with a non-empty Po, here B. The joins must resolve the
            // creator, location, zone, area and warehouse names from the ids set in At.
            var bin = Assert.Single(await repository.GetInventoryAsync(new InventoryQueryModel { InventoryFilter = InventoryFilter.INBOUND }));
            Assert.Equal(("B", "admin", "BIN", "Dry", "Rack", "Main"), (bin.Lot, bin.Creator, bin.ExLocationCode, bin.ExZoneName, bin.ExAreaName, bin.ExWhsName));
            Assert.Equal("L1", Assert.Single(await repository.GetInventoryAsync(new InventoryQueryModel { InventoryFilter = InventoryFilter.MO })).Lot);
            // Lane "7" belongs only to LANE, which holds both L1 and L2, so two rows match.
            Assert.Equal(2, (await repository.GetInventoryAsync(new InventoryQueryModel { Exlane = "7" })).Count);
            // Only B's Lottable02 falls on or after the start date; L1's is earlier and the other
            // rows have none.
            Assert.Equal("B", Assert.Single(await repository.GetInventoryAsync(new InventoryQueryModel { StartPalletizeDate = new DateTime(2026, 11, 2) })).Lot);
            Assert.Equal("A", Assert.Single(await repository.GetInventoryAsync(new InventoryQueryModel { QcFlag = QcFlag.Pending })).Lot);
            // Close is expected to match all five rows, even though every row is either Qualified
            // or Pending; the pending filter just above returns only A.
            Assert.Equal(5, (await repository.GetInventoryAsync(new InventoryQueryModel { QcFlag = QcFlag.Close })).Count);

            // The export limit of 4 is below the 5 matching rows, so the query returns nothing and
            // reports the full count in ExportCount.
            var export = new InventoryQueryModel { IsExport = true, Export = { Mode = ExportMode.Client, MaxCount = 4 } };
            Assert.Empty(await repository.GetInventoryAsync(export));
            Assert.Equal(5, export.ExportCount);
        }

        [Fact]
        public async Task Inventory_SelectPageListByAllocate_TakesWholeBinsAndWholeLanesOnlyWhenAppending()
        {
            var (wms, _) = await Stock();
            var repository = wms.Get<IInventoryRepository>();

            // Without appending, only the whole-bin row B is expected; lane, single and appending
            // locations are excluded.
            var bins = await repository.SelectPageListByAllocateAsync(new InventoryAllocateModel { Sku = "SKU-1" });
            Assert.Equal("B", Assert.Single(bins).Lot);
            // Appending adds the whole-lane row L1 ahead of B. L2, the lane row with 8 allocated,
            // and the single and appending rows stay out.
            var appended = await repository.SelectPageListByAllocateAsync(new InventoryAllocateModel { Sku = "SKU-1", AppendAllocate = true });
            Assert.Equal(new[] { ("L1", "LANE", "Dry"), ("B", "BIN", "Dry") }, appended.Select(i => (i.Lot, i.ExLocationCode, i.ExZoneName)));
            // An SKU with no stock gives an empty list even when appending is on.
            Assert.Empty(await repository.SelectPageListByAllocateAsync(new InventoryAllocateModel { Sku = "SKU-2", AppendAllocate = true }));
        }

        [Fact]
        public async Task Inventory_FetchAllocateList_TakesExpectedStockOfTheStation()
        {
            var (wms, _) = await Stock();
            var repository = wms.Get<IInventoryRepository>();

            // Station 0 and station 6 have no rows bound to them; every fixture row uses station
            // 5.
            Assert.Empty(await repository.FetchAllocateList(new InventoryAllocateModel { AllocateStationId = 0 }));
            Assert.Empty(await repository.FetchAllocateList(new InventoryAllocateModel { AllocateStationId = 6 }));
            // For station 5 with appending on, only A, the row at the APPENDING location, is
            // expected. Its area name is resolved through the join.
            var appended = await repository.FetchAllocateList(new InventoryAllocateModel { AllocateStationId = 5, AppendAllocate = true });
            Assert.Equal(new[] { ("A", "APPEND", "Rack") }, appended.Select(i => (i.Lot, i.ExLocationCode, i.ExAreaName)));
            // S2 has no zone, area or warehouse ids and expects 2. Without appending it is the
            // only row returned, so none of the fixture rows qualify on that path.
            await wms.Add(new InventoryEntity { Lot = "S2", LocId = 3, AllocateStationId = 5, QtyExpected = 2 });
            Assert.Equal("S2", Assert.Single(await repository.FetchAllocateList(new InventoryAllocateModel { AllocateStationId = 5 })).Lot);
        }

        [Fact]
        public async Task InventoryDetail_QueryAndQueryAllFilterBySku()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            await wms.Add(new InventoryDetailEntity { InventoryLot = "LOT1", Sku = "SKU-1", Sn = "SN1", CreatedBy = admin.Id });
            await wms.Add(new InventoryDetailEntity { InventoryLot = "LOT1", Sku = "SKU-2", Sn = "SN2" });
            var repository = wms.Get<IInventoryDetailRepository>();

            // The SKU filter matches a fragment, so "-1" finds SKU-1 but not SKU-2.
            var detail = Assert.Single(await repository.Query(new InventoryDetailQueryModel { Sku = "-1" }));
            Assert.Equal(("SN1", "admin"), (detail.Sn, detail.Creator));
            // Both details share LOT1, and QueryAll returns the later-added SN2 first.
            Assert.Equal(new[] { "SN2", "SN1" }, (await repository.QueryAll(new InventoryDetailQueryModel { InventoryLot = "LOT1" })).Select(d => d.Sn));
        }

        [Fact]
        public async Task InventoryHold_QueryAndQueryAllFilter_QueryAllHonoursTheExportLimit()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            await wms.Add(new InventoryHoldEntity { InventoryHoldkey = "H1", OnHold = 1, CreatedBy = admin.Id });
            await wms.Add(new InventoryHoldEntity { InventoryHoldkey = "H2", OnHold = 0 });
            var repository = wms.Get<IInventoryHoldRepository>();

            // OnHold 1 matches only H1, and its Creator resolves from CreatedBy.
            var hold = Assert.Single(await repository.Query(new InventoryHoldQueryModel { OnHold = 1 }));
            Assert.Equal(("H1", "admin"), (hold.InventoryHoldkey, hold.Creator));
            Assert.Equal(2, (await repository.QueryAll(new InventoryHoldQueryModel())).Count);
            // An OnHold of 0 is applied as a real filter and is not read as "no filter", so only
            // H2 matches.
            Assert.Equal("H2", Assert.Single(await repository.QueryAll(new InventoryHoldQueryModel { OnHold = 0 })).InventoryHoldkey);
            // Two rows exceed MaxCount 1, so QueryAll returns an empty list instead of a truncated
            // one.
            Assert.Empty(await repository.QueryAll(new InventoryHoldQueryModel { Export = { MaxCount = 1 } }));
        }

        [Fact]
        public async Task InventoryMove_QueryPages_QueryAll()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var first = await wms.Add(new InventoryMoveEntity { CreatedBy = admin.Id });
            var second = await wms.Add(new InventoryMoveEntity());
            var repository = wms.Get<IInventoryMoveRepository>();

            // Pages are numbered from 1 and the rows run newest first, so page 2 of size 1 holds
            // the first-added move.
            var model = new InventoryMoveQueryModel { PageSize = 1, PageIndex = 2 };
            var move = Assert.Single(await repository.Query(model));
            // TotalCount counts both moves, not just the one on the page.
            Assert.Equal((first.Id, "admin", 2L), (move.Id, move.Creator, model.TotalCount));
            Assert.Equal(new[] { second.Id, first.Id }, (await repository.QueryAll(new InventoryMoveQueryModel())).Select(m => m.Id));
        }

        [Fact]
        public async Task Stocktake_QueryAndTaskListNameTypeAreaAndLocation()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            // The dictionary item under group Wms and code StockTakeType maps type "1" to the name
            // returned as StockTakeTypeDesc.
            await wms.Add(new DictItemEntity { GroupCode = "Wms", DictCode = "StockTakeType", Value = "1", Name = "Cycle" });
            var area = await wms.Add(new AreaEntity { AreaName = "Rack" });
            var location = await wms.Add(new LocationEntity { LocationCode = "L-01", Lpn = "LPN1" });
            // ST1 alone has a type, an area, a location and status 1; ST2 has none of these, so
            // every filter below matches only ST1.
            await wms.Add(new StocktakeEntity { StockTakeKey = "ST1", StockTakeType = "1", AreaId = area.Id, InventoryLocId = location.Id, StockTakeStatus = 1, CreatedBy = admin.Id });
            await wms.Add(new StocktakeEntity { StockTakeKey = "ST2", StockTakeStatus = 2 });
            var repository = wms.Get<IStocktakeRepository>();

            var stocktake = Assert.Single(await repository.Query(new StocktakeQueryModel { ExLocationCode = "L-01" }));
            Assert.Equal(("ST1", "admin", "Cycle", "Rack", "L-01"), (stocktake.StockTakeKey, stocktake.Creator, stocktake.StockTakeTypeDesc, stocktake.ExAreaName, stocktake.ExLocationCode));
            // The task list filters by status and also takes Lpn from the joined location.
            var task = Assert.Single(await repository.StockTakeTaskList(new StocktakeQueryModel { StockTakeStatus = 1 }));
            Assert.Equal(("ST1", "admin", "LPN1", "Cycle", "L-01"), (task.StockTakeKey, task.Creator, task.Lpn, task.StockTakeTypeDesc, task.ExLocationCode));
        }

        [Fact]
        public async Task StocktakeDifference_QueryNamesLocationZoneAreaAndExportsAll()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var warehouse = await wms.Add(new WarehouseEntity { WhsName = "Main" });
            var area = await wms.Add(new AreaEntity { AreaName = "Rack", WhseId = warehouse.Id });
            var zone = await wms.Add(new ZoneEntity { ZoneName = "Dry", AreaId = area.Id });
            var location = await wms.Add(new LocationEntity { LocationCode = "L-01", Lane = "3", ZoneId = zone.Id });
            // The stored AreaId of 99 differs from the real area. The assertion below expects
            // area.Id, so AreaId comes from the location's zone and its area instead of the stored
            // column.
            await wms.Add(new StocktakeDifferenceEntity { StockTakeKey = "ST1", Sku = "SKU-1", LocId = location.Id, AreaId = 99, CreatedBy = admin.Id });
            await wms.Add(new StocktakeDifferenceEntity { StockTakeKey = "ST1", Sku = "SKU-2" });
            var repository = wms.Get<IStocktakeDifferenceRepository>();

            var difference = Assert.Single(await repository.Query(new StocktakeDifferenceQueryModel { ExLocationCode = "L-01" }));
            // Lane, zone, area and warehouse are reached through the chain location, zone, area,
            // warehouse that was set up above.
            Assert.Equal(("SKU-1", "admin", "3", "Dry", area.Id, "Rack", "Main"),
                (difference.Sku, difference.Creator, difference.Exlane, difference.ExZoneName, difference.AreaId, difference.ExAreaName, difference.ExWhsName));
            // In OriginalAll export mode, PageSize 1 is ignored and both ST1 rows come back,
            // newest first.
            var export = new StocktakeDifferenceQueryModel { StockTakeKey = "ST1", PageSize = 1, IsExport = true, Export = { Mode = ExportMode.OriginalAll } };
            Assert.Equal(new[] { "SKU-2", "SKU-1" }, (await repository.Query(export)).Select(d => d.Sku));
        }

        [Fact]
        public async Task TransmitLog_QueryFiltersUdfAndExportsAll_QueryAll()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            // The two rows put their batch text in different Udf columns: Udf2 for the first, Udf1
            // for the second.
            await wms.Add(new TransmitLogEntity { TransmitLogId = 1, TableName = "dy_task", Udf2 = "batch-7", CreatedBy = admin.Id });
            await wms.Add(new TransmitLogEntity { TransmitLogId = 2, TableName = "dy_task", Udf1 = "batch-8" });
            var repository = wms.Get<ITransmitLogRepository>();

            // "batch-7" appears only in the first row's Udf2, so only that row matches.
            var log = Assert.Single(await repository.Query(new TransmitLogQueryModel { Udf = "batch-7" }));
            Assert.Equal((1, "admin"), (log.TransmitLogId, log.Creator));
            // AllExcel export ignores PageSize 1 and returns both dy_task rows.
            var export = new TransmitLogQueryModel { TableName = "dy_task", PageSize = 1, IsExport = true, Export = { Mode = ExportMode.AllExcel } };
            Assert.Equal(2, (await repository.Query(export)).Count);
            // QueryAll filters on the exact TransmitLogId.
            Assert.Equal(2, Assert.Single(await repository.QueryAll(new TransmitLogQueryModel { TransmitLogId = 2 })).TransmitLogId);
        }
    }
}
