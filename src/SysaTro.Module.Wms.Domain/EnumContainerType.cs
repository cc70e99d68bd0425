namespace SysaTro.Module.Wms.Domain
{
    /// <summary>
    /// 容器类型
    /// </summary>
    public enum EnumContainerType
    {
        整托 = 0
    }
}
