/*
 * Filter model for barcode queries; each field matches a BarcodeInfoEntity column but is nullable
 * or a string, so any of them can be left unset.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.BarcodeInfo.Models
{
    /// <summary>
    /// 条码信息查询模型
    /// </summary>
    public class BarcodeInfoQueryModel : QueryModel
    {
        public int? Id { get; set; }

        public EnumContainerType? ContainerType { get; set; }

        public string Lpn { get; set; }

        public bool? IsEmpty { get; set; }

        public string SourceOrder { get; set; }

        public EnumEnabled? Enabled { get; set; }

        public int? Status { get; set; }

        public bool? IsIgnore { get; set; }
    }
}
