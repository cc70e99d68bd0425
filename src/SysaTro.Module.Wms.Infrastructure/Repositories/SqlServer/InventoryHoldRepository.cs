/*
 * Reads inventory hold records from SQL Server, filtering on lot, hold key, on-hold flag and LPN,
 * and left-joining accounts to add the creator's name. Query returns one page and writes the total
 * back to the model. QueryAll counts every match and returns an empty list when the model reports
 * it is over the export limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Module.Wms.Domain.InventoryHold;
using SysaTro.Module.Wms.Domain.InventoryHold.Models;
using SysaTro.Module.Cms.Domain.Account;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public class InventoryHoldRepository:RepositoryAbstract<InventoryHoldEntity>,IInventoryHoldRepository
    {
        public InventoryHoldRepository(IDbContext context) : base(context)
        {

        }

		public async Task<IList<InventoryHoldEntity>> Query(InventoryHoldQueryModel model)
		{
			var paging=model.Paging();
			var query=this.Db.Find();
			query.WhereNotNull(model.InventoryLot,m => m.InventoryLot==model.InventoryLot);
			query.WhereNotNull(model.InventoryHoldkey,m=>m.InventoryHoldkey==model.InventoryHoldkey);
			query.WhereNotNull(model.OnHold,m=>m.OnHold==model.OnHold);
			query.WhereNotNull(model.Lpn,m=>m.Lpn==model.Lpn);
		
			var joinQuery=query.LeftJoin<AccountEntity>((x,y)=>x.CreatedBy==y.Id);
			// Newest-first by Id is used only when the paging has no sort order, so a caller's
			// ordering takes priority.
			if(!paging.OrderBy.Any())
			{
				joinQuery.OrderByDescending(((x, y) => x.Id));
			}
			joinQuery.Select((x,y)=>new {x,Creator=y.Name});
			var list=await joinQuery.PaginationAsync(paging);
		
			// Copied back only after PaginationAsync has run with the same paging object.
			model.TotalCount = paging.TotalCount;
			return list;
		}

		public async Task<IList<InventoryHoldEntity>> QueryAll(InventoryHoldQueryModel model)
		{
		
			var query = this.Db.Find();
			query.WhereNotNull(model.InventoryLot,m => m.InventoryLot==model.InventoryLot);
			query.WhereNotNull(model.InventoryHoldkey,m=>m.InventoryHoldkey==model.InventoryHoldkey);
			query.WhereNotNull(model.OnHold,m=>m.OnHold==model.OnHold);
			query.WhereNotNull(model.Lpn,m=>m.Lpn==model.Lpn);
			var joinQuery=query.LeftJoin<AccountEntity>((x,y)=>x.CreatedBy==y.Id);
			joinQuery.OrderByDescending(((x, y) => x.Id));
			joinQuery.Select((x,y)=>new {x,Creator=y.Name});
			// The count is stored on the model before the limit check below, and rows are fetched
			// only if that check passes.
			model.ExportCount = await joinQuery.CountAsync();
		
			return model.IsOutOfExportCountLimit ? new List<InventoryHoldEntity>() : await joinQuery.ToListAsync();
		}
    }
}
