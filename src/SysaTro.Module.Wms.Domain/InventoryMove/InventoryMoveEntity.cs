/*
 * Holds only an Id, creator id and creator name; no field describes a move.
 */
namespace SysaTro.Module.Wms.Domain.InventoryMove
{
    /// <summary>
    /// 库存移动
    /// </summary>
    public class InventoryMoveEntity
    {
        public int Id { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
