/*
 * Describes one transmit log row that names a TableName and EventName, refers to a TransmitLogId
 * and TransmitLogKey, and carries three int flags, three Udf strings and a SyncFlag.
 */
using System;

namespace SysaTro.Module.Wms.Domain.TransmitLog
{
    /// <summary>
    /// 传出日志
    /// </summary>
    public class TransmitLogEntity
    {
        public int Id { get; set; }

        public int AreaId { get; set; }

        public string TableName { get; set; }

        public string EventName { get; set; }

        public int TransmitLogId { get; set; }

        public string TransmitLogKey { get; set; }

        /// <summary>
        /// TransmitFlag01 to TransmitFlag03 and SyncFlag are plain ints with no enum limiting their
        /// values.
        /// </summary>
        public int TransmitFlag01 { get; set; }

        public int TransmitFlag02 { get; set; }

        public int TransmitFlag03 { get; set; }

        public string Udf1 { get; set; }

        public string Udf2 { get; set; }

        public string Udf3 { get; set; }

        public int SyncFlag { get; set; }

        public int CreatedBy { get; set; }

        public DateTime CreatedTime { get; set; }

        public string Creator { get; set; }
    }
}
