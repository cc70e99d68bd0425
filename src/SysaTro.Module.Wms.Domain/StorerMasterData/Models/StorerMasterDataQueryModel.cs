/*
 * Filters storer master data on two key and short-name pairs, StorerKey with CompanyShortNme and
 * StorerKey2 with CompanyShortNme2, plus the type and a nullable EnumEnabled.
 */
using SysaTro.Lib.Data.Core;
using SysaTro.Lib.Data.Query;

namespace SysaTro.Module.Wms.Domain.StorerMasterData.Models
{
    /// <summary>
    /// 货主主数据查询模型
    /// </summary>
    public class StorerMasterDataQueryModel : QueryModel
    {
        public string StorerKey { get; set; }

        public string StorerType { get; set; }

        public string CompanyShortNme { get; set; }

        public string StorerKey2 { get; set; }

        public string CompanyShortNme2 { get; set; }

        public EnumEnabled? Enabled { get; set; }
    }
}
