/*
 * Builds the inventory repository by passing its database context to the generic base for
 * inventory entities.
 */
#nullable enable
using SysaTro.Lib.Data.Core;
using SysaTro.Module.Wms.Domain.Inventory;

namespace SysaTro.Module.Wms.Infrastructure.Repositories.SqlServer
{
    public partial class InventoryRepository : RepositoryAbstract<InventoryEntity>, IInventoryRepository
    {
        /// <summary>
        /// Nothing is stored here; the context only goes to the base constructor.
        /// </summary>
        public InventoryRepository(SysaTro.Lib.Data.Abstractions.IDbContext context) : base(context)
        {
        }
    }
}
