// Replacement for the SysaTro framework (SysaTro.Lib.Module.Abstractions, SysaTro.Lib.Config.Abstractions)
// and for the entities of the Cms and Common modules that the WMS joins read.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace SysaTro.Lib.Module.Abstractions
{
    /// <summary>A module's own registrations, called by the host that loads it.</summary>
    public interface IModule
    {
        void AddDependencies(IConfiguration configuration, IServiceCollection services);
    }

    /// <summary>The modules the host has loaded; the host hands it in.</summary>
    public interface IModuleCollection
    {
    }

    public interface IModuleServicesConfigurator
    {
        void Configure(IServiceCollection services, IModuleCollection modules, IHostEnvironment env, IConfiguration cfg);
    }
}

namespace SysaTro.Lib.Config.Abstractions
{
    /// <summary>A module's settings.</summary>
    public interface IConfig
    {
    }
}

namespace SysaTro.Lib.Data.Core
{
    public enum EnumEnabled
    {
        禁用 = 0,
        启用 = 1
    }
}

namespace SysaTro.Module.Cms.Domain.Account
{
    public class AccountEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

namespace SysaTro.Module.Common.Domain.DictItem
{
    public class DictItemEntity
    {
        public int Id { get; set; }
        public string GroupCode { get; set; }
        public string DictCode { get; set; }
        public string Value { get; set; }
        public string Name { get; set; }
    }
}
