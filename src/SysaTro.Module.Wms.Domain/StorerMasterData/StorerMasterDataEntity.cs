/*
 * Describes one storer master record holding two separate key and short-name pairs,
 * StorerKey/CompanyShortNme and StorerKey2/CompanyShortNme2, plus type, enabled state and creator
 * fields.
 */
using SysaTro.Lib.Data.Core;

namespace SysaTro.Module.Wms.Domain.StorerMasterData
{
    /// <summary>
    /// 货主主数据
    /// </summary>
    public class StorerMasterDataEntity
    {
        public int Id { get; set; }

        public string StorerKey { get; set; }

        public string StorerType { get; set; }

        public string CompanyShortNme { get; set; }

        public string StorerKey2 { get; set; }

        public string CompanyShortNme2 { get; set; }

        public EnumEnabled Enabled { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
