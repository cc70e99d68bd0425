/*
 * Repository contract for StocktakeEntity: it extends IRepository with Query and
 * StockTakeTaskList, both taking a StocktakeQueryModel and asynchronously returning a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Stocktake.Models;

namespace SysaTro.Module.Wms.Domain.Stocktake
{
    /// <summary>
    /// 盘点单仓储
    /// </summary>
    public interface IStocktakeRepository : IRepository<StocktakeEntity>
    {
        Task<IList<StocktakeEntity>> Query(StocktakeQueryModel model);

        Task<IList<StocktakeEntity>> StockTakeTaskList(StocktakeQueryModel model);
    }
}
