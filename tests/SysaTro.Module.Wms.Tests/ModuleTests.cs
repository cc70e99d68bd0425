/*
 * Checks the module's startup and its shared helpers. The first test builds a Wms host from flat
 * configuration keys, then resolves the database context, each repository interface and the bound
 * WmsConfig from its service provider. The second test covers enum description lookups, the
 * mode-to-marks conversion and a byte-range string decode. It uses a local attribute and enum to
 * reach cases the module's own enums do not have.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.BarcodeInfo;
using SysaTro.Module.Wms.Domain.ContainerMasterData;
using SysaTro.Module.Wms.Domain.EnumCommon;
using SysaTro.Module.Wms.Domain.Facility;
using SysaTro.Module.Wms.Domain.Inventory;
using SysaTro.Module.Wms.Domain.InventoryDetail;
using SysaTro.Module.Wms.Domain.InventoryHold;
using SysaTro.Module.Wms.Domain.InventoryMove;
using SysaTro.Module.Wms.Domain.Palletize;
using SysaTro.Module.Wms.Domain.PalletizeDetail;
using SysaTro.Module.Wms.Domain.Picking;
using SysaTro.Module.Wms.Domain.PickingDetail;
using SysaTro.Module.Wms.Domain.Receipt;
using SysaTro.Module.Wms.Domain.ReceiptDetail;
using SysaTro.Module.Wms.Domain.Shipment;
using SysaTro.Module.Wms.Domain.ShipmentDetail;
using SysaTro.Module.Wms.Domain.SkuMasterData;
using SysaTro.Module.Wms.Domain.SpecialStorage;
using SysaTro.Module.Wms.Domain.Stocktake;
using SysaTro.Module.Wms.Domain.StocktakeDifference;
using SysaTro.Module.Wms.Domain.StorerMasterData;
using SysaTro.Module.Wms.Domain.Transfer;
using SysaTro.Module.Wms.Domain.TransferDetail;
using SysaTro.Module.Wms.Domain.TransmitLog;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Domain.Zone;
using SysaTro.Module.Wms.Infrastructure;
using SysaTro.Module.Wms.Infrastructure.Repositories;
using Xunit;

namespace SysaTro.Module.Wms.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void Start_RegistersTheDbContextEveryRepositoryAndTheBoundSettings()
        {
            // Keys follow the configuration binder's colon path, where a numeric segment is a list
            // index, so each block becomes the first element of its list; PathRoute:0 nests one
            // more list inside the first path.
            var wms = new Wms(new Dictionary<string, string>
            {
                ["Wms:PathTemplateConfig:0:PathType"] = "OutBound",
                ["Wms:PathTemplateConfig:0:Path"] = "IN01-A01",
                ["Wms:PathTemplateConfig:0:PathRoute:0:StationCode"] = "IN01",
                ["Wms:InterfaceConfig:0:Type"] = "External",
                ["Wms:TransmitLogConfig:0:TableName"] = "dy_task",
            });

            // The context must come back as the module's own WmsDbContext, not merely as some
            // IDbContext.
            Assert.IsType<WmsDbContext>(wms.Get<IDbContext>());
            // Each of these 26 interfaces must resolve. GetService returns null for a type that is
            // not registered, and IsAssignableFrom fails on null as well as on a wrong type.
            foreach (var type in new[]
            {
                typeof(IAreaRepository), typeof(IZoneRepository), typeof(IWarehouseRepository), typeof(IFacilityRepository),
                typeof(ISkuMasterDataRepository), typeof(IStorerMasterDataRepository), typeof(IContainerMasterDataRepository),
                typeof(ISpecialStorageRepository), typeof(IBarcodeInfoRepository), typeof(IReceiptRepository),
                typeof(IReceiptDetailRepository), typeof(IShipmentRepository), typeof(IShipmentDetailRepository),
                typeof(IPickingRepository), typeof(IPickingDetailRepository), typeof(IPalletizeRepository),
                typeof(IPalletizeDetailRepository), typeof(ITransferRepository), typeof(ITransferDetailRepository),
                typeof(IStocktakeRepository), typeof(IStocktakeDifferenceRepository), typeof(IInventoryRepository),
                typeof(IInventoryDetailRepository), typeof(IInventoryHoldRepository), typeof(IInventoryMoveRepository),
                typeof(ITransmitLogRepository),
            })
                Assert.IsAssignableFrom(type, wms.Services.GetService(type));

            var config = wms.Get<WmsConfig>();
            var path = Assert.Single(config.PathTemplateConfig);
            // Enabled and the route's StationType are never set in the keys, so these assertions
            // pin their values after binding: Yes and Station.
            Assert.Equal((PathType.OutBound, "IN01-A01", Enabled.Yes), (path.PathType, path.Path, path.Enabled));
            Assert.Equal(("IN01", StationType.Station), (path.PathRoute[0].StationCode, path.PathRoute[0].StationType));
            Assert.Equal(InterfaceType.External, Assert.Single(config.InterfaceConfig).Type);
            Assert.Equal("dy_task", Assert.Single(config.TransmitLogConfig).TableName);
            // No TacticsConfig keys were given, yet the list must be empty rather than null.
            Assert.Empty(config.TacticsConfig);
        }

        /// <summary>
        /// Puts a value under the DescriptionEN key so that GetCustomValue has an English entry to
        /// find.
        /// </summary>
        private class EnAttribute : CustomAttriAttribute
        {
            public EnAttribute(string english) => Values = new[] { new CusKeyValue { Key = "DescriptionEN", Value = english } };
        }

        /// <summary>
        /// The three members cover three cases: a Description plus an English custom value, a
        /// Description plus a CustomAttri holding no values, and no attributes at all.
        /// </summary>
        private enum Sample
        {
            [Description("入库"), En("Inbound")]
            In,
            [Description("出库"), CustomAttri]
            Out,
            Plain
        }

        [Fact]
        public void Helpers_DescribeEnumsConvertModesAndDecodeBytes()
        {
            Assert.Equal("混合", WorkStationMode.Mixed.GetDescription());
            // With no Description attribute the lookup gives null, not the member name.
            Assert.Null(Sample.Plain.GetDescription());
            // With no key given, GetCustomValue reads DescriptionEN. An absent key such as
            // DescriptionJP, or a CustomAttri holding no values, falls back to the Description
            // text.
            Assert.Equal("Inbound", Sample.In.GetCustomValue());
            Assert.Equal("入库", Sample.In.GetCustomValue("DescriptionJP"));
            Assert.Equal("出库", Sample.Out.GetCustomValue());
            Assert.Equal("调拨", PathType.Transfer.GetCustomValue());

            // Assert.Equal on lists also compares order, so these lines pin both the marks and
            // their sequence: InBound gives 4 then 2, OutBound gives 3 then 2, and Mixed gives 2,
            // 3, 4.
            Assert.Equal(new List<int> { 4, 2 }, WorkStationMode.InBound.Convert2TaskHouseMarks());
            Assert.Equal(new List<int> { 3, 2 }, WorkStationMode.OutBound.Convert2TaskHouseMarks());
            Assert.Equal(new List<int> { 2, 3, 4 }, WorkStationMode.Mixed.Convert2TaskHouseMarks());

            // The index and count are in bytes. Each of the two leading characters takes three
            // bytes in UTF-8, so bytes 6 to 8 hold WMS.
            Assert.Equal("WMS", Encoding.UTF8.GetBytes("仓库WMS").GetString(6, 3));
        }
    }
}
