/*
 * Holds a logistics task's source order and status; it declares no Id field.
 */
namespace SysaTro.Module.Wms.Domain.LogisticsTask
{
    /// <summary>
    /// 物流任务
    /// </summary>
    public class LogisticsTaskEntity
    {
        public string SourceOrder { get; set; }

        public LogisticsTaskStatus LogisticsStatus { get; set; }
    }
}
