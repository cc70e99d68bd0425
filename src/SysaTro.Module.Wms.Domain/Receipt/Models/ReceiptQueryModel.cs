/*
 * Holds the optional filters for a receipt search on top of QueryModel; every value-type filter is
 * nullable, so an unset one stays null instead of defaulting to 0, false or the first enum member.
 */
using System;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Receipt.Models
{
    /// <summary>
    /// 入库单查询条件
    /// </summary>
    public class ReceiptQueryModel : QueryModel
    {
        public int? Id { get; set; }

        public string ReceiptKey { get; set; }

        public string ExternReceiptKey { get; set; }

        public string ReceiptType { get; set; }

        /// <summary>
        /// The property shares its name with the ReceiptStatus enum; C# picks the type or the
        /// property by context, so the nullable type here is still the enum.
        /// </summary>
        public ReceiptStatus? ReceiptStatus { get; set; }

        public EnumEnabled? Enabled { get; set; }

        public int? AreaId { get; set; }

        public string StorerKey { get; set; }

        public string SupplierCode { get; set; }

        public string PlaceOfLoading { get; set; }

        public int? QcType { get; set; }

        public string Mo { get; set; }

        public string Po { get; set; }

        public string Executer { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public bool? IsFinished { get; set; }

        public bool? HideSystem { get; set; }

        /// <summary>
        /// Ctn and Sku have no counterpart on ReceiptEntity; they match fields of
        /// ReceiptDetailEntity.
        /// </summary>
        public string Ctn { get; set; }

        public string Sku { get; set; }
    }
}
