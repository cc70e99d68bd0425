/*
 * Describes one receipt record: its header fields, display text such as AreaName and
 * ReceiptTypeDesc, and a group of Detail-prefixed fields, so one instance can carry a header
 * together with the values of a single detail row.
 */
using System;
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.Receipt
{
    /// <summary>
    /// 入库单
    /// </summary>
    public class ReceiptEntity
    {
        public int Id { get; set; }

        public string ReceiptKey { get; set; }

        public string ExternReceiptKey { get; set; }

        public string ReceiptType { get; set; }

        public ReceiptStatus ReceiptStatus { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int AreaId { get; set; }

        public string StorerKey { get; set; }

        public string SupplierCode { get; set; }

        public string PlaceOfLoading { get; set; }

        public int QcType { get; set; }

        public string Mo { get; set; }

        public string Po { get; set; }

        public string Executer { get; set; }

        public string MakerName { get; set; }

        public int CreatedBy { get; set; }

        public DateTime CreatedTime { get; set; }

        public string Creator { get; set; }

        public string AreaName { get; set; }

        public string ReceiptTypeDesc { get; set; }

        /// <summary>
        /// DetailId, DetaliStorerKey, DetailRemarks and DetailEnabled mirror Id, StorerKey, Remarks
        /// and Enabled of ReceiptDetailEntity under prefixed names, so they sit beside the header's
        /// own StorerKey and Enabled without clashing.
        /// </summary>
        public int DetailId { get; set; }

        public string DetaliStorerKey { get; set; }

        public string DetailRemarks { get; set; }

        public EnumEnabled DetailEnabled { get; set; }
    }
}
