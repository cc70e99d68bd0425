/*
 * Holds one palletize detail row: its Id, ParentId and PalletizeKey, fields PalletizeEntity also
 * carries, and its creator.
 */
namespace SysaTro.Module.Wms.Domain.PalletizeDetail
{
    /// <summary>
    /// 组盘单明细
    /// </summary>
    public class PalletizeDetailEntity
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string PalletizeKey { get; set; }

        public int CreatedBy { get; set; }

        public string Creator { get; set; }
    }
}
