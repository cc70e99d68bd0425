/*
 * Reads shipment detail rows, each joined to the account that created it so the creator's name
 * comes back alongside the row. One method returns a sorted page of rows for one parent, and the
 * other returns a full list filtered by shipment key. Both write a count back onto the query model
 * they are given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.ShipmentDetail;
using SysaTro.Module.Wms.Domain.ShipmentDetail.Models;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class ShipmentDetailRepository : RepositoryAbstract<ShipmentDetailEntity>, IShipmentDetailRepository
    {
        public ShipmentDetailRepository(IDbContext context) : base(context)
        {
        }

        public async Task<IList<ShipmentDetailEntity>> Query(ShipmentDetailQueryModel model)
        {
            var paging = model.Paging();
            var query = Db.Find(m => m.ParentId == model.ParentId);
            // A left join keeps detail rows even when no account matches CreatedBy.
            var queryBody = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            // Falls back to newest-first by Id only when the caller supplied no sort order.
            if (!paging.OrderBy.Any())
            {
                queryBody.OrderByDescending((x, y) => x.Id);
            }

            queryBody.Select((x, y) => new {x, Creator = y.Name});
            var lists = await queryBody.PaginationAsync(paging);
            // Read after PaginationAsync so that paging.TotalCount holds the count set during the
            // paged query.
            model.TotalCount = paging.TotalCount;
            return lists;
        }

        public async Task<IList<ShipmentDetailEntity>> QueryAll(ShipmentDetailQueryModel model)
        {
            var query = Db.Find();
            query.WhereNotNull(model.ShipmentKey, m => m.ShipmentKey == model.ShipmentKey);
            var queryBody = query.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            queryBody.OrderByDescending((x, y) => x.Id);
            queryBody.Select((x, y) => new {x, Creator = y.Name});
            // Counting before loading lets an export over the limit return an empty list without
            // fetching any rows, and callers can read ExportCount to see why it is empty.
            model.ExportCount = await queryBody.CountAsync();
            if (model.IsOutOfExportCountLimit)
            {
                return new List<ShipmentDetailEntity>();
            }

            var lists = await queryBody.ToListAsync();
            return lists;
        }
    }
}
