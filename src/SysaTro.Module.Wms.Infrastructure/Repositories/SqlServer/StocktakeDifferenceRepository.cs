/*
 * Builds one database query over stocktake difference records: it adds filters from the query
 * model, left-joins account, location, zone, area and warehouse data, and projects their names
 * onto each record. It then either loads every matching row for a full export or returns one page.
 * Results also flow back through the model, which receives ExportCount or TotalCount.
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Abstractions.SqlQueryable;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.Wms.Domain.StocktakeDifference;
using SysaTro.Module.Wms.Domain.StocktakeDifference.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    
    
    public class StocktakeDifferenceRepository : RepositoryAbstract<StocktakeDifferenceEntity>, IStocktakeDifferenceRepository
    {
        
        
        public StocktakeDifferenceRepository(IDbContext context) : 
                base(context)
        {
        }
        
        
        public async Task<IList<StocktakeDifferenceEntity>> Query(StocktakeDifferenceQueryModel model)
        {
            Paging paging = model.Paging();
            INetSqlQueryable<StocktakeDifferenceEntity> query = this.Db.Find();
            query.WhereNotNull(model.StockTakeKey, (m => (m.StockTakeKey == model.StockTakeKey)));
            query.WhereNotNull(model.WhseId, (m => (m.WhseId == model.WhseId)));
            query.WhereNotNull(model.AreaId, (m => (m.AreaId == model.AreaId)));
            query.WhereNotNull(model.ZoneId, (m => (m.ZoneId == model.ZoneId)));
            // Sku and Lpn match by substring through Contains; the other filters require exact
            // equality.
            query.WhereNotNull(model.Sku, (m => m.Sku.Contains(model.Sku)));
            query.WhereNotNull(model.LocId, (m => (m.LocId == model.LocId)));
            query.WhereNotNull(model.Lpn, (m => m.Lpn.Contains(model.Lpn)));
            query.WhereNotNull(model.Ctn, (m => (m.Ctn == model.Ctn)));
            query.WhereNotNull(model.Lot, (m => (m.Lot == model.Lot)));
            query.WhereNotNull(model.Enabled, (m => (m.Enabled == model.Enabled)));
            query.WhereNotNull(model.Lottable03, (m => (m.Lottable03 == model.Lottable03)));
            query.WhereNotNull(model.Lottable04, (m => (m.Lottable04 == model.Lottable04)));
            query.WhereNotNull(model.Lottable05, (m => (m.Lottable05 == model.Lottable05)));
            query.WhereNotNull(model.Lottable06, (m => (m.Lottable06 == model.Lottable06)));
            query.WhereNotNull(model.Lottable07, (m => (m.Lottable07 == model.Lottable07)));
            query.WhereNotNull(model.Lottable08, (m => (m.Lottable08 == model.Lottable08)));
            query.WhereNotNull(model.Lottable09, (m => (m.Lottable09 == model.Lottable09)));
            query.WhereNotNull(model.Lottable10, (m => (m.Lottable10 == model.Lottable10)));
            // The joins chain from location to zone, area and warehouse, so the zone, area and
            // warehouse names come from the record's location, not from its own ZoneId, AreaId or
            // WhseId. Because these are left joins, a record with no matching row is kept.
            var result = query
                .LeftJoin<SysaTro.Module.Cms.Domain.Account.AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id)
                .LeftJoin<SysaTro.Module.Wms.Domain.Location.LocationEntity>((t1, t2, t3) => t1.LocId == t3.Id)
                .LeftJoin<SysaTro.Module.Wms.Domain.Zone.ZoneEntity>((t1, t2, t3, t4) => t3.ZoneId == t4.Id)
                .LeftJoin<SysaTro.Module.Wms.Domain.Area.AreaEntity>((t1, t2, t3, t4, t5) => t4.AreaId == t5.Id)
                .LeftJoin<SysaTro.Module.Wms.Domain.Warehouse.WarehouseEntity>((t1, t2, t3, t4, t5, t6) => t5.WhseId == t6.Id);
            // This filter goes on the joined query because the location code only exists on t3.
            result.WhereNotNull(model.ExLocationCode, (t1, t2, t3, t4, t5, t6) => t3.LocationCode == model.ExLocationCode);
            // The default newest-first order applies only when the caller gave no sort fields.
            if (!paging.OrderBy.Any())
            {
                result.OrderByDescending((t1, t2, t3, t4, t5, t6) => t1.Id);
            }
            result.Select((t1, t2, t3, t4, t5, t6) => new 
            {
                t1 = t1, 
                Creator = t2.Name, 
                Exlane = t3.Lane, 
                ExLocationCode = t3.LocationCode, 
                ExZoneName = t4.ZoneName, 
                AreaId = t5.Id, 
                ExAreaName = t5.AreaName, 
                ExWhsName = t6.WhsName
            });
            // A full export counts the rows first. When that count is over the limit, it returns
            // an empty list instead of loading every row.
            if ((model.IsExport && (model.Export.Mode == ExportMode.OriginalAll)))
            {
                model.ExportCount = await result.CountAsync();
                if (model.IsOutOfExportCountLimit)
                {
                    return new List<StocktakeDifferenceEntity>();
                }
                else
                {
                    return await result.ToListAsync();
                }
            }
            else
            {
                IList<StocktakeDifferenceEntity> list = await result.PaginationAsync(paging);
                // TotalCount is read from paging after PaginationAsync, which is where the page
                // call leaves the overall match count.
                model.TotalCount = paging.TotalCount;
                return list;
            }
        }
    }
}
