/*
 * Reads inventory detail records, filtered by the query model's lot, SKU, carton, barcode, serial
 * and enabled fields. Query returns one page joined to the creator's account name and writes the
 * total back to the model. QueryAll counts all matches into the model's export count and loads
 * rows only when the model does not report the export limit exceeded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.InventoryDetail;
using SysaTro.Module.Wms.Domain.InventoryDetail.Models;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class InventoryDetailRepository : RepositoryAbstract<InventoryDetailEntity>, IInventoryDetailRepository
    {
        public InventoryDetailRepository(IDbContext context) : base(context)
        {
        }

        public async Task<IList<InventoryDetailEntity>> Query(InventoryDetailQueryModel model)
        {
            var pagination = model.Paging();
            var q = Db.Find();
            {
                // SKU matches by substring; the other fields match by equality.
                q.WhereNotNull(model.InventoryLot, m => m.InventoryLot == model.InventoryLot)
                    .WhereNotNull(model.Sku, m => m.Sku.Contains(model.Sku))
                    .WhereNotNull(model.Ctn, m => m.Ctn == model.Ctn)
                    .WhereNotNull(model.Barcode, m => m.Barcode == model.Barcode)
                    .WhereNotNull(model.Sn, m => m.Sn == model.Sn)
                    .WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);
            }

            var join = q.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            // Newest Id first is only a fallback, so any sort already in the paging request takes
            // precedence.
            if (!pagination.OrderBy.Any()) join.OrderByDescending((x, y) => x.Id);
            // Each row is projected together with the joined account's name as Creator.
            join.Select((x, y) => new {x, Creator = y.Name});

            var result = await join.PaginationAsync(pagination);

            // TotalCount is read from the pagination object only after the awaited paging call has
            // run.
            model.TotalCount = pagination.TotalCount;
            return result;
        }

        public async Task<IList<InventoryDetailEntity>> QueryAll(InventoryDetailQueryModel model)
        {
            var q = Db.Find();
            q.WhereNotNull(model.InventoryLot, m => m.InventoryLot == model.InventoryLot)
                .WhereNotNull(model.Sku, m => m.Sku.Contains(model.Sku))
                .WhereNotNull(model.Ctn, m => m.Ctn == model.Ctn)
                .WhereNotNull(model.Barcode, m => m.Barcode == model.Barcode)
                .WhereNotNull(model.Sn, m => m.Sn == model.Sn)
                .WhereNotNull(model.Enabled, m => m.Enabled == model.Enabled);

            // QueryAll always sorts by Id descending.
            q.OrderByDescending(x => x.Id);
            q.Select(x => new {x});
            // The count is stored before the limit check, so the caller sees how many rows matched
            // even when none are returned.
            model.ExportCount = await q.CountAsync();
            if (model.IsOutOfExportCountLimit) return new List<InventoryDetailEntity>();
            var result = await q.ToListAsync();

            return result;
        }
    }
}
