/*
 * Holds one picking detail row: its Id, ParentId and PickingKey, fields PickingEntity also
 * carries, and its creator.
 */
namespace SysaTro.Module.Wms.Domain.PickingDetail
{
    /// <summary>
    /// 拣货任务明细
    /// </summary>
    public class PickingDetailEntity
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string PickingKey { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
