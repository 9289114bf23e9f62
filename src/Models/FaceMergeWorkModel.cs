/*
 * Pairs a result image URL with a plain selection flag; changing the flag raises no change
 * notification.
 */
namespace daltelor.Models
{
    /// <summary>
    /// AI 写真生成的一张结果图。
    /// </summary>
    public class FaceMergeWorkModel
    {
        public string imgUrl { get; set; }
        public bool isChecked { get; set; }

        public FaceMergeWorkModel(string imgUrl, bool isChecked)
        {
            this.imgUrl = imgUrl;
            this.isChecked = isChecked;
        }
    }
}
