/*
 * Extends the generic repository for facility rows with Query and QueryAll, two list queries that
 * both take the same FacilityQueryModel filter object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.Facility.Models;

namespace SysaTro.Module.Wms.Domain.Facility
{
    /// <summary>
    /// 站点资料仓储
    /// </summary>
    public interface IFacilityRepository : IRepository<FacilityEntity>
    {
        Task<IList<FacilityEntity>> Query(FacilityQueryModel model);

        Task<IList<FacilityEntity>> QueryAll(FacilityQueryModel model);
    }
}
