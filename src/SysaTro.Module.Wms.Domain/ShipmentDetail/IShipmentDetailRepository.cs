/*
 * Repository contract for ShipmentDetailEntity: it extends IRepository with two asynchronous list
 * lookups, Query and QueryAll, each driven by a ShipmentDetailQueryModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.ShipmentDetail.Models;

namespace SysaTro.Module.Wms.Domain.ShipmentDetail
{
    /// <summary>
    /// 出库单明细仓储
    /// </summary>
    public interface IShipmentDetailRepository : IRepository<ShipmentDetailEntity>
    {
        Task<IList<ShipmentDetailEntity>> Query(ShipmentDetailQueryModel model);

        Task<IList<ShipmentDetailEntity>> QueryAll(ShipmentDetailQueryModel model);
    }
}
