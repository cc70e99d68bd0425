/*
 * Twelve status values, 0 to 11: 0 to 5 carry English names and 6 to 11 Chinese names.
 */
namespace SysaTro.Module.Wms.Domain.LogisticsTask
{
    /// <summary>
    /// 物流任务状态
    /// </summary>
    public enum LogisticsTaskStatus
    {
        Queued = 0,
        InProgress = 1,
        Completed = 2,
        Unfinished = 3,
        Waiting_For_Execution = 4,
        Executing = 5,
        新建 = 6,
        执行中 = 7,
        已完成 = 8,
        上架待执行 = 9,
        组盘待提交 = 10,
        跨仓终点上架 = 11
    }
}
