/*
 * Builds the module's service provider from in-memory configuration, in the same order of
 * registration the host uses. It gives tests two shortcuts: resolving a service and storing any
 * entity through a bare repository over the shared context.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.Cms.Domain.Account;
using SysaTro.Module.Wms.Infrastructure;

namespace SysaTro.Module.Wms.Tests
{
    /// <summary>The module started as its host starts it, over a new in-memory database.</summary>
    public sealed class Wms
    {
        public Wms(Dictionary<string, string> settings = null)
        {
            // The given settings are written after the connection string, so they can replace it;
            // null settings add nothing.
            var values = new Dictionary<string, string> { ["ConnectionStrings:Wms"] = "Data Source=:memory:" };
            foreach (var setting in settings ?? new Dictionary<string, string>())
                values[setting.Key] = setting.Value;
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(values).Build();
            var services = new ServiceCollection();
            new Infrastructure.Module().AddDependencies(configuration, services);
            new ModuleServicesConfigurator().Configure(services, null, null, configuration);
            Services = services.BuildServiceProvider();
        }

        public IServiceProvider Services { get; }

        /// <summary>
        /// GetRequiredService throws when the type is not registered; call Services.GetService
        /// instead to get null.
        /// </summary>
        public T Get<T>() => Services.GetRequiredService<T>();

        /// <summary>Stores a row the way callers do, through a repository's AddAsync.</summary>
        public async Task<T> Add<T>(T entity)
        {
            // Tests read Id from the returned entity, so they rely on AddAsync to fill it.
            await new Store<T>(Get<IDbContext>()).AddAsync(entity);
            return entity;
        }

        public Task<AccountEntity> Account(string name) => Add(new AccountEntity { Name = name });

        /// <summary>
        /// Adds nothing to RepositoryAbstract, so any entity type can be stored without a module
        /// repository.
        /// </summary>
        private class Store<T> : RepositoryAbstract<T>
        {
            public Store(IDbContext context) : base(context)
            {
            }
        }
    }
}
