/*
 * Each test seeds a fresh module and asserts one rule through a real repository. The rules are
 * that empty filters are skipped, unmatched joins keep their rows and paging counts every row.
 * Null comparisons match nothing while text comparisons ignore case, a null from a join does not
 * overwrite a set value, and an exceeded export cap returns nothing. Most tests go through Zones,
 * which builds a new database on each call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.Picking;
using SysaTro.Module.Wms.Domain.Picking.Models;
using SysaTro.Module.Wms.Domain.Receipt;
using SysaTro.Module.Wms.Domain.Receipt.Models;
using SysaTro.Module.Wms.Domain.SpecialStorage;
using SysaTro.Module.Wms.Domain.Zone;
using SysaTro.Module.Wms.Domain.Zone.Models;
using Xunit;

namespace SysaTro.Module.Wms.Tests
{
    /// <summary>The query rules every repository rests on, through the zone repository.</summary>
    public class QueryRuleTests
    {
        /// <summary>
        /// Zone B points at area 99, which is never added, so it is the only row with no area
        /// match; the other zones point at Dock. Each call returns a repository over its own new
        /// database.
        /// </summary>
        private static async Task<IZoneRepository> Zones(params string[] codes)
        {
            var wms = new Wms();
            var area = await wms.Add(new AreaEntity { AreaName = "Dock" });
            foreach (var code in codes)
                await wms.Add(new ZoneEntity { ZoneCode = code, ZoneName = "Zone " + code, AreaId = code == "B" ? 99 : area.Id });
            return wms.Get<IZoneRepository>();
        }

        [Fact]
        public async Task WhereNotNull_SkipsANullOrEmptyFilterAndAppliesAGivenOne()
        {
            var zones = await Zones("A", "B", "C");

            // Empty strings and null count as no filter, so all three zones return.
            Assert.Equal(3, (await zones.Query(new ZoneQueryModel { ZoneCode = "", ZoneType = null, Lane = "" })).Count);
            Assert.Equal("B", Assert.Single(await zones.Query(new ZoneQueryModel { ZoneCode = "B" })).ZoneCode);
            // A set Lane filter still applies alongside ZoneCode. No zone has a lane, so nothing
            // matches.
            Assert.Empty(await zones.Query(new ZoneQueryModel { ZoneCode = "B", Lane = "1" }));
        }

        [Fact]
        public async Task LeftJoin_KeepsRowsWithoutAMatch()
        {
            var zones = await Zones("A", "B");

            var all = await zones.QueryAll(new ZoneQueryModel());
            // B keeps its row with a null AreaName. No warehouse exists, so WhsName is null for
            // every zone.
            Assert.Equal(new[] { ("B", null), ("A", "Dock") }, all.Select(z => (z.ZoneCode, z.AreaName)));
            Assert.All(all, z => Assert.Null(z.WhsName));
        }

        [Fact]
        public async Task Paging_TakesThePageInThePagesSortAndCountsAllRows()
        {
            // Ids follow the add order C=1, A=2, D=3, B=4, E=5, so code order and Id order differ.
            var zones = await Zones("C", "A", "D", "B", "E");

            var byId = new ZoneQueryModel { PageIndex = 2, PageSize = 2 };
            // The default order is newest Id first: E B D A C. Page 2 of size 2 holds the third
            // and fourth rows, D and A, while TotalCount counts all five.
            Assert.Equal(new[] { "D", "A" }, (await zones.Query(byId)).Select(z => z.ZoneCode));
            Assert.Equal(5, byId.TotalCount);
            var byCode = new ZoneQueryModel { PageIndex = 2, PageSize = 2, Sort = new List<Sort> { new Sort { OrderBy = "ZoneCode" } } };
            // Ascending by code gives A B C D E, so page 2 is C D. Descending gives E D C B A, so
            // page 2 is C B and page 3 holds only the leftover A.
            Assert.Equal(new[] { "C", "D" }, (await zones.Query(byCode)).Select(z => z.ZoneCode));
            byCode.Sort[0].Type = SortType.Desc;
            Assert.Equal(new[] { "C", "B" }, (await zones.Query(byCode)).Select(z => z.ZoneCode));
            byCode.PageIndex = 3;
            Assert.Equal(new[] { "A" }, (await zones.Query(byCode)).Select(z => z.ZoneCode));
        }

        [Fact]
        public async Task Comparisons_ANullIsNeitherEqualNorUnequalAndTextIgnoresCase()
        {
            var wms = new Wms();
            var noFlag = await wms.Add(new SpecialStorageEntity());
            var cold = await wms.Add(new SpecialStorageEntity { SpecialFlag = "cold" });
            await wms.Add(new LocationEntity());
            await wms.Add(new LocationEntity { SpecialFlag = "COLD" });
            var storages = wms.Get<ISpecialStorageRepository>();
            // Two nulls do not match: the flagless storage has a flagless location yet no child,
            // while cold matches COLD.
            Assert.False(await storages.ExistsChild(noFlag.Id));
            Assert.True(await storages.ExistsChild(cold.Id));

            await wms.Add(new ReceiptEntity { ReceiptKey = "R1" });
            await wms.Add(new ReceiptEntity { ReceiptKey = "R2", MakerName = "Clerk" });
            await wms.Add(new ReceiptEntity { ReceiptKey = "R3", MakerName = "system" });
            // HideSystem drops R3 with its lowercase system and also R1, which has no maker,
            // keeping only R2.
            Assert.Equal("R2", Assert.Single(await wms.Get<IReceiptRepository>().Query(new ReceiptQueryModel { HideSystem = true })).ReceiptKey);

            var zones = await Zones("A", "B");
            Assert.Equal("B", Assert.Single(await zones.Query(new ZoneQueryModel { ZoneCode = "b" })).ZoneCode);
        }

        [Fact]
        public async Task Select_ANullLeavesTheValueAnEarlierMemberSet()
        {
            var wms = new Wms();
            await wms.Add(new PickingEntity { PickingKey = "P1", ShipmentKey = "S1", ParentId = 99 });

            // ParentId 99 matches no shipment detail, and the picking's own ShipmentKey must
            // survive the null from that join.
            Assert.Equal("S1", Assert.Single(await wms.Get<IPickingRepository>().Query(new PickingQueryModel())).ShipmentKey);
        }

        [Fact]
        public async Task ExportLimit_QueryAllReturnsNothingPastItAndEverythingUpToIt()
        {
            var zones = await Zones("A", "B", "C");

            // Export is filled by a nested initializer, so the model must already hold an Export
            // object. Three rows over a cap of 2 return nothing while ExportCount still reports 3,
            // and a cap equal to the row count returns every row.
            var over = new ZoneQueryModel { Export = { MaxCount = 2 } };
            Assert.Empty(await zones.QueryAll(over));
            Assert.Equal(3, over.ExportCount);
            Assert.Equal(3, (await zones.QueryAll(new ZoneQueryModel { Export = { MaxCount = 3 } })).Count);
        }
    }
}
