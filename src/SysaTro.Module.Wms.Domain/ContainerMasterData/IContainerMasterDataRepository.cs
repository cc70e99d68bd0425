/*
 * Extends the generic repository for container master rows with Query and QueryAll, both taking a
 * ContainerMasterDataQueryModel whose fields match the entity's columns apart from Id and creator.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Module.Wms.Domain.ContainerMasterData.Models;

namespace SysaTro.Module.Wms.Domain.ContainerMasterData
{
    /// <summary>
    /// 容器主数据仓储
    /// </summary>
    public interface IContainerMasterDataRepository : IRepository<ContainerMasterDataEntity>
    {
        Task<IList<ContainerMasterDataEntity>> Query(ContainerMasterDataQueryModel model);

        Task<IList<ContainerMasterDataEntity>> QueryAll(ContainerMasterDataQueryModel model);
    }
}
