/*
 * Checks the master-data repositories (area, zone, warehouse, facility, SKU, storer, container,
 * special storage and barcode) against a fresh Wms in each test. Each test adds a few rows through
 * Wms.Add, resolves the repository with Wms.Get, and asserts on filtering, joined display names,
 * ordering, paging counts written back to the query model, export modes and limits, and the
 * ExistsChild checks. Rows come back newest first throughout, and a creator account named "admin"
 * shows up as Creator.
 */
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Wms.Domain;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Area.Models;
using SysaTro.Module.Wms.Domain.BarcodeInfo;
using SysaTro.Module.Wms.Domain.BarcodeInfo.Models;
using SysaTro.Module.Wms.Domain.ContainerMasterData;
using SysaTro.Module.Wms.Domain.ContainerMasterData.Models;
using SysaTro.Module.Wms.Domain.Facility;
using SysaTro.Module.Wms.Domain.Facility.Models;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.SkuMasterData;
using SysaTro.Module.Wms.Domain.SkuMasterData.Models;
using SysaTro.Module.Wms.Domain.SpecialStorage;
using SysaTro.Module.Wms.Domain.SpecialStorage.Models;
using SysaTro.Module.Wms.Domain.StorerMasterData;
using SysaTro.Module.Wms.Domain.StorerMasterData.Models;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Warehouse.Models;
using SysaTro.Module.Wms.Domain.Zone;
using SysaTro.Module.Wms.Domain.Zone.Models;
using Xunit;

namespace SysaTro.Module.Wms.Tests
{
    public class MasterDataTests
    {
        [Fact]
        public async Task Area_QueryNamesCreatorAndWarehouse_QueryAllAndExistsChild()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var warehouse = await wms.Add(new WarehouseEntity { WhsCode = "WH1", WhsName = "Main" });
            var dock = await wms.Add(new AreaEntity { AreaCode = "A1", AreaName = "Dock", WhseId = warehouse.Id, CreatedBy = admin.Id });
            var rack = await wms.Add(new AreaEntity { AreaCode = "A2", AreaName = "Rack", WhseId = 99 });
            await wms.Add(new ZoneEntity { AreaId = dock.Id });
            var repository = wms.Get<IAreaRepository>();

            // The AreaCode filter also searches the area name, so "ock" finds Dock even though its
            // code is A1.
            var model = new AreaQueryModel { AreaCode = "ock" };
            var area = Assert.Single(await repository.Query(model));
            // The warehouse name is joined in through WhseId, and TotalCount reports the single
            // match.
            Assert.Equal(("A1", "admin", "Main", 1L), (area.AreaCode, area.Creator, area.WhsName, model.TotalCount));

            var all = await repository.QueryAll(new AreaQueryModel());
            Assert.Equal(new[] { "A2", "A1" }, all.Select(a => a.AreaCode));
            // Rack points at warehouse 99, which does not exist, so the join leaves WhsName null
            // instead of dropping the row.
            Assert.Null(all[0].WhsName);
            // Dock has a zone pointing at it, so it has a child; Rack has none.
            Assert.True(await repository.ExistsChild(dock.Id));
            Assert.False(await repository.ExistsChild(rack.Id));
        }

        [Fact]
        public async Task Zone_QueryJoinsAreaAndWarehouse_QueryAllAndExistsChild()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var warehouse = await wms.Add(new WarehouseEntity { WhsName = "Main" });
            var area = await wms.Add(new AreaEntity { AreaName = "Dock", WhseId = warehouse.Id });
            var z1 = await wms.Add(new ZoneEntity { ZoneCode = "Z1", ZoneName = "Cold", AreaId = area.Id, Lane = "1", LocationCategory = "Rack", CreatedBy = admin.Id });
            var z2 = await wms.Add(new ZoneEntity { ZoneCode = "Z2", ZoneName = "Dry", AreaId = area.Id, Lane = "2" });
            await wms.Add(new LocationEntity { ZoneId = z1.Id });
            var repository = wms.Get<IZoneRepository>();

