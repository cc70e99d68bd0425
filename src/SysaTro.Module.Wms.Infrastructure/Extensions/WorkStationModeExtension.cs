/*
 * Maps a work station mode to the list of integer marks it covers, returning a new list on each
 * call.
 */
using System.Collections.Generic;

namespace SysaTro.Module.Wms.Infrastructure
{
    public static class WorkStationModeExtension
    {
        /// <summary>
        /// 转换作业站模式至标记位
        /// </summary>
        /// <param name="workStationMode"></param>
        /// <returns></returns>
        public static List<int> Convert2TaskHouseMarks(this WorkStationMode workStationMode)
        {
            switch (workStationMode)
            {
                case WorkStationMode.InBound: return new List<int>() { 4, 2 };
                case WorkStationMode.OutBound: return new List<int>() { 3, 2 };
                // Mixed, and any undefined value cast to the enum, gets all three marks 2, 3 and
                // 4, while InBound and OutBound share mark 2.
                default:
                    return new List<int>() { 2, 3, 4 };
            }
        }
    }
}
