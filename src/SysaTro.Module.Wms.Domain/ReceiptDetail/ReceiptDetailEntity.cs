/*
 * Holds one receipt detail row; its ParentId is the field ReceiptDetailQueryModel filters on, and
 * it carries both a numeric CreatedBy and a text Creator.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.ReceiptDetail
{
    /// <summary>
    /// 入库单明细
    /// </summary>
    public class ReceiptDetailEntity
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string ReceiptKey { get; set; }

        public string StorerKey { get; set; }

        public string Sku { get; set; }

        public string SkuName { get; set; }

        public string Ctn { get; set; }

        public string Remarks { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
