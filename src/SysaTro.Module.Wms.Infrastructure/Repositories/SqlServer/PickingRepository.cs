/*
 * Reads picking task rows from SQL Server through the generic repository base, building each query
 * from a reader over the picking table. Query, QueryAll and PickingTaskList each add filters from
 * whichever query-model fields are set, left-join related tables for display values, and then
 * either page the rows, count them and list them all, or page with a fixed limit. Results come
 * back as lists of PickingEntity. Query and PickingTaskList write the total row count back onto
 * the passed model, and QueryAll writes an export count, so callers read these from the model
 * after awaiting. ExistsChild reports whether a picking's shipment key is still referenced by
 * logistics tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.Inventory;
using SysaTro.Module.Wms.Domain.InventoryDetail;
using SysaTro.Module.Wms.Domain.Location;
using SysaTro.Module.Wms.Domain.LogisticsTask;
using SysaTro.Module.Wms.Domain.Picking;
using SysaTro.Module.Wms.Domain.Picking.Models;
using SysaTro.Module.Wms.Domain.ShipmentDetail;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class PickingRepository : RepositoryAbstract<PickingEntity>, IPickingRepository
    {
        public PickingRepository(IDbContext context) : base(context)
        {
        }

        /// <summary>
        /// 拣货任务明细查找
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IList<PickingEntity>> Query(PickingQueryModel model)
        {

            // The same paging object is passed to PaginationAsync below, which fills its
            // TotalCount for copying back to the model.
            var paging = model.Paging();

            var reader = this.Db.Find(true);
            reader.WhereNotNull(model.Id, m => m.Id == model.Id);
            // The start bound is inclusive from midnight of StartDate, so any time part of the
            // date is dropped.
            reader.WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date);
            // The end bound is exclusive at the midnight after EndDate, so an end date with any
            // time of day still includes that whole day.
            reader.WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date);
            reader.WhereNotNull(model.ParentId, m => m.ParentId == model.ParentId);
            reader.WhereNotNull(model.PickingKey, m => m.PickingKey == model.PickingKey);
            reader.WhereNotNull(model.PickStation, m=>m.PickStation == model.PickStation);
            reader.WhereNotNull(model.PackStation, m => m.PackStation == model.PackStation);
            reader.WhereNotNull(model.Loc, m=>m.Loc == model.Loc);
            reader.WhereNotNull(model.Lot, m=>m.Lot == model.Lot);
            reader.WhereNotNull(model.Lpn, m=>m.Lpn == model.Lpn);
            reader.WhereNotNull(model.GroupNo, m=>m.GroupNo == model.GroupNo);
            reader.WhereNotNull(model.Enabled, m=>m.Enabled == model.Enabled);
            reader.WhereNotNull(model.ParentId, m=>m.ParentId == model.ParentId);
            reader.WhereNotNull(model.Lottable03, m=>m.Lottable03 == model.Lottable03);
            reader.WhereNotNull(model.Lottable04, m=>m.Lottable04 == model.Lottable04);
            reader.WhereNotNull(model.Executer, m => m.Executer == model.Executer);

            // Join parameters are positional, so this join order fixes the aliases used below. t2
            // is the creator account and t3 the shipment detail reached through ParentId. t4, t5
            // and t6 are the same location table joined three times, for the location, pick
            // station and pack station.
            var query = reader
                .LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id)
                .LeftJoin<ShipmentDetailEntity>((t1, t2, t3) => t1.ParentId == t3.Id)
                .LeftJoin<LocationEntity>((t1, t2, t3, t4) => t1.Loc == t4.Id)
                .LeftJoin<LocationEntity>((t1, t2, t3, t4, t5) => t1.PickStation == t5.Id)
                .LeftJoin<LocationEntity>((t1, t2, t3, t4, t5, t6) => t1.PackStation == t6.Id);
            // This filter is added after the joins because ShipmentKey lives on the shipment
            // detail, not on the picking row.
            query.WhereNotNull(model.ShipmentKey, (t1, t2, t3, t4, t5, t6) => t3.ShipmentKey == model.ShipmentKey);

            // When the caller gives no sort, the newest rows by Id come first, so paging stays
            // stable.
            if (!paging.OrderBy.Any())
                query.OrderByDescending((t1, t2, t3, t4, t5, t6) => t1.Id);

            // The projection returns all picking columns plus the creator name, the shipment key
            // and three location codes, and the paged result is read as PickingEntity.
            query.Select((t1, t2, t3, t4, t5, t6) => new
            {
                t1,
                Creator = t2.Name,
                t3.ShipmentKey,
                LocationCode = t4.LocationCode,
                PickStationCode = t5.LocationCode,
                PackStationCode = t6.LocationCode
            });

            IList<PickingEntity> result = await query.PaginationAsync(paging);
            model.TotalCount = paging.TotalCount;
            return result;
        }

        /// <summary>
        /// 查询所有的拣货任务
        /// </summary>
        /// <param name="model">查询实体</param>
        /// <returns></returns>
        public async Task<IList<PickingEntity>> QueryAll(PickingQueryModel model)
        {

            var paging = model.Paging();

            var reader = this.Db.Find(true);
            reader.WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date);
            reader.WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date);
            reader.WhereNotNull(model.ParentId, m => m.ParentId == model.ParentId);
            reader.WhereNotNull(model.PickingKey, m => m.PickingKey == model.PickingKey);
            reader.WhereNotNull(model.PickStation, m => m.PickStation == model.PickStation);
            reader.WhereNotNull(model.Loc, m => m.Loc == model.Loc);
            reader.WhereNotNull(model.Lpn, m => m.Lpn == model.Lpn);

            var query = reader
                .LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id)
                .LeftJoin<ShipmentDetailEntity>((t1, t2, t3) => t1.ParentId == t3.Id);
            query.WhereNotNull(model.ShipmentKey, (t1, t2, t3) => t3.ShipmentKey == model.ShipmentKey);

            if (!paging.OrderBy.Any())
                query.OrderByDescending((t1, t2, t3) => t1.Id);

            query.Select((t1, t2, t3) => new
            {
                t1,
                Creator = t2.Name,
                t3.ShipmentKey
            });

            // The rows are counted before any are loaded, so an oversized export can be refused
            // without reading its rows.
            model.ExportCount = await query.CountAsync();

            if (model.IsOutOfExportCountLimit)
            {
                // An empty list here means the export limit was exceeded, not that nothing
                // matched. Callers tell the two apart through ExportCount.
                return new List<PickingEntity>();
            }

            // No paging is applied, so every matching row is loaded.
            IList<PickingEntity> result = await query.ToListAsync();
            return result;

        }

        /// <summary>
        /// 拣货播种查询
        /// </summary>
        /// <param name="model">查询实体</param>
        /// <returns></returns>
        public async Task<IList<PickingEntity>> PickingTaskList(PickingQueryModel model)
        {
            // This method ignores the model's paging and always reads the first 1000 rows.
            var paging = new Paging(1, 1000);

            var reader = this.Db.Find(true);
            reader.WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date);
            reader.WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date);

            // Inventory is joined on lot and inventory detail on the inventory's lot, so a picking
            // row can repeat once for each matching detail row.
            var query = reader
                .LeftJoin<InventoryEntity>((t1, t2) => t1.Lot == t2.Lot)
                .LeftJoin<InventoryDetailEntity>((t1, t2, t3) => t2.Lot == t3.InventoryLot);
            // Only pickings with quantity still left to pick are kept.
            reader.Where(t => t.QtyPicked < t.QtyPicking);//拣货中数量小于拣货数量

            if (!paging.OrderBy.Any())
                query.OrderBy((t1, t2, t3) => t2.Lot);//批次号升序

            // PickingId and InventoryHeaderId are named separately because the picking and
            // inventory tables both have an Id column.
            query.Select(
                    (t1, t2, t3) => new
                    {
                        t1,
                        t3,
                        PickingId = t1.Id,
                        InventoryHeaderId = t2.Id
                    });

            IList<PickingEntity> result = await query.PaginationAsync(paging);
            model.TotalCount = paging.TotalCount;
            return result;

        }

        /// <summary>
        /// 存在子表数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Task<bool> ExistsChild(long id)
        {
            // This returns true when the picking with this id has its ShipmentKey matched by a
            // logistics task's SourceOrder in Queued, InProgress or Completed status. Tasks in any
            // other status are ignored.
            return Db.Find(m => m.Id == id, true)
                .InnerJoin<LogisticsTaskEntity>((x, y) => x.ShipmentKey == y.SourceOrder && (y.LogisticsStatus == LogisticsTaskStatus.Queued || y.LogisticsStatus == LogisticsTaskStatus.InProgress || y.LogisticsStatus == LogisticsTaskStatus.Completed))
                .ExistsAsync();
        }
    }
}
