/*
 * Reads SKU master data rows with the base repository's query builder, adding a filter for each
 * query-model field that is set. Query and QueryAll both left-join the account table to attach the
 * creator's name and sort by id descending. Custom exports and QueryAll count the rows first and
 * load them all unless the model reports the export limit is exceeded. Counts are written back
 * onto the model rather than returned, so callers read TotalCount or ExportCount after the call.
 * Two smaller methods list enabled special SKUs and test whether a SKU is referenced by special
 * storage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.SkuMasterData;
using SysaTro.Module.Wms.Domain.SkuMasterData.Models;
using SysaTro.Module.Wms.Domain.SpecialStorage;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    /// <summary>
    /// SKU主数据 仓储实现
    /// </summary>
    public class SkuMasterDataRepository : RepositoryAbstract<SkuMasterDataEntity>, ISkuMasterDataRepository
    {
         public SkuMasterDataRepository(Lib.Data.Abstractions.IDbContext context) : base(context) { }

        /// <inheritdoc />
        public async Task<IList<SkuMasterDataEntity>> Query(SkuMasterDataQueryModel model)
        {
            // The paging object is created up front because PaginationAsync fills its TotalCount,
            // which is copied onto the model at the end.
            var paging = model.Paging();

            var query = Db.Find(true);
            
            query.WhereNotNull(model.WhseId, m => m.WhseId == model.WhseId);
            query.WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId);
            query.WhereNotNull(model.ZoneId, m => m.ZoneId == model.ZoneId);
            query.WhereNotNull(model.ParentKey, m => m.ParentKey == model.ParentKey);
            query.WhereNotNull(model.Level, m => m.Level == model.Level);
            query.WhereNotNull(model.StorerKey, m => m.StorerKey == model.StorerKey);
            query.WhereNotNull(model.SkuType, m => m.SkuType == model.SkuType);
            // Sku and SkuName match by substring here; every other filter in this method uses
            // equality.
            query.WhereNotNull(model.Sku, m => m.Sku.Contains(model.Sku));
            query.WhereNotNull(model.SkuName, m => m.SkuName.Contains(model.SkuName));
            query.WhereNotNull(model.Special, m => m.Special == model.Special);
            query.WhereNotNull(model.SkuGroup, m => m.SkuGroup == model.SkuGroup);
            query.WhereNotNull(model.ProductGroup, m => m.ProductGroup == model.ProductGroup);
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);
            
            // A left join keeps SKUs whose CreatedBy has no matching account; their Creator is
            // then null.
            var dataQuery = query.LeftJoin<AccountEntity>((t1, t2) => t1.CreatedBy == t2.Id);
            dataQuery.OrderByDescending((t1, t2) => t1.Id);
            dataQuery.Select((t1, t2) => new
            {
                t1,
                Creator = t2.Name
            });

            // Only custom-mode exports skip paging; any other export mode falls through to the
            // paged branch below.
            if (model.IsExport && model.Export.Mode == ExportMode.Custom)
            {
                model.ExportCount = await dataQuery.CountAsync();
                
                // When the model says the count is over its export limit, an empty list is
                // returned and no rows are loaded.
                if (model.IsOutOfExportCountLimit)
                {
                    return new List<SkuMasterDataEntity>();
                }

                return await dataQuery.ToListAsync();
            }

            // 获取分页数据
            var data = await dataQuery.PaginationAsync(paging);
           
            model.TotalCount = paging.TotalCount;
            
            return data;
        }
        
        /// <inheritdoc />
        public async Task<IList<SkuMasterDataEntity>> QueryAll(SkuMasterDataQueryModel model)
        {
            var query = Db.Find(true);
            query.WhereNotNull(model.WhseId, m => m.WhseId == model.WhseId);
            query.WhereNotNull(model.AreaId, m => m.AreaId == model.AreaId);
            query.WhereNotNull(model.ZoneId, m => m.ZoneId == model.ZoneId);
            query.WhereNotNull(model.StorerKey, m => m.StorerKey == model.StorerKey);
            query.WhereNotNull(model.SkuType, m => m.SkuType == model.SkuType);
            // Unlike Query, Sku is matched exactly, and there are no ParentKey, Level or SkuName
            // filters.
            query.WhereNotNull(model.Sku, m => m.Sku == model.Sku);
            query.WhereNotNull(model.Special, m => m.Special == model.Special);
            query.WhereNotNull(model.SkuGroup, m => m.SkuGroup == model.SkuGroup);
            query.WhereNotNull(model.ProductGroup, m => m.ProductGroup == model.ProductGroup);
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);
            
            var dataQuery = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            dataQuery.OrderByDescending((x, y) => x.Id);
            dataQuery.Select((x, y) => new
            {
                x,
                Creator = y.Name
            });

            // The count is taken on every call, whether or not the model is an export.
            model.ExportCount = await dataQuery.CountAsync();
            
            if (model.IsOutOfExportCountLimit)
            {
                return new List<SkuMasterDataEntity>();
            }

            return await dataQuery.ToListAsync();
        }

        public Task<IList<SkuMasterDataEntity>> QuerySpecial()
        {
            // Returns only rows where both Enabled and Special equal 1, with no paging.
            return Db.Find(m => m.Enabled == 1 && m.Special == 1,true).ToListAsync();
        }

        public Task<bool> ExistsChild(long id)
        {
            // True when a special storage row's SpecialFlag equals this SKU's Sku, SkuGroup or
            // ProductGroup; an unknown id yields false.
            return Db.Find(m=>m.Id == id,true).InnerJoin<SpecialStorageEntity>((x,y)=> x.Sku == y.SpecialFlag || x.SkuGroup == y.SpecialFlag || x.ProductGroup == y.SpecialFlag ).ExistsAsync();
        }
    }
}
