/*
 * Declares shipment lookups over the generic IRepository; four methods return Task, but
 * QueryAutoAllocate and QueryPreAllocate return a List synchronously and are not awaited.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Shipment.Models;

namespace SysaTro.Module.Wms.Domain.Shipment
{
    /// <summary>
    /// 出库单仓储
    /// </summary>
    public interface IShipmentRepository : IRepository<ShipmentEntity>
    {
        Task<IList<ShipmentEntity>> Query(ShipmentQueryModel model);

        Task<IList<ShipmentEntity>> QueryAll(ShipmentQueryModel model);

        Task<IList<ShipmentEntity>> QueryByAutoAllocate();

        List<ShipmentEntity> QueryAutoAllocate(ShipmentQueryModel model);

        List<ShipmentEntity> QueryPreAllocate(ShipmentQueryModel model);

        /// <summary>
        /// The id is a long while ShipmentEntity.Id is an int; int converts implicitly, so an
        /// entity Id can be passed as is.
        /// </summary>
        Task<bool> ExistsChild(long id);
    }
}
