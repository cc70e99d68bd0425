/*
 * Holds one palletize order: parent id, receipt and palletize keys, Lpn, enabled state, three int
 * flags, two lot attributes, executer, creator id, creation time and creator name.
 */
using System;
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.Palletize
{
    /// <summary>
    /// 组盘单
    /// </summary>
    public class PalletizeEntity
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string ReceiptKey { get; set; }

        public string PalletizeKey { get; set; }

        public string Lpn { get; set; }

        public EnumEnabled Enabled { get; set; }

        /// <summary>
        /// QuestFlag, StorageFlag and CrossFlag are bare ints with no enum naming their values.
        /// </summary>
        public int QuestFlag { get; set; }

        public int StorageFlag { get; set; }

        public int CrossFlag { get; set; }

        public string Lottable03 { get; set; }

        public string Lottable04 { get; set; }

        public string Executer { get; set; }

        public int CreatedBy { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime CreatedTime { get; set; }

        public string Creator { get; set; }
    }
}
