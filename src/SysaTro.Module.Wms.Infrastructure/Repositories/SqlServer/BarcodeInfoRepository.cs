/*
 * Builds filtered queries over barcode info records for a paged listing and for export. Query
 * takes equality filters from a query model, joins the creator account and then either returns one
 * page or, for an export, counts rows and returns an empty list when the count is over the limit.
 * QueryAll applies the same filters without the join or paging and always runs that export count
 * check. Both methods write counts back onto the model they are given.
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Abstractions.SqlQueryable;
using SysaTro.Module.Wms.Domain.BarcodeInfo;
using SysaTro.Module.Wms.Domain.BarcodeInfo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    /// <summary>
    /// 仓储
    /// </summary>
    public class BarcodeInfoRepository : RepositoryAbstract<BarcodeInfoEntity>,
        IBarcodeInfoRepository
    {


        #region Default

        /// <summary>
        /// Constructor
        /// </summary>
        public BarcodeInfoRepository(IDbContext context) : base(context)
        {

        }

        #endregion. Default

        #region  Method

        public async Task<IList<BarcodeInfoEntity>> Query(BarcodeInfoQueryModel model)
        {
            // The paging settings are read before the query is built, because they decide the
            // default ordering and the page that is returned.
            var paging = model.Paging();

            var query = Db.Find();
            // Each filter is passed together with the model value it compares against.
            query.WhereNotNull(model.Id, (m) => m.Id == model.Id)
              .WhereNotNull(model.ContainerType, (m) => m.ContainerType == model.ContainerType)
              .WhereNotNull(model.Lpn, (m) => m.Lpn == model.Lpn)
              .WhereNotNull(model.IsEmpty, (m) => m.IsEmpty == model.IsEmpty) 
              .WhereNotNull(model.SourceOrder, (m) => m.SourceOrder == model.SourceOrder)
              .WhereNotNull(model.Enabled, (m) => m.Enabled == model.Enabled)
              .WhereNotNull(model.Status, (m) => m.Status == model.Status)
              .WhereNotNull(model.IsIgnore, (m) => m.IsIgnore == model.IsIgnore);

            // The join to the account on CreatedBy does not change the projection below, which
            // keeps only the barcode columns.
            var dataQuery = query.LeftJoin<AccountEntity>((x, y)=> x.CreatedBy == y.Id);


            // Results fall back to newest Id first only when the caller supplied no ordering.
            if (!paging.OrderBy.Any())
            {
                dataQuery.OrderByDescending<Int64>((t1, t2) => t1.Id);
            }

            dataQuery.Select((t1, t2)=>new {t1 });

            // Select-mode exports skip this branch and are paged like a normal listing. Other
            // exports count the filtered base query before any rows are loaded.
            if (model.IsExport&&model.Export.Mode!=ExportMode.Select)
            {
                model.ExportCount =await query.CountAsync();
                if (model.IsOutOfExportCountLimit)
                {
                    return new List<BarcodeInfoEntity>();
                }
                else
                {
                    return await dataQuery.ToListAsync();
                }
            }else
            {
                var items = await dataQuery.PaginationAsync(paging);
                // TotalCount is copied from paging only after PaginationAsync has run with it.
                model.TotalCount = paging.TotalCount;
                return items;
            }
        }

        /// <summary>
        /// This method has no paging and no join, and it always sets ExportCount before any rows
        /// are loaded.
        /// </summary>
        public async Task<IList<BarcodeInfoEntity>> QueryAll(BarcodeInfoQueryModel model)
        {
            var query = Db.Find();
            query.WhereNotNull(model.Id, (m) => m.Id == model.Id)
              .WhereNotNull(model.ContainerType, (m) => m.ContainerType == model.ContainerType)
              .WhereNotNull(model.Lpn, (m) => m.Lpn == model.Lpn)
              .WhereNotNull(model.IsEmpty, (m) => m.IsEmpty == model.IsEmpty)
              .WhereNotNull(model.SourceOrder, (m) => m.SourceOrder == model.SourceOrder)
              .WhereNotNull(model.Enabled, (m) => m.Enabled == model.Enabled)
              .WhereNotNull(model.Status, (m) => m.Status == model.Status)
              .WhereNotNull(model.IsIgnore, (m) => m.IsIgnore == model.IsIgnore);

            query.OrderByDescending<Int64>((t1) => t1.Id);
            query.Select((t1) => new { t1 });

            model.ExportCount =await query.CountAsync();
            if (model.IsOutOfExportCountLimit)
            {
                return new List<BarcodeInfoEntity>();
            }
            return await query.ToListAsync();
        }
        #endregion. Method
    }
}
