/*
 * Holds one storage area row with its code, name, type, enabled state, creator and warehouse name.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.Area
{
    /// <summary>
    /// 库区
    /// </summary>
    public class AreaEntity
    {
        public int Id { get; set; }

        /// <summary>
        /// The host sets this from a warehouse's Id after adding that warehouse.
        /// </summary>
        public int WhseId { get; set; }

        public string AreaCode { get; set; }

        public string AreaName { get; set; }

        public string AreaType { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }

        public string WhsName { get; set; }
    }
}
