/*
 * Holds optional SKU filters; Special and Enabled are plain nullable ints here, not EnumEnabled,
 * so callers pass raw numbers.
 */
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.SkuMasterData.Models
{
    /// <summary>
    /// SKU主数据查询模型
    /// </summary>
    public class SkuMasterDataQueryModel : QueryModel
    {
        public int? WhseId { get; set; }

        public int? AreaId { get; set; }

        public int? ZoneId { get; set; }

        public string ParentKey { get; set; }

        /// <summary>
        /// Level and ParentKey are separate filters, matching the ParentKey and Level fields of
        /// SkuMasterDataEntity.
        /// </summary>
        public int? Level { get; set; }

        public string StorerKey { get; set; }

        public string SkuType { get; set; }

        public string Sku { get; set; }

        public string SkuName { get; set; }

        public int? Special { get; set; }

        public string SkuGroup { get; set; }

        public string ProductGroup { get; set; }

        public int? Enabled { get; set; }
    }
}
