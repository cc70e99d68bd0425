/*
 * Filter model for container master queries, extending QueryModel with the entity's type, code,
 * name, Sku, group and enabled fields.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.ContainerMasterData.Models
{
    /// <summary>
    /// 容器主数据查询模型
    /// </summary>
    public class ContainerMasterDataQueryModel : QueryModel
    {
        /// <summary>
        /// Nullable because the enum's only value is 0, so a plain field could not tell unset apart
        /// from that type.
        /// </summary>
        public EnumContainerType? ContainerType { get; set; }

        public string ContainerCode { get; set; }

        public string ContainerName { get; set; }

        public string Sku { get; set; }

        public string SkuGroup { get; set; }

        public string ProductGroup { get; set; }

        public EnumEnabled? Enabled { get; set; }
    }
}
