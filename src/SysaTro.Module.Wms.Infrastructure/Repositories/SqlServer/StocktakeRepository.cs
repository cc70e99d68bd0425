/*
 * Reads stocktake records for listing screens. Both methods filter the stocktake table on optional
 * model values and left-join the creator account, the type dictionary item, the area, the
 * warehouse and the location to fill display fields. Each then defaults the order to newest Id
 * first, projects the rows, paginates, and writes the total count back onto the model. Query pages
 * as the caller asks, while StockTakeTaskList reads one fixed page and also returns the location's
 * Lpn.
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.Wms.Domain.Stocktake;
using SysaTro.Module.Wms.Domain.Stocktake.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Common.Domain.DictItem;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class StocktakeRepository : RepositoryAbstract<StocktakeEntity>, IStocktakeRepository
    {
        public StocktakeRepository(IDbContext context) : base(context)
        {
        }

        // 查詢盤點單列表
        public async Task<IList<StocktakeEntity>> Query(StocktakeQueryModel model)
        {
            // PaginationAsync fills this paging object's TotalCount, which is copied back onto the
            // model after the read.
            var paging = model.Paging();
            IList<StocktakeEntity> dataList;
            var query = Db.Find();
            query.WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId);
            query.WhereNotNull(model.SourceOrder, m => m.SourceOrder == model.SourceOrder);
            query.WhereNotNull(model.StockTakeKey, m => m.StockTakeKey == model.StockTakeKey);
            query.WhereNotNull(model.StockTakeType, m => m.StockTakeType == model.StockTakeType);
            query.WhereNotNull(model.StockTakeStatus, m => m.StockTakeStatus == model.StockTakeStatus);
            query.WhereNotNull(model.StockTakeStatus, m => m.StockTakeStatus == model.StockTakeStatus);

            var joinQuery = query
                .LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id)
                .LeftJoin<DictItemEntity>((t1, t2, t3) => t1.StockTakeType == t3.Value && t3.GroupCode == "Wms" && t3.DictCode == "StockTakeType")
                .LeftJoin<AreaEntity>((t1, t2, t3, t4) => t1.AreaId == t4.Id)
                .LeftJoin<WarehouseEntity>((t1, t2, t3, t4, t5) => t1.WhseId == t5.Id)
                .LeftJoin<LocationEntity>((t1, t2, t3, t4, t5, t6) => t1.InventoryLocId == t6.Id);
            // This filter comes after the joins because it tests the joined location (t6), not the
            // stocktake itself.
            joinQuery.WhereNotNull(model.ExLocationCode, (t1, t2, t3, t4, t5, t6) => t6.LocationCode == model.ExLocationCode);

            // Only when the caller gave no ordering are rows sorted by Id descending, so pages
            // keep a steady order.
            if (!paging.OrderBy.Any())
            {
                joinQuery.OrderByDescending((t1, t2, t3, t4, t5, t6) => t1.Id);
            }

            // t1 brings the stocktake columns, and each alias names one display value taken from a
            // joined table.
            joinQuery.Select((t1, t2, t3, t4, t5, t6) => new { t1, Creator = t2.Name, StockTakeTypeDesc = t3.Name, ExAreaName = t4.AreaName, ExWhsName = t5.WhsName, ExLocationCode = t6.LocationCode });
            dataList = await joinQuery.PaginationAsync(paging);
            model.TotalCount = paging.TotalCount;
            return dataList;
        }
        
        // 查詢盤點任務
        public async Task<IList<StocktakeEntity>> StockTakeTaskList(StocktakeQueryModel model)
        {
            // Page 1 of size 1000, so at most 1000 tasks come back and the model's own paging is
            // not used.
            Paging paging = new Paging(1, 1000);
            IList<StocktakeEntity> dataList;
            var query = Db.Find();
            query.WhereNotNull(model.StockTakeKey, m => m.StockTakeKey == model.StockTakeKey);
            query.WhereNotNull(model.StockTakeStatus, m => m.StockTakeStatus == model.StockTakeStatus);

            // The joins are in a different order than in Query: the dictionary is t2, the location
            // t5 and the account t6. Each lambda binds its tables by position, so later lambdas
            // must follow this order.
            var joinQuery = query
                .LeftJoin<DictItemEntity>((t1, t2) => t1.StockTakeType == t2.Value && t2.GroupCode == "Wms" && t2.DictCode == "StockTakeType")
                .LeftJoin<AreaEntity>((t1, t2, t3) => t1.AreaId == t3.Id)
                .LeftJoin<WarehouseEntity>((t1, t2, t3, t4) => t1.WhseId == t4.Id)
                .LeftJoin<LocationEntity>((t1, t2, t3, t4, t5) => t1.InventoryLocId == t5.Id)
                .LeftJoin<AccountEntity>((t1, t2, t3, t4, t5, t6) => t1.CreatedBy == t6.Id);
            joinQuery.WhereNotNull(model.ExLocationCode, (t1, t2, t3, t4, t5, t6) => t5.LocationCode == model.ExLocationCode);

            if (!paging.OrderBy.Any())
            {
                joinQuery.OrderByDescending((t1, t2, t3, t4, t5, t6) => t1.Id);
            }

            // Unlike Query, this also returns the location's Lpn.
            joinQuery.Select((t1, t2, t3, t4, t5, t6) => new { t1, Creator = t6.Name, t5.Lpn, StockTakeTypeDesc = t2.Name, ExAreaName = t3.AreaName, ExWhsName = t4.WhsName, ExLocationCode = t5.LocationCode });
            dataList = await joinQuery.PaginationAsync(paging);

            model.TotalCount = paging.TotalCount;
            return dataList;
        }

    }
}
