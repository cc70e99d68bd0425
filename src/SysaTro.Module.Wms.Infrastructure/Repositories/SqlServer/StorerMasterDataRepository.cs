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
            var qr = Db.Find(true);
            qr.WhereNotNull(model.StorerKey, m => m.StorerKey == model.StorerKey);
            qr.WhereNotNull(model.StorerType, m => m.StorerType == model.StorerType);
            qr.WhereNotNull(model.CompanyShortNme, m => m.CompanyShortNme.Contains(model.CompanyShortNme));
            qr.WhereNotNull(model.StorerKey2, m => m.StorerKey2 == model.StorerKey2);
            qr.WhereNotNull(model.CompanyShortNme2, m => m.CompanyShortNme2.Contains(model.CompanyShortNme2));
            qr.WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);

            IList<StorerMasterDataEntity> data;
            #region 联表查询
            var qj = qr.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            if (!page.OrderBy.Any()) {
                qj.OrderByDescending((x, y) => x.Id);
            }

            qj.Select((x, y) => new { x, Creator = y.Name });
            if (model.IsPaging)
                data = await qj.PaginationAsync(page);
            else
                data = await qj.ToListAsync();
            #endregion

            model.TotalCount = model.IsPaging ? page.TotalCount : data.Count;
            return data;
        }

    }
}
