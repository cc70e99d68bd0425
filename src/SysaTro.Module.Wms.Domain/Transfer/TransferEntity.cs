/*
 * Describes one transfer order with a FromAreaId and a ToAreaId, a status from EnumTransferStatus,
 * a plain int Priority and TransferTypeDesc as display text beside TransferType.
 */
using System;
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.Transfer
{
    /// <summary>
    /// 调拨单
    /// </summary>
    public class TransferEntity
    {
        public int Id { get; set; }

        public string TransferKey { get; set; }

        public EnumTransferStatus TransferStatus { get; set; }

        public string TransferType { get; set; }

        public int FromAreaId { get; set; }

        public int ToAreaId { get; set; }

        public int Priority { get; set; }

        public string PlaceOfLoading { get; set; }

        public string PlaceOfDischarge { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public DateTime CreatedTime { get; set; }

        public string Creator { get; set; }

        public string TransferTypeDesc { get; set; }
    }
}
