/*
 * Holds the optional filters for a shipment search on top of QueryModel; each id, date, enum and
 * flag is nullable, so it can be left unset rather than defaulting to 0, false or the first enum
 * member.
 */
using System;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.Shipment.Models
{
    /// <summary>
    /// 出库单查询条件
    /// </summary>
    public class ShipmentQueryModel : QueryModel
    {
        public int? Id { get; set; }

        public int? AreaId { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string ShipmentKey { get; set; }

        public string ExternShipmentKey { get; set; }

        public string ShipmentType { get; set; }

        public EnumShipmentStatus? ShipmentStatus { get; set; }

        public string MakerName { get; set; }

        public EnumExecuteFlag? ExecuteFlag { get; set; }

        public string Executer { get; set; }

        public EnumEnabled? Enabled { get; set; }

        /// <summary>
        /// IsFinished and ShipmentStatus are separate filters; the model does not derive one from
        /// the other.
        /// </summary>
        public bool? IsFinished { get; set; }

        public bool? HideSystem { get; set; }
    }
}
