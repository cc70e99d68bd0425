/*
 * Holds one picking task: parent id, picking key, location and station ids with their codes, lot,
 * Lpn, group, enabled state, lot attributes, executer, decimal picked and picking amounts,
 * creator, creation time, shipment key, and PickingId and InventoryHeaderId references.
 */
using System;
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.Picking
{
    /// <summary>
    /// 拣货任务
    /// </summary>
    public class PickingEntity
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string PickingKey { get; set; }

        public int Loc { get; set; }

        public int PickStation { get; set; }

        public int PackStation { get; set; }

        public string Lot { get; set; }

        public string Lpn { get; set; }

        public string GroupNo { get; set; }

        public EnumEnabled Enabled { get; set; }

        public string Lottable03 { get; set; }

        public string Lottable04 { get; set; }

        public string Executer { get; set; }

        /// <summary>
        /// Both amounts are decimal, so fractional quantities are stored exactly.
        /// </summary>
        public decimal QtyPicked { get; set; }

        public decimal QtyPicking { get; set; }

        public int CreatedBy { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime CreatedTime { get; set; }

        public string Creator { get; set; }

        public string ShipmentKey { get; set; }

        /// <summary>
        /// LocationCode, PickStationCode and PackStationCode are string codes beside the int Loc,
        /// PickStation and PackStation fields.
        /// </summary>
        public string LocationCode { get; set; }

        public string PickStationCode { get; set; }

        public string PackStationCode { get; set; }

        public int PickingId { get; set; }

        public int InventoryHeaderId { get; set; }
    }
}
