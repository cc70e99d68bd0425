/*
 * Repository contract for StocktakeDifferenceEntity: IRepository plus one Query that takes a
 * StocktakeDifferenceQueryModel and asynchronously returns a list of entities.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.StocktakeDifference.Models;

namespace SysaTro.Module.Wms.Domain.StocktakeDifference
{
    /// <summary>
    /// 盘点差异仓储
    /// </summary>
    public interface IStocktakeDifferenceRepository : IRepository<StocktakeDifferenceEntity>
    {
        Task<IList<StocktakeDifferenceEntity>> Query(StocktakeDifferenceQueryModel model);
    }
}
