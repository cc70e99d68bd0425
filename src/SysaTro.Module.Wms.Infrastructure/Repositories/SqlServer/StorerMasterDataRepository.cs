/*
 * Filters storer master data by fields of a query model, joins each row to the account that
 * created it to get the creator's name, and returns either one page or the full list while writing
 * the total count back into the model.
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Abstractions.Pagination;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.StorerMasterData;
using SysaTro.Module.Wms.Domain.StorerMasterData.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer {
    public class StorerMasterDataRepository : RepositoryAbstract<StorerMasterDataEntity>, IStorerMasterDataRepository {
        public StorerMasterDataRepository(IDbContext context) : base(context) {
        }

        public async Task<IList<StorerMasterDataEntity>> Query(StorerMasterDataQueryModel model) {
            Paging page = model.Paging();
            var query = Db.Find(true);
            query.WhereNotNull(model.StorerKey, m => m.StorerKey == model.StorerKey);
            query.WhereNotNull(model.StorerType, m => m.StorerType == model.StorerType);
            // Both company short name filters match by substring; the other filters match by
            // equality.
            query.WhereNotNull(model.CompanyShortNme, m => m.CompanyShortNme.Contains(model.CompanyShortNme));
            query.WhereNotNull(model.StorerKey2, m => m.StorerKey2 == model.StorerKey2);
            query.WhereNotNull(model.CompanyShortNme2, m => m.CompanyShortNme2.Contains(model.CompanyShortNme2));
            query.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);

            IList<StorerMasterDataEntity> data;
            #region 联表查询
            var joinQuery = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            // Without an ordering from the paging, newest rows come first by descending Id.
            if (!page.OrderBy.Any()) {
                joinQuery.OrderByDescending((x, y) => x.Id);
            }

            // The left join keeps rows whose creator has no matching account.
            joinQuery.Select((x, y) => new { x, Creator = y.Name });
            if (model.IsPaging)
                data = await joinQuery.PaginationAsync(page);
            else
                data = await joinQuery.ToListAsync();
            #endregion

            // Unpaged calls report the list length as the total; paged calls take the total held
            // by the paging object after the paged query.
            model.TotalCount = model.IsPaging ? page.TotalCount : data.Count;
            return data;
        }

    }
}
