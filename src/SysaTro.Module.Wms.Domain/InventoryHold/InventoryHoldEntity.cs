/*
 * Holds one inventory hold row: an InventoryLot, a hold key, an OnHold int, an Lpn and its
 * creator.
 */
namespace SysaTro.Module.Wms.Domain.InventoryHold
{
    /// <summary>
    /// 库存冻结
    /// </summary>
    public class InventoryHoldEntity
    {
        public int Id { get; set; }

        public string InventoryLot { get; set; }

        public string InventoryHoldkey { get; set; }

        /// <summary>
        /// An int, not a bool, with no enum naming its values.
        /// </summary>
        public int OnHold { get; set; }

        public string Lpn { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
