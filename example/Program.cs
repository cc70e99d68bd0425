// The host's part, as the SysaTro host does it for a module: configuration, the module's two entry
// points, the built services. Then a repository stores a few rows and prints what its query returns.
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using SysaTro.Module.Wms.Domain.Area;
using SysaTro.Module.Wms.Domain.Area.Models;
using SysaTro.Module.Wms.Domain.Warehouse;
using SysaTro.Module.Wms.Infrastructure;

var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings { Args = args, ContentRootPath = AppContext.BaseDirectory });
new Module().AddDependencies(builder.Configuration, builder.Services);
new ModuleServicesConfigurator().Configure(builder.Services, null, builder.Environment, builder.Configuration);
using var host = builder.Build();

var config = host.Services.GetRequiredService<WmsConfig>();
Console.WriteLine($"WmsConfig: {config.InterfaceConfig.Count} interface, {config.PathTemplateConfig.Count} path template ({config.PathTemplateConfig[0].Path})");

var warehouses = host.Services.GetRequiredService<IWarehouseRepository>();
var areas = host.Services.GetRequiredService<IAreaRepository>();
var warehouse = new WarehouseEntity { WhsCode = "WH01", WhsName = "Main warehouse" };
await warehouses.AddAsync(warehouse);
await areas.AddAsync(new AreaEntity { AreaCode = "A01", AreaName = "Receiving", WhseId = warehouse.Id });
await areas.AddAsync(new AreaEntity { AreaCode = "A02", AreaName = "High-bay", WhseId = warehouse.Id });

var model = new AreaQueryModel();
foreach (var area in await areas.Query(model))
    Console.WriteLine($"Area {area.Id} {area.AreaCode} {area.AreaName} in {area.WhsName}");
Console.WriteLine($"TotalCount: {model.TotalCount}");
