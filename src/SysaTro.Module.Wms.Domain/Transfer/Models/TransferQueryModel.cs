/*
 * Holds optional transfer filters on top of QueryModel, including separate FromAreaId and ToAreaId
 * and a date range; each value-type filter is nullable, so it can be left unset.
 */
using System;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Transfer.Models
{
    /// <summary>
    /// 调拨单查询条件
    /// </summary>
    public class TransferQueryModel : QueryModel
    {
        public int? Id { get; set; }

        public string TransferKey { get; set; }

        public EnumTransferStatus? TransferStatus { get; set; }

        public string TransferType { get; set; }

        public int? FromAreaId { get; set; }

        public int? ToAreaId { get; set; }

        public int? Priority { get; set; }

        public string PlaceOfLoading { get; set; }

        public string PlaceOfDischarge { get; set; }

        public EnumEnabled? Enabled { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>
        /// IsFinished is a filter of its own beside TransferStatus; the model does not derive one
        /// from the other.
        /// </summary>
        public bool? IsFinished { get; set; }
    }
}
