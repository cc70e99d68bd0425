using SysaTro.Lib.Data.Abstractions;
using SysaTro.Lib.Data.Core;
using SysaTro.Module.Cms.Domain;
using SysaTro.Module.Common.Domain;
using SysaTro.Module.Wms.Domain;
using SysaTro.Module.Wms.Domain.EnumCommon;

namespace SysaTro.Module.Wms.Infrastructure.Repositories
{
    /// <inheritdoc />
    public class WmsDbContext : DbContext
    {
        /// <inheritdoc />
        public WmsDbContext(IDbContextOptions options) : base(options)
        {
        }



    }
}
