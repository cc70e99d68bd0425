/*
 * Reads shipment headers through a fluent query builder, adding creator, area and dictionary names
 * for display. Query returns filtered lists, paged when asked. QueryAll returns export rows,
 * checking a count limit before any rows are loaded. QueryByAutoAllocate, QueryAutoAllocate and
 * QueryPreAllocate return header–detail rows for open shipments that still have quantity left,
 * ordered by priority then creation time. ExistsChild checks for linked logistics tasks. Later
 * filter, order and projection calls are made on the same queryable without reassigning their
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Shipment;
using SysaTro.Module.Wms.Domain.Shipment.Models;
using SysaTro.Module.Wms.Domain.ShipmentDetail;
using SysaTro.Module.Common.Domain.DictItem;
using SysaTro.Module.Wms.Domain.LogisticsTask;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    /// <summary>
    /// 出港单 仓库实现类
    /// </summary>
    public class ShipmentRepository : RepositoryAbstract<ShipmentEntity>, IShipmentRepository
    {
        public ShipmentRepository(IDbContext context)
            : base(context)
        {
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public async Task<IList<ShipmentEntity>> Query(ShipmentQueryModel model)
        {
            // The same paging object is used three times: to see whether a sort was requested, to
            // run the paged fetch, and to read TotalCount afterwards.
            var paging = model.Paging();
            // StartDate is cut to midnight and EndDate becomes midnight of the next day, used as
            // an exclusive bound; an EndDate of 15:30 on some day therefore still includes
            // everything created later that day. Each LeftJoin adds one lambda parameter: t1 is
            // the shipment, t2 its creator account, t3 its area, and t4 the dictionary item in
            // group "Wms", code "ShipmentType" that matches its type.
            var queryable = Db.Find()
                .WhereNotNull(model.Id, m => m.Id == model.Id)
                .WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId)

                .WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date)

                .WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date)

                .WhereNotNull(model.ShipmentKey, m => m.ShipmentKey == model.ShipmentKey)
                .WhereNotNull(model.ExternShipmentKey, m => m.ExternShipmentKey == model.ExternShipmentKey)
                .WhereNotNull(model.ShipmentType, m => m.ShipmentType == model.ShipmentType)
                .WhereNotNull(model.ShipmentStatus, m => m.ShipmentStatus == model.ShipmentStatus)
                .WhereNotNull(model.MakerName, m => m.MakerName == model.MakerName)
                .WhereNotNull(model.ExecuteFlag, m => m.ExecuteFlag == model.ExecuteFlag)
                .WhereNotNull(model.Executer, m => m.Executer == model.Executer)
                .WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled)

                .LeftJoin<AccountEntity>((x,y)=>x.CreatedBy == y.Id, autoNull: true)
                .LeftJoin<AreaEntity>((t1,t2,t3)=>t1.AreaId == t3.Id, autoNull: true)
                .LeftJoin<DictItemEntity>((t1,t2,t3,t4) => t1.ShipmentType == t4.Value && t4.GroupCode == "Wms" && t4.DictCode == "ShipmentType", autoNull: true);

            // True keeps cancelled, completed and abnormally closed shipments. The else branch
            // runs for both false and null and keeps new and confirmed ones. In both branches
            // IsFinished itself is passed to WhereNotNull as the guard value.
            if (model.IsFinished == true)
            {
                queryable.WhereNotNull(model.IsFinished,
                    (t1, t2, t3,t4) => t1.ShipmentStatus == EnumShipmentStatus.已取消 || t1.ShipmentStatus == EnumShipmentStatus.已完成 || t1.ShipmentStatus == EnumShipmentStatus.异常关闭);
            }
            else
            {
                queryable.WhereNotNull(model.IsFinished,
                    (t1, t2, t3,t4) => t1.ShipmentStatus == EnumShipmentStatus.新建 || t1.ShipmentStatus == EnumShipmentStatus.已确认);
            }

            // Drops rows whose MakerName is "System"; when HideSystem is false or null, no such
            // filter is added.
            if (model.HideSystem == true)
            {
                queryable.WhereNotNull(model.HideSystem, (t1, t2, t3,t4) =>
                    t1.MakerName != "System");
            }

            // Newest Id first is only the fallback; a sort given in the paging object is left in
            // place.
            if (!paging.OrderBy.Any())
            {
                queryable.OrderByDescending((t1, t2, t3, t4) => t1.Id);
            }
            // Shipment columns are returned together with the joined creator name, area name and
            // type description; with autoNull these become null when no joined row matches.
            queryable.Select((t1, t2, t3, t4) => new
            {
                t1,
                Creator = t2.Name,
                AreaName = t3.AreaName,
                ShipmentTypeDesc = t4.Name
            });

            IList<ShipmentEntity> dataList;
            if (model.IsPaging)
            {
                dataList = await queryable.PaginationAsync(paging);
            }
            else
            {
                dataList = await queryable.ToListAsync();
            }

            // When paging, the total comes from the paging object; otherwise it is simply the
            // number of rows loaded.
            model.TotalCount = model.IsPaging ? paging.TotalCount : dataList.Count;
            return dataList;
        }

        /// <summary>
        /// Uses fewer filters than Query and has no area join, so the dictionary item is t3 here.
        /// </summary>
        public async Task<IList<ShipmentEntity>> QueryAll(ShipmentQueryModel model)
        {
            var queryable = Db.Find()
                .WhereNotNull(model.StartDate, m => m.CreatedTime >= model.StartDate.Value.Date)
                .WhereNotNull(model.EndDate, m => m.CreatedTime < model.EndDate.Value.AddDays(1).Date)
                .WhereNotNull(model.ShipmentKey, m => m.ShipmentKey == model.ShipmentKey)
                .WhereNotNull(model.ExternShipmentKey, m => m.ExternShipmentKey == model.ExternShipmentKey)
                .WhereNotNull(model.ShipmentType, m => m.ShipmentType == model.ShipmentType)
                .WhereNotNull(model.ShipmentStatus, m => m.ShipmentStatus == model.ShipmentStatus)
                .WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled)
                .LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id,autoNull:true) 
                .LeftJoin<DictItemEntity>((t1, t2 , t3) => t1.ShipmentType == t3.Value && t3.GroupCode == "Wms" && t3.DictCode == "ShipmentType", autoNull: true);
            
            queryable.OrderByDescending((t1, t2, t3) => t1.Id);
            
            queryable.Select((t1, t2,t3) => new
            {
                t1,
                Creator = t2.Name,
                ShipmentTypeDesc = t3.Name
            });

            // Rows are counted before they are loaded. If the count is over the limit, an empty
            // list is returned and ExportCount still holds the real count for the caller.
            model.ExportCount = await queryable.CountAsync();
            if (model.IsOutOfExportCountLimit)
            {
                return new List<ShipmentEntity>();
            }

            var dataList = await queryable.ToListAsync();
                
            return dataList;
        }
        /// <summary>
        /// 查询需要自动分配出库单
        /// </summary>
        /// <returns></returns>
        public async Task<IList<ShipmentEntity>> QueryByAutoAllocate()
        {
            // Details are joined on ShipmentKey here, while the two methods below join them on the
            // header Id through ParentId.
            var queryable = Db.Find()
                .LeftJoin<ShipmentDetailEntity>((x, y) => x.ShipmentKey == y.ShipmentKey, autoNull: true)   
                .LeftJoin<DictItemEntity>((t1,t2,t3) => t1.ShipmentType == t3.Value && t3.GroupCode == "Wms" && t3.DictCode == "ShipmentType", autoNull: true);
               
            // Only full-pallet detail lines are kept, on enabled shipments of type "10" that are
            // new or confirmed and have a new execute flag.
            queryable.Where((t1,t2,t3) => (t2.ContainerType == EnumContainerType.整托) &&
                t1.ShipmentType=="10"       //采购退货
                && (t1.ShipmentStatus == EnumShipmentStatus.新建 || t1.ShipmentStatus == EnumShipmentStatus.已确认) && t1.Enabled == EnumEnabled.启用
                && t1.ExecuteFlag == EnumExecuteFlag.新建);

            // Remaining quantity is original plus adjusted, minus pre-allocated, allocated, picked
            // and shipped. For example 10 + 0 − 2 − 3 − 1 − 0 = 4 keeps the line, while 10 + 0 − 4
            // − 6 − 0 − 0 = 0 drops it.
            queryable.Where((t1, t2,t3) => t2.OriginalQty + t2.AdjustedQty - t2.QtypreAllocated - t2.Qtyallocated - t2.QtyPicked - t2.ShippedQty > 0m); 

            // There is one row per detail line, so a shipment with several open lines appears
            // several times; HeaderId and DetailId carry both keys.
            queryable.Select(((t1, t2, t3) => new { t1, t2, HeaderId = t1.Id, DetailId = t2.Id }));

            // Ascending priority first, then older shipments before newer ones.
            queryable.OrderBy((t1, t2, t3) => new { t1.Priority, t1.CreatedTime });

            return await queryable.ToListAsync();
        }


        /// <summary>
        /// 查询待预分配的 出库单-Detail
        /// </summary>
        /// <returns></returns>
        public List<ShipmentEntity> QueryAutoAllocate(ShipmentQueryModel model)
        {
            // Same filters as QueryPreAllocate, but the remaining-quantity formula does not
            // subtract QtypreAllocated. Quantity that is only pre-allocated therefore still counts
            // as open: 10 + 0 − 0 − 0 − 0 with 10 pre-allocated gives 10 here and 0 there.
            var queryable = Db.Find()
                .WhereNotNull(model.Id, m => m.Id == model.Id)
                .WhereNotNull(model.ShipmentKey, m => m.ShipmentKey == model.ShipmentKey)
                .Where(m =>  m.ShipmentStatus == EnumShipmentStatus.新建 || m.ShipmentStatus == EnumShipmentStatus.已确认)
                .Where(m => m.ShipmentType != "99")//收获运单
                .Where(m => m.Enabled == EnumEnabled.启用 && m.ExecuteFlag == EnumExecuteFlag.新建)
                .LeftJoin<ShipmentDetailEntity>((x, y) => x.Id == y.ParentId, autoNull: true)
                .Where((t1, t2) => t2.OriginalQty + t2.AdjustedQty - t2.Qtyallocated - t2.QtyPicked - t2.ShippedQty > 0m);
            queryable.Select((t1, t2) => new { t1, t2, HeaderId = t1.Id, DetailId = t2.Id });
            queryable.OrderBy((t1, t2) => new { t1.Priority, t1.CreatedTime });
            var queryableToList = queryable.ToList();
            return queryableToList.ToList();
        }

        /// <summary>
        /// 查询待预分配的 出库单-Detail
        /// </summary>
        /// <returns></returns>
        public List<ShipmentEntity> QueryPreAllocate(ShipmentQueryModel model)
        {
            // Shipments of type "99" are excluded. A detail line qualifies only while original
            // plus adjusted still exceeds the sum of pre-allocated, allocated, picked and shipped.
            var queryable = Db.Find()
                .WhereNotNull(model.Id, m => m.Id == model.Id)
                .WhereNotNull(model.ShipmentKey, m => m.ShipmentKey == model.ShipmentKey)
                .Where(m =>  m.ShipmentStatus == EnumShipmentStatus.新建 || m.ShipmentStatus == EnumShipmentStatus.已确认)
                .Where(m => m.ShipmentType != "99")//收获运单
                .Where(m => m.Enabled == EnumEnabled.启用 && m.ExecuteFlag == EnumExecuteFlag.新建)
                .LeftJoin<ShipmentDetailEntity>((x, y) => x.Id == y.ParentId, autoNull: true)
                .Where((t1, t2) => t2.OriginalQty + t2.AdjustedQty - t2.QtypreAllocated - t2.Qtyallocated - t2.QtyPicked - t2.ShippedQty > 0m);
            queryable.Select((t1, t2) => new { t1, t2, HeaderId = t1.Id, DetailId = t2.Id });
            queryable.OrderBy((t1, t2) => new { t1.Priority, t1.CreatedTime });
            var queryableToList = queryable.ToList();
            return queryableToList.ToList();
        }

        /// <summary>
        /// 检查是否存在子表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Task<bool> ExistsChild(long id)
        {
            // Returns true when at least one logistics task has this shipment's key as its source
            // order and its status is new, executing or completed; tasks in any other status are
            // ignored.
            return Db.Find(m => m.Id == id, true)
                .InnerJoin<LogisticsTaskEntity>((x, y) => x.ShipmentKey == y.SourceOrder &&
                    (y.LogisticsStatus == LogisticsTaskStatus.新建 ||
                     y.LogisticsStatus == LogisticsTaskStatus.执行中 ||
                     y.LogisticsStatus == LogisticsTaskStatus.已完成))
                .ExistsAsync();
        }
    }
}