            // The ZoneCode filter also matches the zone name, so "Cold" finds Z1. The area and
            // warehouse names are joined through the zone's area.
            var zone = Assert.Single(await repository.Query(new ZoneQueryModel { ZoneCode = "Cold" }));
            Assert.Equal(("Z1", "admin", "Dock", "Main"), (zone.ZoneCode, zone.Creator, zone.AreaName, zone.WhsName));
            // The Lane and LocationCategory filters each pick exactly one zone.
            Assert.Equal("Z2", Assert.Single(await repository.QueryAll(new ZoneQueryModel { Lane = "2" })).ZoneCode);
            Assert.Equal("Z1", Assert.Single(await repository.QueryAll(new ZoneQueryModel { LocationCategory = "Rack" })).ZoneCode);
            // Only Z1 has a location, so only Z1 reports a child.
            Assert.True(await repository.ExistsChild(z1.Id));
            Assert.False(await repository.ExistsChild(z2.Id));
        }

        [Fact]
        public async Task Warehouse_QueryFiltersCodeOrNameAndEnabled_QueryAllAndExistsChild()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var main = await wms.Add(new WarehouseEntity { WhsCode = "WH1", WhsName = "Main", Enabled = EcEnabled.启用, CreatedBy = admin.Id });
            var spare = await wms.Add(new WarehouseEntity { WhsCode = "WH2", WhsName = "Spare" });
            await wms.Add(new AreaEntity { WhseId = main.Id });
            var repository = wms.Get<IWarehouseRepository>();

            // "Mai" matches through the name Main, and the Enabled filter keeps only the warehouse
            // marked 启用. Spare is never given that value.
            var found = Assert.Single(await repository.Query(new WarehouseQueryModel { WhsCode = "Mai", Enabled = EnumEnabled.启用 }));
            Assert.Equal(("WH1", "admin"), (found.WhsCode, found.Creator));
            // "WH" matches both codes, so QueryAll returns two rows.
            Assert.Equal(2, (await repository.QueryAll(new WarehouseQueryModel { WhsCode = "WH" })).Count);
            // Main has an area, so it has a child; Spare has none.
            Assert.True(await repository.ExistsChild(main.Id));
            Assert.False(await repository.ExistsChild(spare.Id));
        }

        [Fact]
        public async Task Facility_QueryFiltersByStationAndNamesJoinedTables_QueryAll()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            var warehouse = await wms.Add(new WarehouseEntity { WhsName = "Main" });
            var area = await wms.Add(new AreaEntity { AreaName = "Dock" });
            var zone = await wms.Add(new ZoneEntity { ZoneName = "Cold" });
            var station = await wms.Add(new LocationEntity { StationCode = "ST-1" });
            await wms.Add(new FacilityEntity { FacilityCode = "F1", WhseId = warehouse.Id, AreaId = area.Id, ZoneId = zone.Id, LocationId = station.Id, CreatedBy = admin.Id });
            await wms.Add(new FacilityEntity { FacilityCode = "F2", AreaId = area.Id });
            var repository = wms.Get<IFacilityRepository>();

            // The StationCode filter goes through the facility's location. F2 has no location, so
            // only F1 matches.
            var facility = Assert.Single(await repository.Query(new FacilityQueryModel { StationCode = "ST-1" }));
            Assert.Equal(("F1", "Cold", "Dock", "Main", "ST-1", "admin"),
                (facility.FacilityCode, facility.ZoneName, facility.AreaName, facility.WhsName, facility.StationCode, facility.Creator));
            // Both facilities share the area, so both return, newest first.
            Assert.Equal(new[] { "F2", "F1" }, (await repository.QueryAll(new FacilityQueryModel { AreaId = area.Id })).Select(f => f.FacilityCode));
        }

        [Fact]
        public async Task SkuMasterData_QueryExportsInCustomMode_QuerySpecialAndExistsChild()
        {
            var wms = new Wms();
            var bolt = await wms.Add(new SkuMasterDataEntity { Sku = "SKU-1", SkuName = "Bolt", SkuGroup = "HAZ", Enabled = 1, Special = 1 });
            var nut = await wms.Add(new SkuMasterDataEntity { Sku = "SKU-2", SkuName = "Nut", Enabled = 1 });
            await wms.Add(new SpecialStorageEntity { SpecialFlag = "HAZ" });
            var repository = wms.Get<ISkuMasterDataRepository>();

            // Both SKUs match "SKU". A page of size 1 holds the newer SKU-2, and TotalCount is
            // still 2.
            var page = new SkuMasterDataQueryModel { Sku = "SKU", PageSize = 1 };
            Assert.Equal("SKU-2", Assert.Single(await repository.Query(page)).Sku);
            Assert.Equal(2, page.TotalCount);
            // Custom export mode ignores PageSize 1 and returns both rows.
            var export = new SkuMasterDataQueryModel { Sku = "SKU", PageSize = 1, IsExport = true, Export = { Mode = ExportMode.Custom } };
            Assert.Equal(2, (await repository.Query(export)).Count);
            Assert.Equal("SKU-1", Assert.Single(await repository.QueryAll(new SkuMasterDataQueryModel { Sku = "SKU-1" })).Sku);
            // QuerySpecial returns only the SKU with Special set to 1.
            Assert.Equal("SKU-1", Assert.Single(await repository.QuerySpecial()).Sku);
            // Bolt carries SkuGroup HAZ, matching the added SpecialFlag, and has Special set; nut
            // has neither and reports no child.
            Assert.True(await repository.ExistsChild(bolt.Id));
            Assert.False(await repository.ExistsChild(nut.Id));
        }

        [Fact]
        public async Task StorerMasterData_QueryPagesOrListsAll()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            await wms.Add(new StorerMasterDataEntity { StorerKey = "ST1", CompanyShortNme = "Acme Ltd", CreatedBy = admin.Id });
            await wms.Add(new StorerMasterDataEntity { StorerKey = "ST2", CompanyShortNme = "Acme Inc" });
            await wms.Add(new StorerMasterDataEntity { StorerKey = "ST3", CompanyShortNme = "Other" });
            var repository = wms.Get<IStorerMasterDataRepository>();

            // Two storers contain "Acme". In newest-first order, page 2 of size 1 is ST1, and
            // TotalCount is 2.
            var model = new StorerMasterDataQueryModel { CompanyShortNme = "Acme", PageSize = 1, PageIndex = 2 };
            var storer = Assert.Single(await repository.Query(model));
            Assert.Equal(("ST1", "admin", 2L), (storer.StorerKey, storer.Creator, model.TotalCount));
            // With IsPaging false, PageSize 1 is ignored and every match is returned.
            var all = await repository.Query(new StorerMasterDataQueryModel { CompanyShortNme = "Acme", PageSize = 1, IsPaging = false });
            Assert.Equal(new[] { "ST2", "ST1" }, all.Select(s => s.StorerKey));
        }

        [Fact]
        public async Task ContainerMasterData_QueryAndQueryAllMatchNamePartAndSku()
        {
            var wms = new Wms();
            var admin = await wms.Account("admin");
            await wms.Add(new ContainerMasterDataEntity { ContainerCode = "C1", ContainerName = "Blue pallet", CreatedBy = admin.Id });
            await wms.Add(new ContainerMasterDataEntity { ContainerCode = "C2", ContainerName = "Red pallet", Sku = "SKU-2" });
            var repository = wms.Get<IContainerMasterDataRepository>();

            // "pallet" matches part of both names. Query and QueryAll give the same newest-first
            // order.
            var model = new ContainerMasterDataQueryModel { ContainerName = "pallet" };
            Assert.Equal(new[] { "C2", "C1" }, (await repository.Query(model)).Select(c => c.ContainerCode));
            var all = await repository.QueryAll(model);
            Assert.Equal(new[] { "C2", "C1" }, all.Select(c => c.ContainerCode));
            Assert.Equal("admin", all[1].Creator);
            // Adding the Sku filter narrows the list to C2, the only container with a SKU.
            Assert.Equal("C2", Assert.Single(await repository.QueryAll(new ContainerMasterDataQueryModel { ContainerName = "pallet", Sku = "SKU-2" })).ContainerCode);
        }

        [Fact]
        public async Task SpecialStorage_QueryNamesArea_QuerySpecialAndExistsChild()
        {
            var wms = new Wms();
            var area = await wms.Add(new AreaEntity { AreaName = "Cage" });
            // Only HAZ allows consolidation and has an area, so the filter below returns it with
            // the joined area name.
            var haz = await wms.Add(new SpecialStorageEntity { SpecialFlag = "HAZ", AreaId = area.Id, AllowConsolidation = 1 });
            var cold = await wms.Add(new SpecialStorageEntity { SpecialFlag = "COLD" });
            await wms.Add(new LocationEntity { SpecialFlag = "HAZ" });
            var repository = wms.Get<ISpecialStorageRepository>();

            var found = Assert.Single(await repository.Query(new SpecialStorageQueryModel { AllowConsolidation = 1 }));
            Assert.Equal(("HAZ", "Cage"), (found.SpecialFlag, found.AreaName));
            // QuerySpecial returns both special storages.
            Assert.Equal(2, (await repository.QuerySpecial()).Count);
            // A location carries the HAZ flag, so HAZ has a child; COLD has none.
            Assert.True(await repository.ExistsChild(haz.Id));
            Assert.False(await repository.ExistsChild(cold.Id));
        }

        [Fact]
        public async Task BarcodeInfo_QueryPagesOrExportsAll_QueryAllHonoursTheExportLimit()
        {
            var wms = new Wms();
            await wms.Add(new BarcodeInfoEntity { Lpn = "P1", IsEmpty = true });
            await wms.Add(new BarcodeInfoEntity { Lpn = "P2", IsEmpty = true });
            await wms.Add(new BarcodeInfoEntity { Lpn = "P3" });
            var repository = wms.Get<IBarcodeInfoRepository>();

            // Two barcodes are empty. Page 1 of size 1 holds the newer P2, and TotalCount counts
            // both.
            var page = new BarcodeInfoQueryModel { IsEmpty = true, PageSize = 1 };
            Assert.Equal("P2", Assert.Single(await repository.Query(page)).Lpn);
            Assert.Equal(2, page.TotalCount);
            // Select export mode keeps the paging, so only P2 comes back.
            var selected = new BarcodeInfoQueryModel { IsEmpty = true, PageSize = 1, IsExport = true, Export = { Mode = ExportMode.Select } };
            Assert.Equal("P2", Assert.Single(await repository.Query(selected)).Lpn);
            // OriginalAll export mode ignores PageSize and returns both empty barcodes.
            var export = new BarcodeInfoQueryModel { IsEmpty = true, PageSize = 1, IsExport = true, Export = { Mode = ExportMode.OriginalAll } };
            Assert.Equal(2, (await repository.Query(export)).Count);
            // With a limit of 1 below the 2 matches, the export returns nothing and ExportCount
            // records 2.
            export.Export.MaxCount = 1;
            Assert.Empty(await repository.Query(export));
            Assert.Equal(2, export.ExportCount);

            // QueryAll with no filter sees all 3 rows. That exceeds MaxCount 2, so the result is
            // empty and ExportCount is 3.
            var all = new BarcodeInfoQueryModel { Export = { MaxCount = 2 } };
            Assert.Empty(await repository.QueryAll(all));
            Assert.Equal(3, all.ExportCount);
            // With the default model, no limit blocks the list, and the newest row, P3, comes
            // first.
            Assert.Equal("P3", (await repository.QueryAll(new BarcodeInfoQueryModel()))[0].Lpn);
        }
    }
}
