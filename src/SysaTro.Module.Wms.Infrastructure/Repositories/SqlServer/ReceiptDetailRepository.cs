/*
 * Reads receipt detail rows for one parent receipt, each joined to its creator account to add the
 * creator's name. Query returns one page and writes the total back onto the model. QueryAll counts
 * first and returns an empty list when the model reports the export limit exceeded. Two SKU
 * lookups support pallet combination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Domain.ReceiptDetail;
using SysaTro.Module.Wms.Domain.ReceiptDetail.Models;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class ReceiptDetailRepository : RepositoryAbstract<ReceiptDetailEntity>, IReceiptDetailRepository
    {
        public ReceiptDetailRepository(IDbContext context) : base(context)
        {
        }

        public async Task<IList<ReceiptDetailEntity>> Query(ReceiptDetailQueryModel model)
        {
            // Paging is read first because PaginationAsync fills its TotalCount, which is copied
            // to the model afterwards.
            var paging = model.Paging();

            var dbSet = Db.Find(m => m.ParentId == model.ParentId);

            var query = dbSet.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);

            // Highest Id first is the default only when the caller supplied no sort order.
            if (!paging.OrderBy.Any())
            {
                query.OrderByDescending((x, y) => x.Id);
            }

            query.Select((x, y) => new { x = x, Creator = y.Name });
            var result = await query.PaginationAsync(paging);

            // This must run after PaginationAsync, which sets the count.
            model.TotalCount = paging.TotalCount;

            return result;
        }

        public async Task<IList<ReceiptDetailEntity>> QueryAll(ReceiptDetailQueryModel model)
        {
            var dbSet = Db.Find(m => m.ParentId == model.ParentId);
            var query = dbSet.LeftJoin<AccountEntity>((x, y) => x.CreatedBy == y.Id);
            query.OrderByDescending((x, y) => x.Id);
            query.Select((x, y) => new { x = x, Creator = y.Name });
            // The count is stored on the model before the limit check so that
            // IsOutOfExportCountLimit can see it; rows are loaded only within the limit.
            model.ExportCount = await query.CountAsync();

            if (model.IsOutOfExportCountLimit)
            {
                return new List<ReceiptDetailEntity> { };
            }
            var result = await query.ToListAsync();

            return result;
        }
        /// <summary>
        ///   通过物料编码关联托盘需求信息方法
        /// </summary>
        public async Task<IList<PalletCombinationModel>> QueryDGAsync(string sku)
        {
            // The subquery finds every receipt holding the SKU, and then all lines of those
            // receipts are returned, including other SKUs; SreialNo is always an empty string.
            var result =await Db.QueryAsync<PalletCombinationModel>(
                @"SELECT

                t2.ExternReceiptKey OrderNo,
                t1.Sku PackCode,
                t1.SkuName  PackName,
                '' SreialNo
            FROM
                [pm0638_wms].[dbo].[ReceiptDetail] t1
                LEFT JOIN[pm0638_wms].[dbo].[Receipt] t2 ON t1.ReceiptKey = t2.ReceiptKey
            WHERE
                t1.ReceiptKey IN (SELECT ReceiptKey FROM[pm0638_wms].[dbo].[ReceiptDetail] WHERE Sku = @Sku)", new { Sku = sku });

            return result as IList<PalletCombinationModel>;

        }
   

        public async Task<IList<ReceiptDetailEntity>> QueryReciptDetailAsync(string sku)
        {
            var result =
                await Db.Find(d => d.Sku == sku,true)
                    .ToListAsync();
            return result;
        }

    }
}
