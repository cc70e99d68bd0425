/*
 * Searches container master data with optional filters, joins each row to the account in CreatedBy
 * to expose its name as Creator, and returns either one page or the whole match set. Query pages
 * with the model's settings and writes the total back to the model, while QueryAll counts first
 * and skips loading rows when the model reports the export limit exceeded.
 */
namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using SysaTro.Lib.Data.Abstractions;
    using SysaTro.Lib.Data.Core;
    using SysaTro.Lib.Data.Query;
    using SysaTro.Module.Wms.Domain.ContainerMasterData;
    using SysaTro.Module.Wms.Domain.ContainerMasterData.Models;

    public class ContainerMasterDataRepository
      : RepositoryAbstract<ContainerMasterDataEntity>,
        IContainerMasterDataRepository
    {
        public ContainerMasterDataRepository(IDbContext context)
          : base(context)
        {
        }

        public async Task<IList<ContainerMasterDataEntity>> Query(ContainerMasterDataQueryModel model)
        {
            var paging = model.Paging();
            var query = this.Db.Find();
            query.WhereNotNull(model.ContainerType, m => m.ContainerType == model.ContainerType);
            query.WhereNotNull(model.ContainerCode, m => m.ContainerCode == model.ContainerCode);
            // Container name and product group match by substring, while the other filters compare
            // for equality.
            query.WhereNotNull(model.ContainerName, m => m.ContainerName.Contains(model.ContainerName));
            query.WhereNotNull(model.Sku, m => m.Sku == model.Sku);
            query.WhereNotNull(model.SkuGroup, m => m.SkuGroup == model.SkuGroup);
            query.WhereNotNull(model.ProductGroup, m => m.ProductGroup.Contains(model.ProductGroup));
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);

            // A left join keeps containers whose creator has no matching account row.
            var result = query.LeftJoin<Cms.Domain.Account.AccountEntity>((x, y) => x.CreatedBy == y.Id);

            // Newest-first by Id is applied only when the caller supplied no sort order of its
            // own.
            if (!paging.OrderBy.Any())
            {
                result.OrderByDescending((x, y) => x.Id);
            }

            result.Select((x, y) => new
                {
                    x = x,
                    Creator = y.Name
                });

            var data = await result.PaginationAsync(paging);

            // The total is read from the paging object after PaginationAsync returns, so this line
            // must stay after the await.
            model.TotalCount = paging.TotalCount;
            return data;
        }

        public async Task<IList<ContainerMasterDataEntity>> QueryAll(ContainerMasterDataQueryModel model)
        {
            var query = this.Db.Find();
            query.WhereNotNull(model.ContainerType, m => m.ContainerType == model.ContainerType);
            query.WhereNotNull(model.ContainerCode, m => m.ContainerCode == model.ContainerCode);
            query.WhereNotNull(model.ContainerName, m => m.ContainerName.Contains(model.ContainerName));
            query.WhereNotNull(model.Sku, m => m.Sku == model.Sku);
            query.WhereNotNull(model.SkuGroup, m => m.SkuGroup == model.SkuGroup);
            query.WhereNotNull(model.ProductGroup, m => m.ProductGroup.Contains(model.ProductGroup));
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);

            var result = query.LeftJoin<Cms.Domain.Account.AccountEntity>((x, y) => x.CreatedBy == y.Id);

            // Exports always sort newest-first by Id and ignore any ordering in the model.
            result.OrderByDescending((x, y) => x.Id);

            result.Select((x, y) => new
                {
                    x = x,
                    Creator = y.Name
                });

            // The count must be set before IsOutOfExportCountLimit is checked, and an over-limit
            // request returns an empty list without fetching any rows.
            model.ExportCount = await result.CountAsync();
            if (model.IsOutOfExportCountLimit)
            {
                return new List<ContainerMasterDataEntity>();
            }

            return await result.ToListAsync();
        }
    }
}
