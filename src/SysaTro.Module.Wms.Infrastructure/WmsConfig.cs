using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SysaTro.Lib.Config.Abstractions;
using SysaTro.Module.Wms.Domain;
using SysaTro.Module.Wms.Domain.EnumCommon;

namespace SysaTro.Module.Wms.Infrastructure
{
    /// <summary>
    /// Every list starts empty, so a section that is never set is read as an empty list rather than
    /// null. Entries of the transmit log, tactics and path template lists default to Enabled.Yes
    /// when the setting is left out. An InterfaceConfiguration's Enabled has no such default and
    /// takes the enum's default value.
    /// </summary>
    public class WmsConfig : IConfig
    {
        /// <summary>
        /// 接口配置
        /// </summary>
        public List<InterfaceConfiguration> InterfaceConfig { get; set; }=new List<InterfaceConfiguration>();

        /// <summary>
        /// 日志传出配置
        /// </summary>
        public List<TransmitLogConfiguration> TransmitLogConfig { get; set; } = new List<TransmitLogConfiguration>();

        /// <summary>
        /// 业务逻辑(策略)配置
        /// </summary>
        public List<TacticsConfiguration> TacticsConfig { get; set; } = new List<TacticsConfiguration>();

        /// <summary>
        /// 路由配置
        /// </summary>
        public List<PathTemplateConfiguration> PathTemplateConfig { get; set; } = new List<PathTemplateConfiguration>();
    }

    /// <summary>
    /// 接口配置
    /// </summary>
    public class InterfaceConfiguration
    {
        /// <summary>
        /// 区域
        /// 1：默认
        /// </summary>
        public int AreaId { get; set; }

        /// <summary>
        /// 接口类型
        /// 1：内部接口
        /// 2：外部接口
        /// </summary>
        public InterfaceType Type { get; set; }

        /// <summary>
        /// 接口名称
        /// 由各自业务模块定义接口名称，具体使用时根据此名称对应具体业务。
        /// </summary>
        public string InterfaceName { get; set; }

        /// <summary>
        /// 接口路由
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 调用方式
        /// </summary>
        public InterfaceMethod Method { get; set; }

        /// <summary>
        /// 接口授权的AppId
        /// </summary>
        public string Appid { get; set; }

        /// <summary>
        /// 接口授权的AppKey
        /// </summary>
        public string Appkey { get; set; }

        /// <summary>
        /// 接口版本
        /// 比如v1，v2
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public Enabled Enabled { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }

    /// <summary>
    /// 日志传出配置
    /// </summary>
    public class TransmitLogConfiguration
    {
        /// <summary>
        /// 区域
        /// 1：默认
        /// 唯一到表名
        /// </summary>
        public int AreaId { get; set; }
        /// <summary>
        /// 表名
        /// eg.
        /// dy_task
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 事件名称
        /// EG、插入，添加，更新，删除，插入更新dayTask,deleteDayTask,insertOrUpdateDayTask
        /// 操作变化记录传出事件名称
        /// 所设置的事件名称必须是唯一的。
        /// </summary>
        public string EventName { get; set; }

        /// <summary>
        /// 使用状态
        /// </summary>
        public Enabled Enabled { get; set; } = Enabled.Yes;
    }

    /// <summary>
    /// 业务逻辑(策略)配置
    /// </summary>
    public class TacticsConfiguration
    {
        /// <summary>
        /// 流程步骤
        /// 1:入库，
        /// 2:出库,
        /// 3:盘点，
        /// 4:移库
        /// </summary>
        public WorkflowStep WorkflowStep { get; set; }

        /// <summary>
        /// 步骤策略
        /// eg.入库策略
        /// 1：对接会话工作任务
        /// 2：上架指引
        /// 3：指定货道
        /// 
        ///出库策略
        /// 1：作业订单
        /// 2：拣货指引
        /// </summary>
        public WorkflowTactics StepTactics { get; set; }

        /// <summary>
        /// 步骤策略参数
        /// 参数是否通过{}括起来由业务系统自行定义
        /// eg。
        /// 指定货道策略参数
        /// 1：{商品编码：货道编码,商品编码：货道编码...}
        /// 2：{商品SKU：货道编码,商品编码：货道编码...}
        /// </summary>
        public string StepTacticsParams { get; set; }
        /// <summary>
        /// 使用状态
        /// </summary>
        public Enabled Enabled { get; set; } = Enabled.Yes;
    }

    /// <summary>
    /// 路由配置
    /// </summary>
    public class PathTemplateConfiguration
    {
        /// <summary>
        /// 路线类型
        /// 1、入库(从入口到WMS)
        /// 2、入自动化(从入口到立库自动化)
        /// 3、直送出库(从入库到分拣单元)
        /// 4、补货
        /// 5、标准出库(从WMS到分拣单元)
        /// </summary>
        public PathType PathType { get; set; }
        /// <summary>
        /// 路线
        /// 每个路线之间用"-"连接
        /// 每个BIN之间用"&"连接
        /// 每个站点之间用“，”连接
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// 使用状态
        /// </summary>
        public Enabled Enabled { get; set; } = Enabled.Yes;
        /// <summary>
        /// 任务中的路径站点顺序
        /// 由设备指定的任务不在此配置
        /// 已知的有通用路由、上架路由
        /// </summary>
        public List<PathStation> PathRoute { get; set; } = new List<PathStation>();
    }
    /// <summary>
    /// 任务中的路径站点顺序
    /// </summary>
    public class PathStation
    {
        /// <summary>
        /// 站点
        /// </summary>
        public string StationCode { get; set; }
        /// <summary>
        /// 是否是下一站
        /// </summary>
        public bool Next { get; set; }
        /// <summary>
        /// 当前站点类型
        /// </summary>
        public StationType StationType { get; set; } = StationType.Station;
    }

}
