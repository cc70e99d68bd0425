/*
 * Filter model for palletize order queries, adding a date range, id, receipt and palletize keys,
 * Lpn, enabled state, parent id, three int flags, two lot attributes and an executer to
 * QueryModel.
 */
using System;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Palletize.Models
{
    /// <summary>
    /// 组盘单查询条件
    /// </summary>
    public class PalletizeQueryModel : QueryModel
    {
        public int? Id { get; set; }

        /// <summary>
        /// StartDate and EndDate have no same-named entity field; the entity's own date is
        /// CreatedTime.
        /// </summary>
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string ReceiptKey { get; set; }

        public string PalletizeKey { get; set; }

        public string Lpn { get; set; }

        public EnumEnabled? Enabled { get; set; }

        public int? ParentId { get; set; }

        public int? QuestFlag { get; set; }

        public int? StorageFlag { get; set; }

        public int? CrossFlag { get; set; }

        public string Lottable03 { get; set; }

        public string Lottable04 { get; set; }

        public string Executer { get; set; }
    }
}
