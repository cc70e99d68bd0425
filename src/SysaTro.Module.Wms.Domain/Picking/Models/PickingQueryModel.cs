/*
 * Filter model for picking task queries, adding a date range, id, parent id, picking key, station
 * and location ids, lot, Lpn, group, enabled state, lot attributes, executer and shipment key to
 * QueryModel.
 */
using System;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Picking.Models
{
    /// <summary>
    /// 拣货任务查询条件
    /// </summary>
    public class PickingQueryModel : QueryModel
    {
        public int? Id { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public int? ParentId { get; set; }

        public string PickingKey { get; set; }

        /// <summary>
        /// PickStation, PackStation and Loc are int ids here, while the entity also holds their
        /// codes as strings.
        /// </summary>
        public int? PickStation { get; set; }

        public int? PackStation { get; set; }

        public int? Loc { get; set; }

        public string Lot { get; set; }

        public string Lpn { get; set; }

        public string GroupNo { get; set; }

        public EnumEnabled? Enabled { get; set; }

        public string Lottable03 { get; set; }

        public string Lottable04 { get; set; }

        public string Executer { get; set; }

        public string ShipmentKey { get; set; }
    }
}
