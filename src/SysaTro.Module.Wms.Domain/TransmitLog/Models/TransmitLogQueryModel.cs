/*
 * Holds optional filters for transmit log rows; the ids, the three TransmitFlag filters and
 * SyncFlag are nullable ints, so each can be left unset.
 */
using System;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.TransmitLog.Models
{
    /// <summary>
    /// 传出日志查询模型
    /// </summary>
    public class TransmitLogQueryModel : QueryModel
    {
        public int? Id { get; set; }

        public int? AreaId { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string TableName { get; set; }

        public string EventName { get; set; }

        public int? TransmitLogId { get; set; }

        public string TransmitLogKey { get; set; }

        public int? TransmitFlag01 { get; set; }

        public int? TransmitFlag02 { get; set; }

        public int? TransmitFlag03 { get; set; }

        /// <summary>
        /// A single Udf filter, while TransmitLogEntity carries Udf1, Udf2 and Udf3.
        /// </summary>
        public string Udf { get; set; }

        public int? SyncFlag { get; set; }
    }
}
