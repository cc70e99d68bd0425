/*
 * Describes one SKU master record placed by WhseId, AreaId and ZoneId, with ParentKey and Level
 * fields beside the Sku key.
 */
namespace SysaTro.Module.Wms.Domain.SkuMasterData
{
    /// <summary>
    /// SKU主数据
    /// </summary>
    public class SkuMasterDataEntity
    {
        public int Id { get; set; }

        public int WhseId { get; set; }

        public int AreaId { get; set; }

        public int ZoneId { get; set; }

        public string ParentKey { get; set; }

        public int Level { get; set; }

        public string StorerKey { get; set; }

        public string SkuType { get; set; }

        public string Sku { get; set; }

        public string SkuName { get; set; }

        public int Special { get; set; }

        public string SkuGroup { get; set; }

        public string ProductGroup { get; set; }

        /// <summary>
        /// Enabled is a raw int rather than EnumEnabled, matching the int? filter in
        /// SkuMasterDataQueryModel; Special is likewise an int.
        /// </summary>
        public int Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
