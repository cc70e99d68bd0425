/*
 * Registers the bound "Wms" configuration section as a singleton WmsConfig, or a
 * default-constructed WmsConfig when that section is absent.
 */
using SysaTro.Lib.Module.Abstractions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SysaTro.Module.Wms.Infrastructure
{
    public class Module : IModule
    {
        public void AddDependencies(IConfiguration configuration, IServiceCollection services)
        {
            services.AddSingleton(configuration.GetSection("Wms").Get<WmsConfig>() ?? new WmsConfig());
        }
    }
}
