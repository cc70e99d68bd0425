/*
 * Plain holder of four strings, returned in lists by IReceiptDetailRepository.QueryDGAsync; it has
 * no behaviour or validation.
 */
namespace SysaTro.Module.Wms.Domain.ReceiptDetail.Models
{
    /// <summary>
    /// 组盘需求信息
    /// </summary>
    public class PalletCombinationModel
    {
        public string OrderNo { get; set; }
        public string PackCode { get; set; }
        public string PackName { get; set; }
        public string SreialNo { get; set; }
    }
}
