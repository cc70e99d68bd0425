/*
 * Holds one barcode row for a container: container type, Lpn, empty flag, source order, status,
 * ignore flag, enabled state and creator id.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.BarcodeInfo
{
    /// <summary>
    /// 条码信息
    /// </summary>
    public class BarcodeInfoEntity
    {
        public int Id { get; set; }

        public EnumContainerType ContainerType { get; set; }

        public string Lpn { get; set; }

        public bool IsEmpty { get; set; }

        public string SourceOrder { get; set; }

        /// <summary>
        /// Status is a bare int with no enum naming its values.
        /// </summary>
        public int Status { get; set; }

        public bool IsIgnore { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }
    }
}
