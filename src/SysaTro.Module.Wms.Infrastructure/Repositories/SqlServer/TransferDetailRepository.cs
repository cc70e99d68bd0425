/*
 * Reads the transfer detail rows of one parent, each left-joined to the creating account so the
 * creator's name comes back with it. Query returns one page and copies the total count onto the
 * query model. QueryAll first counts every match into the export count, and loads the rows only
 * when the model does not flag that count as over its limit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.TransferDetail;
using SysaTro.Module.Wms.Domain.TransferDetail.Models;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class TransferDetailRepository : RepositoryAbstract<TransferDetailEntity>, ITransferDetailRepository
    {
        public TransferDetailRepository(IDbContext context) : base(context)
        {

        }

        public async Task<IList<TransferDetailEntity>> Query(TransferDetailQueryModel model)
        {
            var paging = model.Paging();

            var querySet = Db
                .Find(m => m.ParentId == model.ParentId)
                .LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id)
                ;
            // Newest-first by Id is used only when the caller's paging gives no ordering, so a
            // sort the caller chose is never overridden.
            if (!paging.OrderBy.Any())
            {
                querySet.OrderByDescending((x, y) => x.Id);
            }
            
            querySet.Select((x, y) => new
            {
                x,
                Creator = y.Name
            });

            var list = await querySet.PaginationAsync(paging)
                .ConfigureAwait(false);
            // The total is read from the paging object after PaginationAsync completes, so this
            // line must stay after the await.
            model.TotalCount = paging.TotalCount;

            return list;
        }

        public async Task<IList<TransferDetailEntity>> QueryAll(TransferDetailQueryModel model)
        {
            var querySet = Db
                .Find(m => m.ParentId == model.ParentId)
                .LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            querySet.OrderByDescending((x, y) => x.Id);
            querySet.Select((x, y) => new
            {
                x,
                Creator = y.Name
            });

            // 检测导出量
            model.ExportCount = await querySet.CountAsync()
                .ConfigureAwait(false);

            //已超出导出上限，结束导出操作
            if (model.IsOutOfExportCountLimit)
            {
                // Over the limit, an empty list is returned instead of null, so callers check the
                // model's flag to tell this apart from an empty result.
                return new List<TransferDetailEntity>();
            }

            var list = await querySet.ToListAsync().ConfigureAwait(false);

            return list;
        }
    }
}
