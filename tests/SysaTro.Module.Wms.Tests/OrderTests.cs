/*
 * Exercises the order repositories for receipts, shipments, pickings, palletizes, transfers and
 * their detail lines against rows written straight into a fresh in-memory module. Each test seeds
 * headers, lines, logistics tasks, areas, locations and dictionary items. It then checks the
 * filters, the display names filled in from related rows, the newest-first default order and
 * ExistsChild. An admin account is created first, so rows that carry its Id in CreatedBy can be
 * checked for a resolved Creator name.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.Common.Domain.DictItem;
using SysaTro.Module.Wms.Domain;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Inventory;
using SysaTro.Module.Wms.Domain.InventoryDetail;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.LogisticsTask;
using SysaTro.Module.Wms.Domain.Palletize;
using SysaTro.Module.Wms.Domain.Palletize.Models;
using SysaTro.Module.Wms.Domain.PalletizeDetail;
using SysaTro.Module.Wms.Domain.PalletizeDetail.Models;
using SysaTro.Module.Wms.Domain.Picking;
using SysaTro.Module.Wms.Domain.Picking.Models;
using SysaTro.Module.Wms.Domain.PickingDetail;
using SysaTro.Module.Wms.Domain.PickingDetail.Models;
using SysaTro.Module.Wms.Domain.Receipt;
using SysaTro.Module.Wms.Domain.Receipt.Models;
using SysaTro.Module.Wms.Domain.ReceiptDetail;
using SysaTro.Module.Wms.Domain.ReceiptDetail.Models;
using SysaTro.Module.Wms.Domain.Shipment;
using SysaTro.Module.Wms.Domain.Shipment.Models;
using SysaTro.Module.Wms.Domain.ShipmentDetail;
using SysaTro.Module.Wms.Domain.ShipmentDetail.Models;
using SysaTro.Module.Wms.Domain.Transfer;
using SysaTro.Module.Wms.Domain.Transfer.Models;
using SysaTro.Module.Wms.Domain.TransferDetail;
using SysaTro.Module.Wms.Domain.TransferDetail.Models;
using Xunit;

namespace SysaTro.Module.Wms.Tests
{
    public class OrderTests
    {
        [Fact]
        public async Task Receipt_QueryTaskListLookupsAndExistsChild()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var dock = await wms.Add(new AreaEntity { AreaName = "Dock" });
            await wms.Add(new DictItemEntity { GroupCode = "Wms", DictCode = "ReceiptType", Value = "1", Name = "Purchase" });
            // R1 is a received receipt created today by admin in area Dock with type 1. R2 is
            // finished, made by System and dated three days back, so each filter below can split
            // the two.
            var r1 = await wms.Add(new ReceiptEntity { ReceiptKey = "R1", ReceiptType = "1", AreaId = dock.Id, StorerKey = "S1", ReceiptStatus = ReceiptStatus.Received, CreatedBy = admin.Id, CreatedTime = DateTime.Today });
            var r2 = await wms.Add(new ReceiptEntity { ReceiptKey = "R2", ReceiptStatus = ReceiptStatus.Finished, MakerName = "System", CreatedTime = DateTime.Today.AddDays(-3) });
            var d1 = await wms.Add(new ReceiptDetailEntity { ParentId = r1.Id, ReceiptKey = "R1", StorerKey = "S9", Sku = "SKU-1", Remarks = "fragile" });
            await wms.Add(new LogisticsTaskEntity { SourceOrder = "R1", LogisticsStatus = LogisticsTaskStatus.Executing });
            await wms.Add(new LogisticsTaskEntity { SourceOrder = "R2", LogisticsStatus = LogisticsTaskStatus.Completed });
            var repository = wms.Get<IReceiptRepository>();

            // Only R1 is not finished. Its Creator, AreaName and ReceiptTypeDesc come from the
            // account, the area and the Wms/ReceiptType dictionary item matched on value 1.
            var open = Assert.Single(await repository.Query(new ReceiptQueryModel { IsFinished = false }));
            Assert.Equal(("R1", "admin", "Dock", "Purchase"), (open.ReceiptKey, open.Creator, open.AreaName, open.ReceiptTypeDesc));
            Assert.Equal("R2", Assert.Single(await repository.Query(new ReceiptQueryModel { IsFinished = true })).ReceiptKey);
            // HideSystem drops R2, whose MakerName is System, which leaves no finished receipt.
            Assert.Empty(await repository.Query(new ReceiptQueryModel { IsFinished = true, HideSystem = true }));
            // With yesterday as the bound, StartDate keeps only today's R1 and EndDate keeps only
            // R2 from three days back.
            Assert.Equal("R1", Assert.Single(await repository.Query(new ReceiptQueryModel { StartDate = DateTime.Today.AddDays(-1) })).ReceiptKey);
            Assert.Equal("R2", Assert.Single(await repository.Query(new ReceiptQueryModel { EndDate = DateTime.Today.AddDays(-1) })).ReceiptKey);
            // With no filter both receipts come back, the later-added R2 first.
            Assert.Equal(new[] { "R2", "R1" }, (await repository.QueryAll(new ReceiptQueryModel())).Select(r => r.ReceiptKey));

            // The Sku filter SKU matches the line SKU-1 although it is not the full code, while
            // SKU-9 matches nothing.
            var task = Assert.Single(await repository.PalletizeTaskList(new ReceiptQueryModel { Sku = "SKU" }));
            // Each task row joins a header to one line. Id and StorerKey come from the receipt
            // (S1), while DetailId, DetaliStorerKey and DetailRemarks come from the line (S9,
            // fragile).
            Assert.Equal((r1.Id, d1.Id, "S1", "S9", "fragile", "Dock"), (task.Id, task.DetailId, task.StorerKey, task.DetaliStorerKey, task.DetailRemarks, task.AreaName));
            Assert.Empty(await repository.PalletizeTaskList(new ReceiptQueryModel { Sku = "SKU-9" }));

            // QueryByKey is synchronous and returns null for an unknown key instead of throwing.
            var withLines = repository.QueryByKey("R1");
            Assert.Equal((r1.Id, "S1"), (withLines.Id, withLines.StorerKey));
            Assert.Equal(r2.Id, repository.QueryByKey("R2").Id);
            Assert.Null(repository.QueryByKey("R9"));
            // The status is passed as its int value, not as the enum.
            Assert.Equal("R2", Assert.Single(await repository.QueryByReceiptStatus((int)ReceiptStatus.Finished)).ReceiptKey);
            // r1 has a detail line and an executing task; r2 has no line and only a completed
            // task.
            Assert.True(await repository.ExistsChild(r1.Id));
            Assert.False(await repository.ExistsChild(r2.Id));
        }

        [Fact]
        public async Task ReceiptDetail_QueryByParent_QueryAll_RawSqlAndSkuLookup()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            // Two lines belong to receipt R1, whose external key is PO-77, and two belong to
            // parent 99, for which no receipt row exists. SKU-2 appears under both.
            var receipt = await wms.Add(new ReceiptEntity { ReceiptKey = "R1", ExternReceiptKey = "PO-77" });
            await wms.Add(new ReceiptDetailEntity { ParentId = receipt.Id, ReceiptKey = "R1", Sku = "SKU-1", SkuName = "Bolt", CreatedBy = admin.Id });
            await wms.Add(new ReceiptDetailEntity { ParentId = receipt.Id, ReceiptKey = "R1", Sku = "SKU-2", SkuName = "Nut" });
            await wms.Add(new ReceiptDetailEntity { ParentId = 99, ReceiptKey = "R9", Sku = "SKU-3", SkuName = "Washer" });
            await wms.Add(new ReceiptDetailEntity { ParentId = 99, ReceiptKey = "R9", Sku = "SKU-2", SkuName = "Nut" });
            var repository = wms.Get<IReceiptDetailRepository>();

            var model = new ReceiptDetailQueryModel { ParentId = receipt.Id };
            var details = await repository.Query(model);
            // Lines come back newest first, so details[1] is the first-added SKU-1, the only line
            // with a creator.
            Assert.Equal(new[] { "SKU-2", "SKU-1" }, details.Select(d => d.Sku));
            // Query also writes the row count for this parent, 2, back into the model's
            // TotalCount.
            Assert.Equal(("admin", 2L), (details[1].Creator, model.TotalCount));
            Assert.Equal(new[] { "SKU-2", "SKU-1" }, (await repository.QueryAll(new ReceiptDetailQueryModel { ParentId = receipt.Id })).Select(d => d.Sku));

            // Passing SKU-2 yields all four lines, including the SKU-1 and SKU-3 lines that share
            // a receipt key with a SKU-2 line. OrderNo is the receipt's external key. Lines under
            // parent 99 have no receipt, so their OrderNo prints empty, as does the unset serial
            // number.
            var pallets = await repository.QueryDGAsync("SKU-2");
            // The rows are sorted here, so only their content is compared, not the order the
            // repository returns.
            Assert.Equal(new[] { "|SKU-2|Nut|", "|SKU-3|Washer|", "PO-77|SKU-1|Bolt|", "PO-77|SKU-2|Nut|" },
                pallets.Select(p => $"{p.OrderNo}|{p.PackCode}|{p.PackName}|{p.SreialNo}").OrderBy(p => p));
            // An unknown SKU yields no rows.
            Assert.Empty(await repository.QueryDGAsync("SKU-0"));
            Assert.Equal("Washer", Assert.Single(await repository.QueryReciptDetailAsync("SKU-3")).SkuName);
        }

        [Fact]
        public async Task Shipment_QueryAllocationLookupsAndExistsChild()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var dock = await wms.Add(new AreaEntity { AreaName = "Dock" });
            await wms.Add(new DictItemEntity { GroupCode = "Wms", DictCode = "ShipmentType", Value = "10", Name = "Return" });
            // S1 is new, with a line and an executing task. S2 is confirmed, with two lines. S3 is
            // finished, made by System, of type 20, with only a queued task. S1 and S2 share type
            // 10, which the dictionary names Return.
            var s1 = await wms.Add(new ShipmentEntity { ShipmentKey = "S1", ShipmentType = "10", ShipmentStatus = EnumShipmentStatus.新建, Enabled = EnumEnabled.启用, Priority = 2, AreaId = dock.Id, CreatedBy = admin.Id });
            var s2 = await wms.Add(new ShipmentEntity { ShipmentKey = "S2", ShipmentType = "10", ShipmentStatus = EnumShipmentStatus.已确认, Enabled = EnumEnabled.启用, Priority = 1 });
            var s3 = await wms.Add(new ShipmentEntity { ShipmentKey = "S3", ShipmentType = "20", ShipmentStatus = EnumShipmentStatus.已完成, MakerName = "System" });
            var d1 = await wms.Add(new ShipmentDetailEntity { ParentId = s1.Id, ShipmentKey = "S1", OriginalQty = 5, QtyPicked = 1 });
            var d2 = await wms.Add(new ShipmentDetailEntity { ParentId = s2.Id, ShipmentKey = "S2", OriginalQty = 4, QtypreAllocated = 4 });
            await wms.Add(new ShipmentDetailEntity { ParentId = s2.Id, ShipmentKey = "S2", OriginalQty = 3, ShippedQty = 3 });
            await wms.Add(new LogisticsTaskEntity { SourceOrder = "S1", LogisticsStatus = LogisticsTaskStatus.执行中 });
            await wms.Add(new LogisticsTaskEntity { SourceOrder = "S3", LogisticsStatus = LogisticsTaskStatus.Queued });
            var repository = wms.Get<IShipmentRepository>();

            var open = await repository.Query(new ShipmentQueryModel { IsFinished = false });
            // S3 is left out as finished, and the open pair comes back newest first, so open[1] is
            // S1 with its resolved creator, area and type name.
            Assert.Equal(new[] { "S2", "S1" }, open.Select(s => s.ShipmentKey));
            Assert.Equal(("admin", "Dock", "Return"), (open[1].Creator, open[1].AreaName, open[1].ShipmentTypeDesc));
            Assert.Empty(await repository.Query(new ShipmentQueryModel { IsFinished = true, HideSystem = true }));
            Assert.Equal("S3", Assert.Single(await repository.QueryAll(new ShipmentQueryModel { ShipmentType = "20" })).ShipmentKey);

            // QueryByAutoAllocate takes no filter and returns only S1's line. The model-based
            // QueryAutoAllocate also returns d2, whose whole quantity is pre-allocated. Neither
            // returns S2's fully shipped line.
            var auto = Assert.Single(await repository.QueryByAutoAllocate());
            Assert.Equal((s1.Id, d1.Id), (auto.HeaderId, auto.DetailId));
            Assert.Equal(new[] { (s2.Id, d2.Id), (s1.Id, d1.Id) }, repository.QueryAutoAllocate(new ShipmentQueryModel()).Select(s => (s.HeaderId, s.DetailId)));
            // QueryPreAllocate returns only S1's line, and a ShipmentKey of S2 in the model leaves
            // the result empty, so the model's filters apply here as well.
            var pre = Assert.Single(repository.QueryPreAllocate(new ShipmentQueryModel()));
            Assert.Equal((s1.Id, d1.Id), (pre.HeaderId, pre.DetailId));
            Assert.Empty(repository.QueryPreAllocate(new ShipmentQueryModel { ShipmentKey = "S2" }));

            // S3 has no detail line and only a queued task, and is expected to have no child.
            Assert.True(await repository.ExistsChild(s1.Id));
            Assert.False(await repository.ExistsChild(s3.Id));
        }

        [Fact]
        public async Task ShipmentDetail_QueryByParent_QueryAllByKey()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            // Parent 1 has two lines and parent 2 has one, so each query must keep to its own
            // filter.
            await wms.Add(new ShipmentDetailEntity { ParentId = 1, ShipmentKey = "S1", OriginalQty = 1, CreatedBy = admin.Id });
            await wms.Add(new ShipmentDetailEntity { ParentId = 1, ShipmentKey = "S1", OriginalQty = 2 });
            await wms.Add(new ShipmentDetailEntity { ParentId = 2, ShipmentKey = "S2", OriginalQty = 3 });
            var repository = wms.Get<IShipmentDetailRepository>();

            var details = await repository.Query(new ShipmentDetailQueryModel { ParentId = 1 });
            // Newest first: quantity 2 was added after quantity 1, so the admin-created line is
            // details[1].
            Assert.Equal(new[] { 2m, 1m }, details.Select(d => d.OriginalQty));
            Assert.Equal("admin", details[1].Creator);
            // Here QueryAll filters on ShipmentKey rather than ParentId.
            Assert.Equal(3m, Assert.Single(await repository.QueryAll(new ShipmentDetailQueryModel { ShipmentKey = "S2" })).OriginalQty);
        }

        [Fact]
        public async Task Picking_QueryNamesLocations_TaskListKeepsIds_QueryAllAndExistsChild()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var location = await wms.Add(new LocationEntity { LocationCode = "L-01" });
            var station = await wms.Add(new LocationEntity { LocationCode = "PS-1" });
            var detail = await wms.Add(new ShipmentDetailEntity { ShipmentKey = "S1" });
            // P1 is tied to a shipment line, a storage location, a pick station and lot LOT1,
            // which has both an inventory header and an inventory detail. P2 has only lot LOT2,
            // with no stock, and is fully picked.
            var p1 = await wms.Add(new PickingEntity { PickingKey = "P1", ShipmentKey = "S1", ParentId = detail.Id, Loc = location.Id, PickStation = station.Id, Lot = "LOT1", QtyPicking = 5, QtyPicked = 2, CreatedBy = admin.Id, CreatedTime = DateTime.Today });
            var p2 = await wms.Add(new PickingEntity { PickingKey = "P2", ShipmentKey = "S2", Lot = "LOT2", QtyPicking = 1, QtyPicked = 1, CreatedTime = DateTime.Today });
            var stock = await wms.Add(new InventoryEntity { Lot = "LOT1" });
            var serial = await wms.Add(new InventoryDetailEntity { InventoryLot = "LOT1", Sku = "SKU-1" });
            await wms.Add(new LogisticsTaskEntity { SourceOrder = "S1", LogisticsStatus = LogisticsTaskStatus.Queued });
            var repository = wms.Get<IPickingRepository>();

            var picking = Assert.Single(await repository.Query(new PickingQueryModel { ShipmentKey = "S1" }));
            // The location and station codes come from the two location rows by Id. No pack
            // station was set, so PackStationCode is null.
            Assert.Equal(("P1", "admin", "S1", "L-01", "PS-1", null), (picking.PickingKey, picking.Creator, picking.ShipmentKey, picking.LocationCode, picking.PickStationCode, picking.PackStationCode));
            // A StartDate of today keeps both pickings, newest first.
            Assert.Equal(new[] { "P2", "P1" }, (await repository.QueryAll(new PickingQueryModel { StartDate = DateTime.Today })).Select(p => p.PickingKey));

            var task = Assert.Single(await repository.PickingTaskList(new PickingQueryModel()));
            // The task row keeps three Ids apart: PickingId is the picking, InventoryHeaderId is
            // the inventory row for LOT1, and Id is the inventory detail row, not the picking.
            Assert.Equal((p1.Id, stock.Id, serial.Id), (task.PickingId, task.InventoryHeaderId, task.Id));
            // P1's shipment S1 has a queued task; P2's shipment S2 has none.
            Assert.True(await repository.ExistsChild(p1.Id));
            Assert.False(await repository.ExistsChild(p2.Id));
        }

        [Fact]
        public async Task PickingDetail_QueryByParent_QueryAllByKey()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            // Query fills Creator for parent 1, and QueryAll filters on PickingKey and returns the
            // stored ParentId.
            await wms.Add(new PickingDetailEntity { ParentId = 1, PickingKey = "P1", CreatedBy = admin.Id });
            await wms.Add(new PickingDetailEntity { ParentId = 2, PickingKey = "P2" });
            var repository = wms.Get<IPickingDetailRepository>();

            Assert.Equal("admin", Assert.Single(await repository.Query(new PickingDetailQueryModel { ParentId = 1 })).Creator);
            Assert.Equal(2, Assert.Single(await repository.QueryAll(new PickingDetailQueryModel { PickingKey = "P2" })).ParentId);
        }

        [Fact]
        public async Task Palletize_QueryFilters_ExistsChildByPutawayStates()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            // Receipts R1 and R2 each have one logistics task, in different statuses, and
            // ExistsChild is expected to be true only for PL1.
            var p1 = await wms.Add(new PalletizeEntity { PalletizeKey = "PL1", ReceiptKey = "R1", Lpn = "LPN1", CreatedBy = admin.Id });
            var p2 = await wms.Add(new PalletizeEntity { PalletizeKey = "PL2", ReceiptKey = "R2", Lpn = "LPN2" });
            await wms.Add(new LogisticsTaskEntity { SourceOrder = "R1", LogisticsStatus = LogisticsTaskStatus.组盘待提交 });
            await wms.Add(new LogisticsTaskEntity { SourceOrder = "R2", LogisticsStatus = LogisticsTaskStatus.已完成 });
            var repository = wms.Get<IPalletizeRepository>();

            // Lpn picks out PL1, whose Creator resolves to admin.
            var pallet = Assert.Single(await repository.Query(new PalletizeQueryModel { Lpn = "LPN1" }));
            Assert.Equal(("PL1", "admin"), (pallet.PalletizeKey, pallet.Creator));
            Assert.True(await repository.ExistsChild(p1.Id));
            Assert.False(await repository.ExistsChild(p2.Id));
        }

        [Fact]
        public async Task PalletizeDetail_QueryByParent_QueryAllByKey()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            // The same split as for the picking details, keyed here on PalletizeKey.
            await wms.Add(new PalletizeDetailEntity { ParentId = 1, PalletizeKey = "PL1", CreatedBy = admin.Id });
            await wms.Add(new PalletizeDetailEntity { ParentId = 2, PalletizeKey = "PL2" });
            var repository = wms.Get<IPalletizeDetailRepository>();

            Assert.Equal("admin", Assert.Single(await repository.Query(new PalletizeDetailQueryModel { ParentId = 1 })).Creator);
            Assert.Equal(2, Assert.Single(await repository.QueryAll(new PalletizeDetailQueryModel { PalletizeKey = "PL2" })).ParentId);
        }

        [Fact]
        public async Task Transfer_QuerySplitsOpenAndFinished_QueryAll()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            await wms.Add(new DictItemEntity { GroupCode = "Wms", DictCode = "TransferType", Value = "1", Name = "Relocation" });
            // T1 in Picking counts as open and T2 in Submitted counts as finished. The dictionary
            // item names T1's type 1 Relocation.
            await wms.Add(new TransferEntity { TransferKey = "T1", TransferType = "1", TransferStatus = EnumTransferStatus.Picking, CreatedBy = admin.Id });
            await wms.Add(new TransferEntity { TransferKey = "T2", TransferStatus = EnumTransferStatus.Submitted });
            var repository = wms.Get<ITransferRepository>();

            var open = Assert.Single(await repository.Query(new TransferQueryModel { IsFinished = false }));
            Assert.Equal(("T1", "admin", "Relocation"), (open.TransferKey, open.Creator, open.TransferTypeDesc));
            Assert.Equal("T2", Assert.Single(await repository.Query(new TransferQueryModel { IsFinished = true })).TransferKey);
            // Without a filter both transfers return, newest first.
            Assert.Equal(new[] { "T2", "T1" }, (await repository.QueryAll(new TransferQueryModel())).Select(t => t.TransferKey));
        }

        [Fact]
        public async Task TransferDetail_QueryByParent_QueryAll()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            // Query by ParentId fills Creator from the account, and QueryAll filters on ParentId
            // alone.
            await wms.Add(new TransferDetailEntity { ParentId = 1, CreatedBy = admin.Id });
            await wms.Add(new TransferDetailEntity { ParentId = 2 });
            var repository = wms.Get<ITransferDetailRepository>();

            Assert.Equal("admin", Assert.Single(await repository.Query(new TransferDetailQueryModel { ParentId = 1 })).Creator);
            Assert.Equal(2, Assert.Single(await repository.QueryAll(new TransferDetailQueryModel { ParentId = 2 })).ParentId);
        }
    }
}
