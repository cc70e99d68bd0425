namespace SysaTro.Module.Wms.Domain
{
    /// <summary>
    /// 执行标识
    /// </summary>
    public enum EnumExecuteFlag
    {
        新建 = 0
    }
}
