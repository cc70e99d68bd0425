/*
 * Holds one container master row: container type, code and name, its Sku, SkuGroup and
 * ProductGroup, enabled state, creator id and creator name.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.ContainerMasterData
{
    /// <summary>
    /// 容器主数据
    /// </summary>
    public class ContainerMasterDataEntity
    {
        public int Id { get; set; }

        /// <summary>
        /// EnumContainerType declares a single member with value 0, so a new entity already holds
        /// that type.
        /// </summary>
        public EnumContainerType ContainerType { get; set; }

        public string ContainerCode { get; set; }

        public string ContainerName { get; set; }

        public string Sku { get; set; }

        public string SkuGroup { get; set; }

        public string ProductGroup { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
