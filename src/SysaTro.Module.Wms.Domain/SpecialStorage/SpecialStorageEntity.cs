/*
 * Describes one special storage setting for an area, with AllowConsolidation held as an int and
 * AreaName as display text beside AreaId.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.SpecialStorage
{
    /// <summary>
    /// 特殊存储
    /// </summary>
    public class SpecialStorageEntity
    {
        public int Id { get; set; }

        public int AreaId { get; set; }

        public string SpecialFlag { get; set; }

        public int AllowConsolidation { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }

        public string AreaName { get; set; }
    }
}
