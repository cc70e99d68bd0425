/*
 * Registers the Wms module's data services at startup: one shared database context, then, found by
 * reflection, each concrete class in the context's assembly whose name ends in "Repository".
 */
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;
using SysaTro.Lib.Module.Abstractions;
using SysaTro.Module.Cms.Domain;
using SysaTro.Module.Common.Domain;
using SysaTro.Module.Wms.Domain;
using SysaTro.Module.Wms.Infrastructure.Repositories;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace SysaTro.Module.Wms.Infrastructure
{
    public class ModuleServicesConfigurator : IModuleServicesConfigurator
    {
        public void Configure(IServiceCollection services, IModuleCollection modules, IHostEnvironment env, IConfiguration cfg)
        {
            // The context is built on first resolution, reading the "Wms" connection string from
            // configuration.
            services.AddSingleton<IDbContext>(sp => new WmsDbContext(new DbContextOptions { ConnectionString = cfg.GetConnectionString("Wms") }));
            foreach (var repository in typeof(WmsDbContext).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.Name.EndsWith("Repository")))
            {
                // Each class is registered under the interface named "I" plus its own name, so a
                // StockRepository maps to IStockRepository.
                services.AddSingleton(repository.GetInterface("I" + repository.Name), repository);
            }
        }
    }
}
