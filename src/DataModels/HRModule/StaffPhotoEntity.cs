/*
 * Carries one staff photo as a raw byte array.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.HRModule
{
    /// <summary>
    /// 员工照片
    /// </summary>
    public class StaffPhotoEntity
    {
        public byte[] Photo { get; set; }
    }
}
