/*
 * Describes one shipment record with its status, execute flag and priority, plus AreaName and
 * ShipmentTypeDesc as display text.
 */
using System;
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.Shipment
{
    /// <summary>
    /// 出库单
    /// </summary>
    public class ShipmentEntity
    {
        public int Id { get; set; }

        public string ShipmentKey { get; set; }

        public string ExternShipmentKey { get; set; }

        public string ShipmentType { get; set; }

        public EnumShipmentStatus ShipmentStatus { get; set; }

        public EnumExecuteFlag ExecuteFlag { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int AreaId { get; set; }

        /// <summary>
        /// Priority is a plain int with no range enforced here.
        /// </summary>
        public int Priority { get; set; }

        public string MakerName { get; set; }

        public string Executer { get; set; }

        public int CreatedBy { get; set; }

        public DateTime CreatedTime { get; set; }

        public string Creator { get; set; }

        public string AreaName { get; set; }

        public string ShipmentTypeDesc { get; set; }

        /// <summary>
        /// HeaderId and DetailId sit beside Id, so one instance can carry a header id and a detail
        /// id along with its own id.
        /// </summary>
        public int HeaderId { get; set; }

        public int DetailId { get; set; }
    }
}
